// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: it answers unpaid. The store
// initializes with the products configured, but every purchase is refused: InitiatePurchase ends,
// on a later frame, in IStoreListener.OnPurchaseFailed(product, PaymentDeclined); ProcessPurchase
// is never called. Only the basic surface a store script uses to initialize and buy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductDefinition(string id) { this.id = id; }
    }
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public string receipt { get { return null; } }
        internal Product(ProductDefinition d) { definition = d; }
    }
    public class PurchaseEventArgs { public Product purchasedProduct { get; private set; } }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules passed in are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        /// <summary>
        /// The product type is dropped, and ProductDefinition keeps only the id; Unity IAP's
        /// definition also carries the type.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization always succeeds here, even with no products added; Unity IAP reports
            // OnInitializeFailed(NoProductsAvailable) when no product can be fetched.
            var store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
            Engine.Schedule(Time.time, () => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly Product[] products;
            public Store(IStoreListener l, Product[] p) { listener = l; products = p; }
            public void InitiatePurchase(string productId)
            {
                Product product = products.FirstOrDefault(p => p.definition.id == productId);
                Debug.Log("Purchasing stand-in: purchase of " + (product == null ? "an unknown product" : product.definition.id) + " refused (unpaid)");
                Engine.Schedule(Time.time, () => listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
            }
        }
    }
}
