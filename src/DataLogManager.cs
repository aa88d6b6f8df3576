/*
 * Sends analytics events through TalkingDataGA from a single eager instance. Init reads the
 * channel from the Android activity, starts the session with it and binds the account to the
 * player uid; IxroLorSDKInterface calls it after login. Event wraps the name and detail in a
 * parameter dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

public class DataLogManager
{
    public DataLogManager() { }
    private static readonly DataLogManager _inst = new DataLogManager();
	public static DataLogManager GetInstence()
    {
        return _inst;
    }

    private const int left = 90;
    private const int height = 50;
    private const int top = 120;
    private const int step = 60;

    private TDGAAccount account;
    private int index = 1;
    private int width = Screen.width - 180;
    private int level = 1;
    private string gameserver = string.Empty;

    public void Init(string player_uid)
    {
        Debug.Log("===========>>>>DataLogManager INIT ");
        Debug.Log("start...!!!!!!!!!!");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        string channel = jo.Call<string>("getChannel");
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", channel);
        account = TDGAAccount.SetAccount(player_uid);
    }

    /// <summary>
    /// ev_info carries info, or the integer 1 when info is null; SendLuckReward passes item and
    /// count joined by an underscore, such as 20005_1.
    /// </summary>
    public void Event(string ev_name,string info = null)
    {
        Dictionary<string, object> mes = new Dictionary<string, object>();
        mes.Add("ev_name", ev_name);
        if (info != null)
        {
            Debug.Log("event "+ev_name + " " + info);
            mes.Add("ev_info", info);
        }else{
            Debug.Log("event " + ev_name + " " + 1);
            mes.Add("ev_info", 1);
        }
        TalkingDataGA.OnEvent(ev_name, mes);
    }


    void Start(){

    }

    void Update(){
        
    }

    void OnDestroy(){
        TalkingDataGA.OnEnd();

        Debug.Log("onDestroy");
        }
    void Awake() { Debug.Log("Awake"); }
    void OnEnable() { Debug.Log("OnEnable"); }
    void OnDisable() { Debug.Log("OnDisable"); }

    }
