/*
 * The store list in the cash view. setIAPData shows each IAPData item in the list's entry of the
 * same index (children "name" and "price") and binds the entry's button to buy it through Unity
 * IAP. A finished purchase sends its receipt to the server (1000 [21001, receipt]), which then
 * credits the coins; a failed or cancelled one is only logged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class P_IAP : IStoreListener
{
    private IStoreController controller;

    public P_IAP(IAPData _data, Transform _parent)
    {
        setIAPData(_data, _parent);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPData.Item item in _data.Data) {
            builder.AddProduct(item.PRODUCTID, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void setIAPData(IAPData _data, Transform _parent)
    {
        for (int i = 0; i < _data.Data.Length; i++) {
            Transform entry = _parent.GetChild(i);
            string productID = _data.Data[i].PRODUCTID;
            entry.FindChild("name").GetComponent<Text>().text = _data.Data[i].NAME;
            entry.FindChild("price").GetComponent<Text>().text = _data.Data[i].PRICE;
            Button btn = entry.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate { buy(productID); });
        }
    }

    void buy(string _productID)
    {
        if (controller == null) {
            Debug.Log("IAP 尚未初始化");
            return;
        }
        controller.InitiatePurchase(_productID);
    }

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        controller = _controller;
    }

    public void OnInitializeFailed(InitializationFailureReason _error)
    {
        Debug.Log("IAP 初始化失敗 : " + _error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
    {
        Network.instance.C2S_GetCashToServer(_args.purchasedProduct.receipt);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
    {
        Debug.Log("購買失敗 : " + _reason);
    }
}
