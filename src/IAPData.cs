/*
 * The store's item list, sent by the server as JSON in 1000 [21000, json]
 * ({"Data":[{"PRODUCTID":..,"NAME":..,"PRICE":..,"FIRSTBUY":0|1}, ...]}); P_PlayerUI.setIAPItem
 * reads FIRSTBUY of the first item, P_IAP shows and sells the items.
 */
using System;

[Serializable]
public class IAPData
{
    public Item[] Data;

    [Serializable]
    public class Item
    {
        public string PRODUCTID;
        public string NAME;
        public string PRICE;
        public int FIRSTBUY;
    }
}
