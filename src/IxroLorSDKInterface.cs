/*
 * Receives the Android activity's callbacks by method name and forwards them to AdManager and the
 * login flow. Awake initialises AdManager, then asks the activity to init; OnSDKInitComplate then
 * enables login and triggers DoLinLogin. A completed login marks AdManager logged in, reloads
 * remote config, starts analytics and logs into the game. Interstitial clicks and video rewards
 * charge the ad and set reward flags that the close callbacks turn into the stored reward
 * callback.
 */
using UnityEngine;

public class IxroLorSDKInterface : MonoBehaviour {


    void Awake()
    {
        // AdManager starts its config downloads and relogin timer before the activity is asked to
        // init.
        AdManager.GetInstence().Init();
        Debug.Log("===========>>>>AdInterface Awake ");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("init");
    }

    void Start(){
        Debug.Log("===========>>>>AdInterface Start ");
    }

    public void OnLoginComplate(string player_uid)
    {
        Debug.Log("ixrolor   OnLoginComplate ......");
        // Zero lets DoLinLogin try again once 15 seconds of realtime have passed since startup.
        AdManager.GetInstence().LinLoginTime = 0;
        AdManager.GetInstence().LinIslogin = true;
        AdManager.GetInstence().ADConfigInit();
        DataLogManager.GetInstence().Init(player_uid);
        LoginController.LinLogin(player_uid);
    }

    public void OnLoginFaild()
    {
        Debug.Log("ixrolor   OnLoginFaild ......");
        AdManager.GetInstence().LinLoginTime = 0;
    }

    public void OnPayComplate()
    {
        GlobalEvent.DispatchEvent(EventEnum.PAYOK);
    }

    public void OnSDKInitComplate()
    {
        Debug.LogError("OnSDKInitComplate===");
        AdManager.GetInstence().LinInitComplate = true;
        AdManager.GetInstence().DoLinLogin();
    }
    public void OnSDKInitFaild()
    {
        Debug.LogError("OnSDKInitFaild===");
    }

    public void OnInterstialShow()
    {
        AdManager.GetInstence().OnInterstialShow();
        Debug.LogError("OnInterstialShow===");
    }
    public void OnInterstialClick()
    {
        // SetCD runs first to charge the ad when its cpts is 1; the flag lets OnInterstialClose
        // invoke the reward.
        AdManager.GetInstence().SetCD();
        AdManager.GetInstence().InterstialRewardGet = true;
        Debug.LogError("OnInterstialClick===");
    }
    public void OnInterstialClose()
    {
        AdManager.GetInstence().OnInterstialClose();
        Debug.LogError("OnInterstialClose===");
    }
    public void OnInterstialFaild()
    {
        Debug.LogError("OnInterstialFaild===");
    }

    public void OnvideoShow()
    {
        Debug.LogError("OnvideoShow===");
    }
    public void OnvideoClick()
    {
        Debug.LogError("OnvideoClick===");
    }
    public void OnvideoClose()
    {
        AdManager.GetInstence().VideoClose();
        Debug.LogError("OnvideoClose===");
    }
    public void OnvideoFaild()
    {
        Debug.LogError("OnvideoFaild===");
    }
    public void OnvideoReward()
    {
        AdManager.GetInstence().SetCD();
        AdManager.GetInstence().VideoRewardGet = true;
        Debug.LogError("OnvideoReward===");
    }


    public void exitGame()
    {
        Debug.LogError("exitGame===");
    }

    void Update()
    {
        // Unity reports the Android back button as Escape; the press is handed to the activity.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("onBackPressed");
        }
    }


}
