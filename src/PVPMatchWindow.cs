/*
 * Runs the PVP arena lobby: the player stakes diamonds to match, or uses one of three ad-gated
 * entries whose remaining ad counts live in PlayerPrefs. Matching sends a start request and, when
 * the reply code is "0", a confirm request whose reply fills and shows the ready panel; in test
 * model PVPTestModel is driven alongside. While the matching panel is active the exit button does
 * nothing, and the cancel button hides it and cancels the request. GameRuntimeData.PlayADInPVP is
 * set after the doubling ad, sent with the confirm, then cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class PVPMatchWindow : UIWindowBase
{
	public Text Diamond_text;
	public Text content_text;
	public Text beSearching_text;
	public Image time_Image;
	public GameObject PutDiamond_obj;
	public GameObject Matching_obj;
	public PVPMatch_PK_Ready pk_ready;

	public Text ad_text1;
	public Text ad_text2;
	public Text ad_text3;

	void Start()
	{
		beSearching_text.text = UILangLocalManager.GetText("beSearching");
	}

	public override void Initialize()
	{
		// Starts on the stake panel, with the ready and matching panels hidden.
		pk_ready.gameObject.SetActive(false);
		PutDiamond_obj.SetActive(true);
		Matching_obj.SetActive(false);
		
		UpdatePlayerInfo();
		FreshPVPAD();
	}
	
	protected override void OnShowWindow()
	{
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		FreshPVPAD();
	}
	public void FreshPVPAD()
	{
		// Each key defaults to its configured ad count, so a first visit shows the full count; at
		// 0 the label switches to the enter text.
		int playtimes = PlayerPrefs.GetInt("pvpad1",AdManager.GetInstence().mes["main_jj1_gkgg"]);
		ad_text1.text = "" + playtimes + "次广告入场";
		if(playtimes == 0) {
			ad_text1.text = "可入场";
		}
		playtimes = PlayerPrefs.GetInt("pvpad2",AdManager.GetInstence().mes["main_jj2_gkgg"]);
		ad_text2.text = "" + playtimes + "次广告入场";
		if(playtimes == 0) {
			ad_text2.text = "可入场";
		}
		playtimes = PlayerPrefs.GetInt("pvpad3",AdManager.GetInstence().mes["main_jj3_gkgg"]);
		ad_text3.text = "" + playtimes + "次广告入场";
		if(playtimes == 0) {
			ad_text3.text = "可入场";
		}
	}

	protected override void OnHideWindow()
	{
		base.OnHideWindow();
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
	}

	void UpdatePlayerInfo(params object[] objs)
	{
		Diamond_text.text = UserData.DiamondNumber.ToString();
	}
	
	public void Button_info()
	{

	}

	public void Button_info_close()
	{

	}

	public void ad_enter1()
	{
		// Once no ads remain, entry restores the counter to the configured count before matching,
		// so the next entry needs the full set of ads again.
		if(PlayerPrefs.GetInt("pvpad1",AdManager.GetInstence().mes["main_jj1_gkgg"]) == 0) {
			PlayerPrefs.SetInt("pvpad1",AdManager.GetInstence().mes["main_jj1_gkgg"]);
			FreshPVPAD();
			ADWatchNet adWatchNet = NetworkManager.Instance.GetMessageController<ADWatchNet>();
			// Matching starts only after the server confirms the ad reward; the stake here is
			// fixed at 5 and the balance is not checked.
			adWatchNet.AdFinished(delegate(bool  result,int DiamondNum) {
				if(result)
				{
					Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
					UserData.DiamondNumber += DiamondNum;
					GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"awardDiamond",DiamondNum);
#region 开始匹配
					 int diamond_num = 5;
					 Matching_obj.SetActive(true);
					PVPMatchNet messageController = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
					messageController.StartMatching(diamond_num, MultiplayerObjectManager.GetSavePlayerID(), delegate(System.Collections.Generic.Dictionary<string, object> mes)
					{
						if (mes["Code"].ToString() == "0")
						{
							PVPMatchNet matchNet = NetworkManager.Instance.GetMessageController<PVPMatchNet>();

							matchNet.ConfirmMatching(GameRuntimeData.PlayADInPVP,delegate(System.Collections.Generic.Dictionary<string, object> m)
							{
								// The start reply mes, not the confirm reply m, fills the ready
								// panel.
								pk_ready.Initialize(mes);
								StartPK_Ready();
								GameRuntimeData.PlayADInPVP=false;
							});
							if (UserData.TestModel)
							{
								PVPTestModel.ConfirmMatch();
							}

						}
					});
					Debug.Log("=======UserData.TestModel  " + UserData.TestModel);
					if (UserData.TestModel)
					{
						PVPTestModel.StartMatch(diamond_num);
					}
#endregion
				}
			});
		}else {
			AdManager.GetInstence().TryPlayAD("main_jj1_",delegate(bool  a){
				// Each ad callback lowers the count by one whatever its bool result, e.g. 3
				// becomes 2, then the labels refresh.
				PlayerPrefs.SetInt("pvpad1",PlayerPrefs.GetInt("pvpad1",AdManager.GetInstence().mes["main_jj1_gkgg"]) - 1);
				FreshPVPAD();
			});
		}
	}

	public void ad_enter2()
	{
		if(PlayerPrefs.GetInt("pvpad2",AdManager.GetInstence().mes["main_jj2_gkgg"]) == 0) {
			// With no ads left, entries 2 and 3 only start the test model matcher with a stake of
			// 0 and leave the counter at 0.
			PVPTestModel.StartMatch(0);
		}else {
			AdManager.GetInstence().TryPlayAD("main_jj2_",delegate(bool  a){
				PlayerPrefs.SetInt("pvpad2",PlayerPrefs.GetInt("pvpad2",AdManager.GetInstence().mes["main_jj2_gkgg"]) - 1);
				FreshPVPAD();
			});
		}
	}

	public void ad_enter3()
	{
		if(PlayerPrefs.GetInt("pvpad3",AdManager.GetInstence().mes["main_jj3_gkgg"]) == 0) {
			PVPTestModel.StartMatch(0);
		}else {
			AdManager.GetInstence().TryPlayAD("main_jj3_",delegate(bool  a){
				PlayerPrefs.SetInt("pvpad3",PlayerPrefs.GetInt("pvpad3",AdManager.GetInstence().mes["main_jj3_gkgg"]) - 1);
				FreshPVPAD();
			});
		}
	}

	public void Button_match(int diamond_num)
	{
		AudioManager.Instance.PlaySFX("button");
		DataLogManager.GetInstence().Event("竞技场",""+diamond_num);
		// The level marker is written before any check, so it is stored even if the start is
		// refused.
		PlayerPrefs.SetInt("NowPlayLevel", 888);
		if (!GameLogicManager.NetWorkStateCheck(true))
		{
			return;
		}
		// The chosen stake is saved before the balance check.
		PlayerPrefs.SetInt("matchdiamonsave",diamond_num);
		// Checks run in order: network, diamond balance, stamina; each failure shows a hint and
		// returns before any request is sent.
		if (diamond_num > UserData.DiamondNumber)
		{
			
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
			return;
		}
		if (!StaminaChangeController.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }
		Matching_obj.SetActive(true);
		DataLogManager.GetInstence().Event("竞技场消耗统计",""+diamond_num);
		DataLogManager.GetInstence().Event("精灵石总消耗统计",""+diamond_num);
		PVPMatchNet messageController = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
		messageController.StartMatching(diamond_num, MultiplayerObjectManager.GetSavePlayerID(), delegate(System.Collections.Generic.Dictionary<string, object> mes)
		{
			if (mes["Code"].ToString() == "0")
			{
				PVPMatchNet matchNet = NetworkManager.Instance.GetMessageController<PVPMatchNet>();

				matchNet.ConfirmMatching(GameRuntimeData.PlayADInPVP,delegate(System.Collections.Generic.Dictionary<string, object> m)
				{
					pk_ready.Initialize(mes);
					StartPK_Ready();
					GameRuntimeData.PlayADInPVP=false;
				});
				if (UserData.TestModel)
				{
					PVPTestModel.ConfirmMatch();
				}

			}
		});
		Debug.Log("=======UserData.TestModel  " + UserData.TestModel);
		if (UserData.TestModel)
		{
			PVPTestModel.StartMatch(diamond_num);
		}

		// Player info is fetched again right after the match request, so the diamond label shows
		// the server's balance.
		LoginMessageNet loginMes = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
		loginMes.GetPlayerInfo(delegate() {
			GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
		});
	}
	
	public override void Button_Exit()
	{
		// Exit is blocked while matching; the matching back button must cancel first.
		if (Matching_obj.activeSelf)
		{
			return;
		}
		AudioManager.Instance.PlaySFX("button");
		UIManager.Instance.HideWindow(this, delegate
		{
			UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
		});
	}

	public void Button_Matching_back()
	{
		AudioManager.Instance.PlaySFX("button");
		Matching_obj.SetActive(false);
		PutDiamond_obj.SetActive(true);
		PVPMatchNet messageController = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
		messageController.CancelMatching();
		if (UserData.TestModel)
		{
			PVPTestModel.CanelMatch();
		}
	}
	
	void StartPK_Ready()
	{
		pk_ready.gameObject.SetActive(true);
		PutDiamond_obj.SetActive(false);
	}

	public void Button_DiamondShop()
	{
		AudioManager.Instance.PlaySFX("button");
		DiamondStoreWindow.OpenDiamondStore();
	}

	public void Button_PlayAD()
	{
		AudioManager.Instance.PlaySFX("button");
		// Config type 4, or type 1 when no video can play, shows a confirm dialog first; either
		// way the flag is set only in the ad callback and is sent with the next confirm.
		if( AdManager.GetInstence().mes["main_jjdtfb_gglx"] == 4 || (!AdManager.GetInstence().can_play_video && AdManager.GetInstence().mes["main_jjdtfb_gglx"] == 1)) {
			UIManager.Instance.OpenWindow<DialogWindow>(delegate(UIWindowBase win)
			{
				DialogWindow window = (DialogWindow)win;
				window.Initialize(UILangLocalManager.GetText("warning"), "点击广告，免费领取奖励哦", new[] { "确认" },
					new []{new CallBack(()=>{
						 DataLogManager.GetInstence().Event("竞技翻倍");
						AdManager.GetInstence().TryPlayAD("main_jjdtfb_",delegate(bool  a){
							GameRuntimeData.PlayADInPVP=true;
						});
					
					} )});
			});
		} else {
			DataLogManager.GetInstence().Event("竞技翻倍");
			AdManager.GetInstence().TryPlayAD("main_jjdtfb_",delegate(bool  a){
				GameRuntimeData.PlayADInPVP=true;
			});
		}
	}
}
