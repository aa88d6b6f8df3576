// Stand-in for the game's analytics SDK wrapper: each event is logged.
using UnityEngine;

public class SDKManager
{
    private static SDKManager instance;

    public static SDKManager Instance
    {
        get { return instance ?? (instance = new SDKManager()); }
    }

    public void LogEvent(string eventName, string value = null)
    {
        Debug.Log("SDKManager.LogEvent " + eventName + " " + value);
    }

    public static void ItemChangeEvt(string type, string itemName, int num, string reason)
    {
        Debug.Log("SDKManager.ItemChangeEvt " + type + " " + itemName + " " + num + " " + reason);
    }

    public static void PayEvent(string productId, string price, string currencyCode)
    {
        Debug.Log("SDKManager.PayEvent " + productId + " " + price + " " + currencyCode);
    }

    public static void LevelStateEvt(string state, string levelID, int result, int starNum = 0)
    {
        Debug.Log("SDKManager.LevelStateEvt " + state + " " + levelID + " " + result + " " + starNum);
    }

    public static void ButtonClickEvt(string eventName, string buttonName)
    {
        Debug.Log("SDKManager.ButtonClickEvt " + eventName + " " + buttonName);
    }
}
