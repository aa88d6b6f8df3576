/*
 * Runs ads and the lucky-wheel spin counter as one eager singleton, talking to the Android
 * activity through AndroidJavaObject calls. Init queries video support, starts two remote JSON
 * downloads whose callbacks fill mes and mes_luck, and starts a two-second repeating timer that
 * performs a pending relogin. TryPlayAD reads per-ad settings from mes under keys made of the ad
 * name plus a suffix, keeps each ad's daily remaining count, cooldown deadline and day stamp in
 * PlayerPrefs, stores the caller's callback and LastAdname, then asks the activity to show the ad.
 * Activity callbacks routed through IxroLorSDKInterface later charge count and cooldown and, on
 * close, call the stored callback with true.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AdManager
{
	/// <summary>
	/// -1 means not yet read; LuckInit loads it from the luck_count preference only while it still
	/// holds -1.
	/// </summary>
	private int LuckNum = -1;
	private string PlatName = string.Empty;
	/// <summary>
	/// Raw config from the first download; mes holds the same keys with every value parsed to int.
	/// Both stay null until the download callback runs, and TryPlayAD and GetADCd return early
	/// while mes is null.
	/// </summary>
	public Dictionary<string, object> tem_mes = null;
	public Dictionary<string, int> mes = null;

	/// <summary>
	/// Handle of the repeating relogin check started by Init.
	/// </summary>
	private TimerRunStript timer;
    /// <summary>
    /// Set from the activity's isSupportVideo in Init; for ad type 1 it picks video over
    /// interstitial, and for type 3 nothing plays without it.
    /// </summary>
    public bool can_play_video = false;
    public bool isLuckInit = false;

    /// <summary>
    /// Polled by Init's timer every two seconds; Relogin runs once and the flag is cleared.
    /// </summary>
    public bool NeedRelogin = false;
    /// <summary>
    /// Realtime of the last login attempt. Starting at -20 lets the first DoLinLogin go through at
    /// once: at startup 0 - (-20) = 20, which exceeds the 15-second gap.
    /// </summary>
    public float LinLoginTime = -20;

    /// <summary>
    /// Epoch for GetTimeStap; cooldown deadlines are stored as int seconds since it.
    /// </summary>
    System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(2017, 6, 1, 0, 0, 0, 0));

    public Dictionary<string, object> tem_mes_luck = null;
    /// <summary>
    /// Luck settings read by GetLuckNum and LuckStartGame; null until its download finishes.
    /// </summary>
    public Dictionary<string, object> mes_luck = null;

    public AdManager() { }
    private static readonly AdManager _inst = new AdManager();
    public static AdManager GetInstence()
    {
        return _inst;
    }

    /// <summary>
    /// Name of the ad from the last TryPlayAD that passed every check; SetCD and OnInterstialShow
    /// charge count and cooldown to it.
    /// </summary>
    private string LastAdname = string.Empty;

    /// <summary>
    /// Runs its body once per process. isLuckInit is set before AddLuckNum is called, because
    /// AddLuckNum calls back into LuckInit and would recurse otherwise. On the first run on a new
    /// calendar day, compared as the current culture's short date string, it resets luck_game_send
    /// and grants one spin.
    /// </summary>
    void LuckInit(){
        if (!isLuckInit)
        {
            isLuckInit = true;
            if(LuckNum==-1)  LuckNum = PlayerPrefs.GetInt("luck_count", 0);
            if(PlayerPrefs.GetString("luck_day","0")!=System.DateTime.Now.ToString("d")){
                PlayerPrefs.SetString("luck_day",System.DateTime.Now.ToString("d"));
                PlayerPrefs.SetInt("luck_game_send", 0);
                AddLuckNum(1);
            }
        }
    }

    /// <summary>
    /// Applies one wheel prize. The item dictionary is changed in place so getone, item and num
    /// become ints; int.Parse throws if any is not numeric. Ids are tested from the highest range
    /// down, because 30005 also satisfies &gt;= 20000: 30005 unlocks trail effect 5, 20005 role
    /// skin 5, 10005 head icon 5, and 100 turns num into diamond requests.
    /// </summary>
    public void SendLuckReward(Dictionary<string, object> item)
    {
        item["getone"] = int.Parse(item["getone"].ToString());
        item["item"] = int.Parse(item["item"].ToString());//物品ID
		item["num"] = int.Parse(item["num"].ToString());//数量
		item["des"] = item["des"].ToString();//描述
		Debug.Log("SendLuckReward " + item["item"] + " " + item["num"]);
        if ((int)item["getone"] == 1)
        {
            // Marks a one-time prize as taken; CheckLuckCanGet reads this flag.
            PlayerPrefs.SetInt("LuckCheck" + item["item"].ToString(), 1);
        }

        DataLogManager.GetInstence().Event("转盘奖励", item["item"].ToString() + "_" + item["num"].ToString());
        if ((int)item["item"] == 100)
        {
            // Integer division already floors: num 12 gives 2 server requests, num 4 gives none.
            int num = Mathf.FloorToInt((int)item["num"] / 5);
            for (int i = 0; i < num; ++i)
            {
                ADWatchNet adWatchController = GALMETOR.NetworkManager.Instance.GetMessageController<ADWatchNet>();
                // Each request adds the diamond amount returned by the server, and only when
                // result is true.
                adWatchController.AdFinished(delegate (bool result, int DiamondNum)
                {
                    if (result)
                    {
                        Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
                        UserData.DiamondNumber += DiamondNum;
                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    }
                });
            }

        }
        else if ((int)item["item"] >= 30000)
        {
            Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.TrailEffect, ((int)item["item"] - 30000));
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }
        else if ((int)item["item"] >= 20000)
        {
            Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.RoleSkin, ((int)item["item"] - 20000));
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }
        else if ((int)item["item"] >= 10000)
        {
            Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.HeadIcon, ((int)item["item"] - 10000));
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }

        // Item 0 means no prize item, so des is shown without the prefix.
        if (item["item"].ToString() != "0")
        {
            UIManager.Instance.OpenWindow<SmallHintWindow>((win) =>
            {
                var _win = (SmallHintWindow)win;
                _win.ShowInTop();
                _win.Initialize(3.0f, "你获得了" + item["des"].ToString());
            });
        }
        else
        {
            UIManager.Instance.OpenWindow<SmallHintWindow>((win) =>
            {
                var _win = (SmallHintWindow)win;
                _win.ShowInTop();
                _win.Initialize(3.0f, item["des"].ToString());
            });
        }
    }

    /// <summary>
    /// True until SendLuckReward has stored the LuckCheck flag for this id; LuckId must match the
    /// item id's text.
    /// </summary>
    public bool CheckLuckCanGet(string LuckId)
    {
        return (PlayerPrefs.GetInt("LuckCheck"+LuckId,0)==0);
    }

    /// <summary>
    /// Returns 0 offline or before the luck config arrives; otherwise LuckInit runs first, so the
    /// first call on a new day already includes the daily spin.
    /// </summary>
    public int GetLuckNum(){
        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return 0;
        }
        if (mes_luck == null || mes_luck["maxnum"]==null) return 0;
        LuckInit();
        return LuckNum;
    }

    /// <summary>
    /// Counts one started game. Every gamenum games it grants getnum spins and bumps
    /// luck_game_send; once that reaches maxnum it returns before counting. With gamenum 3, getnum
    /// 1 and maxnum 2, games 3 and 6 each grant a spin and later games change nothing until
    /// LuckInit resets luck_game_send on a new day.
    /// </summary>
    public void LuckStartGame() {
        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return;
        }
        if (mes_luck == null || mes_luck["maxnum"] == null) return;
        int luck_game_send = PlayerPrefs.GetInt("luck_game_send", 0);
        Debug.Log(luck_game_send+"  vv  "+ mes_luck["maxnum"]);
        if (luck_game_send >= (int)mes_luck["maxnum"]) return;
        int luck_game = PlayerPrefs.GetInt("luck_game_count", 0);
        luck_game++;
        Debug.Log(luck_game+"    de   "+ mes_luck["gamenum"]);
		if (luck_game >= (int)mes_luck["gamenum"])
        {
            AddLuckNum((int)mes_luck["getnum"]);
            luck_game = 0;
            luck_game_send++;
            PlayerPrefs.SetInt("luck_game_send", luck_game_send);
            UIManager.Instance.OpenWindow<SmallHintWindow>((win) =>
            {
                var _win = (SmallHintWindow)win;
                _win.ShowInTop();
                _win.Initialize(3.0f, "获得" + mes_luck["getnum"].ToString() + "次转盘次数");
            });
        }
        // Saved on every counted call, so partial progress toward gamenum survives restarts.
        PlayerPrefs.SetInt("luck_game_count", luck_game);
    }

    public void DecLuckNum()
    {
        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return;
        }
        // LuckInit runs first so a count still at -1 is loaded before it is decremented; the new
        // value is persisted immediately.
        LuckInit();
        LuckNum--;
        PlayerPrefs.SetInt("luck_count", LuckNum);
    }

    /// <summary>
    /// Used by LuckInit for the daily spin and by LuckStartGame for game rewards; each change is
    /// persisted at once.
    /// </summary>
    public void AddLuckNum(int num)
    {
        LuckInit();
        LuckNum += num;
        PlayerPrefs.SetInt("luck_count", LuckNum);
    }

    /// <summary>
    /// Reaches the current Android activity through UnityPlayer to read video support, then loads
    /// configs and starts the relogin timer.
    /// </summary>
    public void Init()
    {
        Debug.Log("===========>>>>AdManager INIT ");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        can_play_video = jo.Call<bool>("isSupportVideo");
        ADConfigInit();
        // Repeats every 2 seconds with no limit, so a pending relogin waits until the next tick.
        timer = TimerCallBackUtility.SetTimerNoLimitRepeat(2.0f, delegate ()
        {
            if (NeedRelogin) {
                LoginController.Relogin();
                NeedRelogin = false;
            }
        });

    }

    public void ADConfigInit(){
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Channel name from the activity, kept in PlatName.
        PlatName = jo.Call<string>("getChannel");
        // Runs asynchronously; until this callback fires, mes stays null or keeps its earlier
        // contents. Every value must parse as int, or int.Parse throws and mes keeps only the keys
        // added before the bad one.
        HTTPService.Instance.DownLoadFile_Rqueset("http://res.gamecdn.example/fbslm/slm_config_5411f63384586d4db456667ba1d65ecd.json", delegate (string data)
        {
            Debug.Log("data " + data);
            tem_mes = GALMETOR.MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
            mes = new Dictionary<string, int>();
            List<string> names = new List<string>(tem_mes.Keys);
            foreach (string key in names)
            {
                mes.Add(key,int.Parse( tem_mes[key].ToString()));
            }
        });

        HTTPService.Instance.DownLoadFile_Rqueset("http://res.gamecdn.example/fbslm/slm_luck.json", delegate (string data)
        {
            Debug.Log("data " + data);
            mes_luck = GALMETOR.MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
            // Stored back as boxed ints so the (int) casts in GetLuckNum and LuckStartGame unbox
            // whatever numeric type the parser produced.
            mes_luck["gamenum"] = int.Parse(mes_luck["gamenum"].ToString());
            mes_luck["getnum"] = int.Parse(mes_luck["getnum"].ToString());
            mes_luck["maxnum"] = int.Parse(mes_luck["maxnum"].ToString());
        });
    }

    /// <summary>
    /// Asks the activity to log in only after SDK init and while not logged in, at most once per 15
    /// seconds of realtime; IxroLorSDKInterface resets LinLoginTime to 0 after a login result.
    /// </summary>
    public void DoLinLogin () {
        if (!LinInitComplate) return;
        if (LinIslogin) return;
        if (Time.realtimeSinceStartup-LinLoginTime>15)
        {
            Debug.Log("==== TRY  LinIslogin");
            LinLoginTime = Time.realtimeSinceStartup;
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("login");
        }
    }

    public void PlayYomodAD()
    {

    }
    void InitYomob()
    {

    }

    /// <summary>
    /// Whole seconds since startTime, truncated by the int cast.
    /// </summary>
    public int GetTimeStap()
    {
        return (int)(System.DateTime.Now - startTime).TotalSeconds;
    }

    /// <summary>
    /// Seconds left on ad_name's cooldown, never negative, or 0 before the config arrives. Like
    /// TryPlayAD, the first check on a new day refills the count from mes and clears the deadline.
    /// Example: deadline 5000 and now 4940 give 60.
    /// </summary>
    public int GetADCd(string ad_name)
    {
        if (mes == null) return 0;
        if (PlayerPrefs.GetString(ad_name + "day", "0") != System.DateTime.Now.ToString("d"))
        {
            PlayerPrefs.SetString(ad_name + "day", System.DateTime.Now.ToString("d"));
            PlayerPrefs.SetInt(ad_name + "cishu", mes[ad_name + "cishu"]);
            PlayerPrefs.SetInt(ad_name + "cd", 0);
        }
        int last_time = PlayerPrefs.GetInt(ad_name + "cd", 0) - GetTimeStap();
        if (last_time<0) last_time = 0;
        return last_time;
    }

	/// <summary>
	/// Set by IxroLorSDKInterface on login completion and SDK-init completion; both gate
	/// DoLinLogin.
	/// </summary>
	public bool LinIslogin = false;
	public bool LinInitComplate = false;

    /// <summary>
    /// Replaced by every TryPlayAD that gets past the config check, including calls later refused
    /// for maintenance, limit or cooldown.
    /// </summary>
    private CallBack<bool> the_callBack;
	/// <summary>
	/// Lets HideBanner call the activity only while a banner was shown.
	/// </summary>
	public bool BannerIsOpen = false;
	/// <summary>
	/// Set by the video-reward and interstitial-click callbacks and cleared in TryPlayAD; the close
	/// callbacks pay out only when the matching flag is set.
	/// </summary>
	public bool VideoRewardGet = false;
	public bool InterstialRewardGet = false;

	/// <summary>
	/// Checks run in order: network, config loaded, kaiguan switch, daily reset, remaining count,
	/// cooldown. Dialogs appear only when show_tips is true, and banners (gglx 2) never show one.
	/// Types 1, 3 and 4 only ask the activity to show the ad, and SetCD or OnInterstialShow charge
	/// them later, while a banner is charged here.
	/// </summary>
	public void TryPlayAD(string ad_name, CallBack<bool> callBack,bool show_tips = true)
    {
        Debug.Log("=== TryPlayAD " + ad_name);
        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return;
        }
		if (mes == null) {
			return;
		}
        VideoRewardGet = false;
        InterstialRewardGet = false;
        if (mes[ad_name + "gglx"]==2)
        {
            show_tips = false;
        }
        the_callBack = callBack;
        
		// Switched off; the maintenance dialog also needs whts to be 1.
		if (mes[ad_name + "kaiguan"]==0)
        {
            if (show_tips && mes[ad_name + "whts"] == 1)
            {
                UIManager.Instance.OpenWindow<DialogWindow>((win) =>
                {
                    var _win = (DialogWindow)win;
                    _win.Initialize(UILangLocalManager.GetText("warning"), "功能维护中，请稍后再试",
                        new string[] { UILangLocalManager.GetText("close") });
                });
            }
            return;
        }
        // The first attempt on a new day refills the count from mes and clears the cooldown
        // deadline.
        if (PlayerPrefs.GetString(ad_name + "day", "0") != System.DateTime.Now.ToString("d"))
        {
			PlayerPrefs.SetString(ad_name + "day", System.DateTime.Now.ToString("d"));
			PlayerPrefs.SetInt(ad_name + "cishu",mes[ad_name + "cishu"]);
			PlayerPrefs.SetInt(ad_name + "cd", 0);
		}
		if (PlayerPrefs.GetInt(ad_name + "cishu", 0) <= 0)
        {
            if (show_tips)
            {
                UIManager.Instance.OpenWindow<DialogWindow>((win) =>
                {
                    var _win = (DialogWindow)win;
                    _win.Initialize(UILangLocalManager.GetText("warning"), "今日已达上限，请明日再试",
                        new string[] { UILangLocalManager.GetText("close") });
                });
            }
			return;
		}
		// The stored cd is an absolute deadline in GetTimeStap seconds.
		if (GetTimeStap() < PlayerPrefs.GetInt(ad_name + "cd", 0))
        {
            if (show_tips)
            {
                UIManager.Instance.OpenWindow<DialogWindow>((win) =>
                {
                    var _win = (DialogWindow)win;
                    _win.Initialize(UILangLocalManager.GetText("warning"), "该功能冷却中，请稍后点击",
                        new string[] { UILangLocalManager.GetText("close") });
                });
            }
			return;
		}

		if (mes[ad_name + "gglx"] == 1) {
			if (!can_play_video) {
				// ad_count totals every play request across all ads.
				PlayerPrefs.SetInt("ad_count", PlayerPrefs.GetInt("ad_count", 0) + 1);
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				jo.Call ("showInterstial", ad_name);
			} else {
				PlayerPrefs.SetInt("ad_count", PlayerPrefs.GetInt("ad_count", 0) + 1);
				VideoRewardGet = false;
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				jo.Call ("showVideo", ad_name);
			}
		}
        else if (mes[ad_name + "gglx"] == 2)
        {
            BannerIsOpen = true;
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("showBanner", ad_name, mes[ad_name + "ggzs"], mes[ad_name + "kuangdu"], mes[ad_name + "gaodu"], 30);
			// A banner is charged at once: one use off the count and a deadline of now plus mes
			// cd, so now 1000 with cd 60 gives 1060.
			PlayerPrefs.SetInt (ad_name + "cishu", PlayerPrefs.GetInt(ad_name + "cishu",0)-1);
			PlayerPrefs.SetInt (ad_name + "cd", GetTimeStap() +mes[ad_name + "cd"]);
		}else if(mes[ad_name + "gglx"] == 3){
			// Without video support type 3 plays nothing.
			if (can_play_video)
            {
				PlayerPrefs.SetInt("ad_count", PlayerPrefs.GetInt("ad_count", 0) + 1);
				VideoRewardGet = false;
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				jo.Call ("showVideo", ad_name);
			}
		}
        else if (mes[ad_name + "gglx"] == 4)
        {
            PlayerPrefs.SetInt("ad_count", PlayerPrefs.GetInt("ad_count", 0) + 1);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showInterstial", ad_name);
        }

        // Also reached when gglx matched no branch or type 3 played nothing.
        LastAdname = ad_name;
    }

    /// <summary>
    /// Charges LastAdname only when its cpts is 1; IxroLorSDKInterface calls this on interstitial
    /// click and on video reward.
    /// </summary>
    public void SetCD()
    {
        if (LastAdname != string.Empty && mes[LastAdname + "cpts"]==1)
        {
            PlayerPrefs.SetInt(LastAdname + "cishu", PlayerPrefs.GetInt(LastAdname + "cishu", 0) - 1);
            PlayerPrefs.SetInt(LastAdname + "cd", GetTimeStap() + mes[LastAdname + "cd"]);
        }
    }

    /// <summary>
    /// With cpts 1 only a hint to click the ad is shown, leaving the charge to SetCD on click;
    /// otherwise showing the interstitial charges one use and starts the cooldown.
    /// </summary>
    public void OnInterstialShow()
    {
        if (mes[LastAdname + "cpts"]==1)
        {
            UIManager.Instance.OpenWindow<SmallHintWindow>((win) =>
            {
                var _win = (SmallHintWindow)win;
                _win.ShowInTop();
                _win.Initialize(3.0f, "点击广告才能获取道具哦");
            });
        }else{
            PlayerPrefs.SetInt(LastAdname + "cishu", PlayerPrefs.GetInt(LastAdname + "cishu", 0) - 1);
            PlayerPrefs.SetInt(LastAdname + "cd", GetTimeStap() + mes[LastAdname + "cd"]);
        }
    }

	public void HideBanner(){
		if (BannerIsOpen) {
			BannerIsOpen = false;
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("hideBanner");
		}
	}
	/// <summary>
	/// Pays out only if the reward callback arrived before the close.
	/// </summary>
	public void VideoClose(){
		if (VideoRewardGet) {
			ADReward ();
		}
	}
	public void OnInterstialClose(){
		if (InterstialRewardGet) {
			ADReward ();
		}
	}

	/// <summary>
	/// Invokes the stored callback with true; the callback is kept, not cleared.
	/// </summary>
	public void ADReward(){
        if (the_callBack!=null)
        {
            the_callBack(true);
        }
	}

	public void OnAdShowSuccess(string ret)
	{
		
	}
	public void OnAdShowFailed(string error)
	{
		Debug.Log(" ---- OnAdShowFailed");
	}
	public void OnAdComplete(string ret)
	{
		
	}

	public void OnAdClose(string ret)
	{
		Debug.Log(" ---- OnAdClose");
	}

	public void OnAdClick(string ret)
	{
		
	}

	public void OnAdRewardSuccess(string ret)
	{
		
	}
	public void OnAdRewardFailed(string error)
	{
		
	}


	public void OnPreloadAdSuccess(string ret)
	{
		Debug.Log(" ==== OnPreloadAdSuccess");
	}

	public void OnPreloadAdFailed(string error)
	{
		Debug.Log(" ==== OnPreloadAdFailed");
	}


	public void OnCPAdLoaded(string ret)
	{
		
	}

	public void OnVideoAdLoaded(string ret)
	{
        Debug.Log(" ==== OnVideoAdLoaded");
    }
    public void ADInit()
	{
		InitYomob();
        ad_is_init = true;
        DoInit();
    }

    public delegate void ADFun();
    public enum ADType
    {
        MainMenu = 0,
        Shop = 222,
        continuegame = 333,
    }
    public enum ADCanNotPlayType
    {
        Count,
        Time
    }
    public class CanPlayInfo
    {
        public bool CanPlay;
        public ADCanNotPlayType ADCanNotPlayType;
        public int Count;
        public float Time;
    }

    private CanPlayInfo can_type_res = new CanPlayInfo();

    bool ad_is_init = false;

    private Dictionary<string, int> ad_count;
    private Dictionary<string, int> ad_cd;
    private void CheckInit()
    {
    }


    private void DoInit()
    {
    }

    public int GetAdPlayRem(int ad_id, int ad_type)
    {
        if (!ad_is_init) ADInit();
        return ad_count[ad_type.ToString()];
    }
    public int GetAdPlayRem(int ad_id)
    {
        return 0;
    }
    public bool ADCanPlay(int ad_id)
    {
        return false;
    }

    bool AD_LOAD_OK(string sc_id)
    {
        return true;
    }
    void AD_SHOW(string sc_id)
    {
    }
    public void AdPlayOK(int ad_id, int ad_type)
    {
    }
    void ADCDComp(int ad_id, int ad_type)
    {
    }

    public void GiveAdReview(int ad_id)
    {
    }
}
