// Stand-in for the in-app billing plugin's manager: the device's pay answers come back through its delegates.
using System.Collections.Generic;
using UnityEngine;

public static class IABPayManager
{
    /// <summary>Called with (goodsID, receipt) when a purchase is paid.</summary>
    public static CallBack<string, string> payInfoBack_Delegate;
    /// <summary>Called with the goodsID when a purchase is cancelled.</summary>
    public static CallBack<string> cancelPayCallBack_Delegate;
    /// <summary>Products the store described (none: the stand-in store gives no prices).</summary>
    public static Dictionary<string, GoodsInfo> goodInfoDic = new Dictionary<string, GoodsInfo>();

    /// <summary>Asks the store for the product's localised price: the stand-in store has none, so the callback is not called.</summary>
    public static void GetGoodsInfo(string goodsID, CallBack<string, string> callBack) { }

    public static void PayComplete(string goodsID, string receipt)
    {
        Debug.Log("IABPayManager paid " + goodsID);
        if (payInfoBack_Delegate != null) payInfoBack_Delegate(goodsID, receipt);
    }

    public static void PayCancelled(string goodsID)
    {
        Debug.Log("IABPayManager cancelled " + goodsID);
        if (cancelPayCallBack_Delegate != null) cancelPayCallBack_Delegate(goodsID);
    }
}
