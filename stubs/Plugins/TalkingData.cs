// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount): each call is logged.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
    }

    /// <summary>
    /// Only logs the call; TalkingData's SDK reports events to its analytics service.
    /// </summary>
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string text = string.Empty;
        if (parameters != null)
            foreach (KeyValuePair<string, object> p in parameters) text += " " + p.Key + "=" + p.Value;
        Debug.Log("TalkingDataGA.OnEvent " + actionId + text);
    }

    public static void OnEnd()
    {
        Debug.Log("TalkingDataGA.OnEnd");
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount();
    }
}
