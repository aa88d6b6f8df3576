/*
 * Lists diamond packs from DiamondStoreConfig and lets the player pick one. Picking a pack starts
 * payment at once, through the "pay" method on the current Android activity. Payment results come
 * back through the two IABPayManager delegates. FromAppStoreBack sends the receipt to the server
 * through DiamondStoreNet, and Re_BuyInfo, Buy_Fail or UserCancelledBuy close the "Paying..."
 * dialog. A PAYOK event starts polling in Update that refreshes player info, and a separate ad
 * button grants diamonds after a video ad, with its countdown refreshed in OnUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using GALMETOR;

public class DiamondStoreWindow : UIWindowBase
{
	/// <summary>
	/// When the config has more entries than this, the scroll view is enabled; with 5 entries it
	/// scrolls, with 4 it does not.
	/// </summary>
	private const int n_itemNum = 4;
	/// <summary>
	/// Item views are reused between openings; InitializeItems creates a new one only for a config
	/// index that has no view yet.
	/// </summary>
	private List<DiamondShopItem> itemList = new List<DiamondShopItem>();
	public GameObject ui_BuyButton;
	public GameObject itemPrefab;
	public GameObject itemParent;
	public ScrollRect ScrollView;
	public List<DiamondStoreConfig> confList;

   [HideInInspector]
    public DiamondShopItem go_nowChooseItem;


    public GameObject go_ButtonOK;


    AniUIOpen01 aniUI;
    public GameObject go_black,go_lightBG, go_Mask, go_closeButton;

    float n_toColor  = 1;
    Vector3 v3_bgFrom = new Vector3 (1300, 59, 0);
    Vector3 v3_bgTo = new Vector3(0, 59, 0);
    Vector3 v2_sizeFrom = new Vector2(202, -635);
    Vector3 v2_sizeTo = new Vector2(202, -322);
	
	/// <summary>
	/// Set by Item_Choose and read by Button_ClickBuy; CancelChoose clears it back to empty.
	/// </summary>
	private string GoodsID = string.Empty;
	private string GoodsName = string.Empty;

	/// <summary>
	/// Polling state for Update, reset by PayOKCallBack.
	/// </summary>
	private bool need_send = false;
	private float LastCheckTime = 0;
	private int CheckTimes = 0;
	/// <summary>
	/// Twelve checks spaced more than five seconds apart poll for a little over one minute.
	/// </summary>
	private int MAXCheckTimes = 12;

	public Text DiamondAdNum;
	public GameObject DiamondAd;

	private string receipt_test = "RECEIPT_TEST_PLACEHOLDER";


	public static void OpenDiamondStore()
	{
		// 上传精灵石按钮
		DataLogManager.GetInstence().Event("精灵石按钮");
		// In test model the window opens without a network check; either way the ad attempt below
		// runs, even if the window did not open.
		if (UserData.TestModel)
		{
			UIManager.Instance.OpenWindow<DiamondStoreWindow>();
		}
		else
		{
			if (GameLogicManager.NetWorkStateCheck())
			{
				UIManager.Instance.OpenWindow<DiamondStoreWindow>();
			}
		}

		AdManager.GetInstence().TryPlayAD("main_jlsgg_",(bool a) => {
		},true);
	}

	protected override void OnAwake()
	{
		Debug.Log ("OnAwake ===");

		confList = ConfigDataManager.GetConfig<DiamondStoreConfig> ();
		Debug.Log ("OnAwake OK ===");

		// Plain assignment replaces any earlier handler, so pay results go to whichever window
		// assigned last; Initialize repeats this on each opening.
		IABPayManager.payInfoBack_Delegate = FromAppStoreBack;
		IABPayManager.cancelPayCallBack_Delegate = UserCancelledBuy;

	}

	public override void Initialize ()
	{
		confList = ConfigDataManager.GetConfig<DiamondStoreConfig> ();

		IABPayManager.payInfoBack_Delegate = FromAppStoreBack;
		IABPayManager.cancelPayCallBack_Delegate = UserCancelledBuy;
		if (confList.Count > n_itemNum) {
			ScrollView.enabled = true;
		} else {
			ScrollView.enabled = false;
		}
		InitializeItems ();
		Debug.Log ("shop open !!");

		// The ad badge shows only when the network check passes and the ad settings dictionary mes
		// is loaded; its amount comes from the "main_mfjls_jlsjl" entry.
		if (GameLogicManager.NetWorkStateCheck(false) && AdManager.GetInstence().mes != null)
		{
			DiamondAd.SetActive(true);
			DiamondAdNum.text = "+" + AdManager.GetInstence().mes["main_mfjls_jlsjl"].ToString();
		}
		else
		{
			DiamondAd.SetActive(false);
		}


        ui_BuyButton.SetActive(false);

        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor,
            go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo,
            go_Mask, go_closeButton);

        aniUI.OpenAni(delegate
        {

        });
	}

	public void InitializeItems()
	{
		// Registers PayOKCallBack so that a completed payment starts the polling in Update.
		GlobalEvent.AddEvent (EventEnum.PAYOK, PayOKCallBack);
		for (int i = 0; i < confList.Count; i++) 
		{
			DiamondShopItem item;
			// True when no view exists yet for index i; with 2 existing views and 5 configs,
			// indices 2 to 4 are instantiated.
			if (i > itemList.Count - 1) 
			{
				// The template is deactivated before cloning, so it stays hidden while each clone
				// is switched on.
				itemPrefab.SetActive (false);
				GameObject item_new = GameObject.Instantiate (itemPrefab);
				item_new.SetActive (true);
				item_new.transform.SetParent (itemParent.transform);
				item = item_new.GetComponent<DiamondShopItem> ();
				item.go_bgChoose.SetActive (false);
				itemList.Add (item);
			} 
			else 
			{
				item = itemList [i];
			}
			item.Initialize (confList [i]);
		}
	}

	public void Button_close ()
	{
		// The selection is cleared before the window is hidden, and the banner is hidden whether
		// or not the close animation is used.
		CancelChoose ();
		if (aniUI == null)
		{
			UIManager.Instance.HideWindow(this);
		}
		else
		{
			aniUI.CloseAni(delegate
			{
				UIManager.Instance.HideWindow(this);
			});
		}
		AdManager.GetInstence().HideBanner();
	}
	public override void Button_Exit ()
	{
		Button_close();
	}

	/// <summary>
	/// Choosing an item starts the purchase immediately; there is no separate confirm step.
	/// </summary>
	public void Item_Choose (DiamondShopItem cs_item)
	{
		CancelChoose ();
		GoodsID = cs_item.configList.id;
		GoodsName = cs_item.configList.goodsName;
		go_nowChooseItem = cs_item;
		go_nowChooseItem.go_bgChoose.SetActive (true);

		Button_ClickBuy ();
	}

	public void CancelChoose ()
	{
		GoodsID = string.Empty;
		if (go_nowChooseItem != null)
			go_nowChooseItem.go_bgChoose.SetActive (false);
		go_nowChooseItem = null;
		go_ButtonOK.SetActive (false);
	}



	public void Button_ClickBuy ()
	{
		// Without network nothing happens: no dialog and no payment call.
		if (!GameLogicManager.NetWorkStateCheck()) 
		{
			return;
		}
		
		UIManager.Instance.OpenWindow<ShowWaringDialogWindow>((UIWindowBase win) =>
		{
			ShowWaringDialogWindow win2 = (ShowWaringDialogWindow)win;
			win2.ShowInTop();
			win2.Initialize("Paying...", false);
			// The "Paying..." dialog hides itself after 1.2 seconds even if no pay callback has
			// arrived.
			SetTimeout.add (1.2f, delegate {
				UIManager.Instance.HideWindow("ShowWaringDialogWindow");
			}, true, true);
			
		});

		List<DiamondStoreConfig> confList = ConfigDataManager.GetConfig<DiamondStoreConfig> ();
		// Finds the config whose "id" field equals GoodsID.
		DiamondStoreConfig storeConfig = Utils.GetItemFromFieldValue(confList, "id", GoodsID);
		// The cast binds before the multiplication, so a costNum of 6.99 becomes 6 and then 600.
		int paymentMoney = (int)storeConfig.costNum * 100;
		Debug.Log("dd.costNum " + paymentMoney);


		// Uses Unity's Android bridge to reach the running activity, so this path needs an Android
		// player.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		// Arguments are product id, name, amount, quantity 1 and two empty strings.
		jo.Call("pay",GoodsID, GoodsName, paymentMoney, 1, string.Empty, string.Empty);
		Debug.Log ("购买物品：" + GoodsID);


		// The selection is cleared as soon as the payment request is handed off.
		CancelChoose ();
	}

	public void PayOKCallBack(params object[] pars)
	{
		need_send = true;
		LastCheckTime = 0;
		CheckTimes = 0;
	}

	void Update()
	{
		// LastCheckTime is reset to 0, so once the app has run more than five seconds the first
		// request goes out on the next frame.
		if(need_send && Time.realtimeSinceStartup - LastCheckTime > 5.0)
		{
			if (CheckTimes < MAXCheckTimes)
			{
				CheckTimes++;
				LastCheckTime = Time.realtimeSinceStartup ;

				LoginMessageNet msgControl = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
				msgControl.GetPlayerInfo(delegate() {
					GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
				});
			}else{
				// After MAXCheckTimes requests, polling stops until the next PAYOK.
				need_send = false;
			}
		}
	}

	public void DiamindShopAD()
	{
		// When the ad type value is 4, or it is 1 and video cannot play, a dialog asks the player
		// to confirm first; otherwise the ad plays directly.
		if (AdManager.GetInstence().mes["main_mfjls_gglx"] == 4 || (!AdManager.GetInstence().can_play_video && AdManager.GetInstence().mes["main_mfjls_gglx"] == 1))
		{
			Debug.Log ("v 1");
			UIManager.Instance.OpenWindow<DialogWindow>((UIWindowBase win) =>
			{
				DialogWindow dialog = (DialogWindow)win;
				dialog.Initialize(UILangLocalManager.GetText("warning"), "点击广告，免费领取奖励哦", new string[] { "确认" }, new CallBack[] {delegate {
					AdManager.GetInstence().TryPlayAD("main_mfjls_",(bool a) => {
						Debug.Log("播放视频回调 获取精灵石");
						// In test model the configured reward is added locally before the server
						// report.
						if (UserData.TestModel)
						{
							UserData.DiamondNumber = UserData.DiamondNumber + AdManager.GetInstence().mes["main_mfjls_jlsjl"];
							GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
							GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", AdManager.GetInstence().mes["main_mfjls_jlsjl"]);
						}
						
						ADWatchNet Watchnet = NetworkManager.Instance.GetMessageController<ADWatchNet>();
							// Only a successful server reply adds DiamondNum, which the server
							// supplies.
							Watchnet.AdFinished((bool result, int DiamondNum) => {
							if (result)
							{
								Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
								
								
								UserData.DiamondNumber = UserData.DiamondNumber + DiamondNum;
								GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
								GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"awardDiamond", DiamondNum);
								DataLogManager.GetInstence().Event("精灵石商店广告", DiamondNum.ToString());
							}
						});
					}
					,true);
                }});
			});
		}
		else
		{
			Debug.Log ("v 2");
			AdManager.GetInstence().TryPlayAD("main_mfjls_",(bool a) => {
						Debug.Log("播放视频回调 获取精灵石");
						if (UserData.TestModel)
						{
							UserData.DiamondNumber = UserData.DiamondNumber + AdManager.GetInstence().mes["main_mfjls_jlsjl"];
							GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
							GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", AdManager.GetInstence().mes["main_mfjls_jlsjl"]);
						}

						ADWatchNet Watchnet = NetworkManager.Instance.GetMessageController<ADWatchNet>();
						Watchnet.AdFinished((bool result, int DiamondNum) => {
							if (result)
							{
								Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
								
								
								UserData.DiamondNumber = UserData.DiamondNumber + DiamondNum;
								GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
								GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"awardDiamond", DiamondNum);
								DataLogManager.GetInstence().Event("精灵石商店广告", DiamondNum.ToString());
							}
						});
					}
					,true);
		}
	}


	/// <summary>
	/// The GoodsID parameter hides the field of the same name within this method.
	/// </summary>
	public void FromAppStoreBack(string GoodsID, string receipt)
	{
		Debug.Log ("购买信息的ID： " + GoodsID);
		Debug.Log ("购买信息返回：" + (string.IsNullOrEmpty(receipt) ? 0 : receipt.Length));
		// An empty product id counts as a failed purchase, and nothing is sent to the server.
		if (GoodsID == string.Empty) 
		{
			Buy_Fail ();
			return;
		}

		DiamondStoreNet storeNet = NetworkManager.Instance.GetMessageController<DiamondStoreNet>();


		// TestModel
		if (UserData.TestModel) {
			// In test model the matching pack is credited locally and the waiting dialog is
			// closed; the server path below still runs.
			for (int i = 0; i < confList.Count; i++) 
			{
				if (confList [i].id == GoodsID) 
				{
					storeNet.Buy_Success (confList [i].goodsNumber.ToString ());
					UserData.DiamondNumber += confList [i].goodsNumber;
					GlobalEvent.DispatchEvent (EventEnum.UpdatePlayerInfo);
					UIManager.Instance.HideWindow ("ShowWaringDialogWindow");
					break;
				}
			}
		}

		DiamondStoreConfig storeConfig = Utils.GetItemFromFieldValue (confList, "id", GoodsID);
		// The lookup gives null for an unknown id, and then no item-change event is sent.
		if (storeConfig != null) {
			SDKManager.ItemChangeEvt ("item_incoming", "精灵石", storeConfig.goodsNumber, "商店购买精灵石");
		}




		if (GameLogicManager.NetWorkStateCheck ()) {
			Debug.Log ("上传服务器消息");
			storeNet.BuyDiamond (GoodsID, receipt, Re_BuyInfo);
			
			// The pay event is logged only when IABPayManager has price details for this product.
			if (IABPayManager.goodInfoDic.ContainsKey (GoodsID)) {
				GoodsInfo goodInfo = IABPayManager.goodInfoDic [GoodsID];
				SDKManager.PayEvent (goodInfo.productId, goodInfo.price, goodInfo.price_currency_code);
			}

		} else {
			Buy_Fail ();
		}


	}


	/// <summary>
	/// Called by DiamondStoreNet.BuyDiamond; on success, player info is fetched again so the new
	/// balance comes from the server.
	/// </summary>
	public void Re_BuyInfo(bool result)
	{

		Debug.Log ("服务器返回购买消息，BuyDiamond : " + result);
		if (result) {
			LoginMessageNet msgControl = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
			msgControl.GetPlayerInfo ();
			SDKManager.Instance.LogEvent ("PayRecharge", GoodsID);
			DataLogManager.GetInstence().Event("购买精灵石", GoodsID.ToString());
		} else {
			Buy_Fail ();
		}
		// The waiting dialog is hidden on both success and failure.
		UIManager.Instance.HideWindow ("ShowWaringDialogWindow");
	}

	public void Buy_Fail()
	{
		Debug.Log ("购买失败");
		GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"BuyDiamondFail");
		UIManager.Instance.HideWindow ("ShowWaringDialogWindow");
	}

	public void UserCancelledBuy(string s)
	{
		Debug.Log("/用户取消购买，UserCancelledBuy : " + s);
		GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"UserCancelledBuy");
		UIManager.Instance.HideWindow ("ShowWaringDialogWindow");
		DataLogManager.GetInstence().Event("取消精灵石购买");
	}

	float last_time_check = 0;
	int ad_cd_time;
	TimerRunStript timerRun;
	public Text playAD_text;

	protected override void OnUpdate() 
	{
		// Runs about once per second; a positive cooldown shows as a formatted timer, and zero or
		// less shows the localized "free" text.
		if (Time.realtimeSinceStartup - last_time_check > 1.0f)
		{
			last_time_check = Time.realtimeSinceStartup;
			ad_cd_time = AdManager.GetInstence().GetADCd("main_mfjls_");
			if (ad_cd_time > 0)
			{
				playAD_text.text = Utils.GetTimeFormat(ad_cd_time, "00:00");
			}
			else
			{
				playAD_text.text = UILangLocalManager.GetText("free");
			}
		}
	}
}
