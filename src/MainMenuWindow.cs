/*
 * Drives the main menu screen: it shows diamond and stamina counts, starts the endless mode, opens
 * the ranking windows through a toggle group, and grants diamonds after an ad. Listeners for
 * stamina, stamina timer and player info are added in OnShowWindow and removed in OnHideWindow, so
 * the labels refresh from events only while the window is shown. The isShowRankingListWin flag is
 * set by the tabs and cleared by SetLogoAndInfosIsActive(true) or the back button. It decides
 * whether Back rebuilds the main menu or leaves for the mode selection window. OnUpdate polls the
 * ad reward timer each frame to label the ad button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class MainMenuWindow : UIWindowBase
{
	public GameObject logo;
	public RawImage bg_mask;
	public Text showDiamondNumberText;
	public MainMenuWindow_PlayerInfo_Button pb;
	public bool isShowRankingListWin;
	
	public GameObject ShuomingPan;
	public GameObject maskObj;

	public ToggleGroup toggleGroup;

	public Text playAD_text;
	public Text StaminaValue;
	public Text staminaTimer;
	private TimerRunStript timerRun;
	public override void Initialize()
	{
		// Makes the background mask fully opaque and gives it a render texture from the main
		// camera; OnHideWindow reverses both, setting alpha to 0 and removing the texture.
		bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 1f);
		bg_mask.texture = UIMaskRenderTexture.Init(Camera.main);
		// Resets the player info button before the labels are filled; through NormalState this
		// turns the logo back on and hides the ranking window.
		pb.Reset();
		UpdatePlayerInfo();
		// The instructions panel starts hidden, and OnShowWindow hides it again each time the
		// window is shown.
		OnShuomingExitButton();
	}
	
	protected override void OnShowWindow()
	{
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		OnShuomingExitButton();
	}

	/// <summary>
	/// Takes and ignores event arguments so it can be registered as a GlobalEvent handler; diamonds
	/// and stamina are read straight from UserData.
	/// </summary>
	void UpdatePlayerInfo(params object[] objs)
	{
		showDiamondNumberText.text = UserData.DiamondNumber.ToString();
		UpdatePlayerStamina(UserData.Stamina);
	}

	protected override void OnShowWindowEnd()
	{
		
	}

	protected override void OnHideWindow()
	{
		maskObj.SetActive(false);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 0f);
		UIMaskRenderTexture.Remove();
	}

	public void Button_playerInfo()
	{
		AudioManager.Instance.PlaySFX("button");
	}

	public void Button_back()
	{
		AudioManager.Instance.PlaySFX("button");
		//点击个人资料返回
		if (isShowRankingListWin)
		{
			// Flips the player info button back out of its pressed state; the main menu is then
			// destroyed and reopened, so the screen rebuilds through Initialize.
			pb.OnClick();
			isShowRankingListWin = false;
			maskObj.SetActive(false);

			UIManager.Instance.HideWindow("RankingListWindow");
			UIManager.Instance.DestroyWindow(this, delegate {
				UIManager.Instance.OpenWindow<MainMenuWindow>();
			});
		}
		else
		{
			// With no ranking view showing, Back leaves the main menu for the mode selection
			// window.
			UIManager.Instance.DestroyWindow(this, delegate {
				UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
			});
		}
	}

	public void OnShuomingButton()
	{
		ShuomingPan.SetActive(true);
	}
	public void OnShuomingExitButton()
	{
		ShuomingPan.SetActive(false);
	}

	public override void Button_Exit()
	{
		Button_back();
	}

	public void Button_endlessGame()
	{
		AudioManager.Instance.PlaySFX("button");
		DataLogManager.GetInstence().Event("无尽开始");
		// The level marker is written before the stamina check, so it is stored even when the
		// start is refused.
		PlayerPrefs.SetInt("NowPlayLevel", 999);
	
            if (!StaminaChangeController.Instance.HaveStaminaToStartGame())
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
                return;
            }
            // Order matters: the screen fades in over 0.3 s, the mode is set before GameStart, and
            // only after this window is hidden and resources have loaded are all windows closed,
            // the touch controls opened and the fade reversed.
            CameraFade.Instance.FadeIn(0.3f, () =>
            {
                GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
                GameLogicManager.instance.GameStart();
                UIManager.Instance.HideWindow(this, () =>
                {
                    Utils.WaitForResLoad(delegate
                    {
                        UIManager.Instance.HideAllWindow();
                        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
						CameraFade.Instance.FadeOut(0.3f);
                    });
                });
            });
        }

	

	public void OnToggleChange(Toggle toggle)
	{
		// A toggle group also reports the toggle being switched off; only the newly selected one
		// is handled.
		if (!toggle.isOn)
		{
			return;
		}
		// Any selected tab hides the logo; it comes back only through
		// SetLogoAndInfosIsActive(true).
		SetLogoAndInfosIsActive(false);
		
		switch (toggle.name)
		{
			case "Toggle_addFriend":
			{
				AudioManager.Instance.PlaySFX("button");
				isShowRankingListWin = true;
				UIManager.Instance.HideWindow("RankingListWindow");
				break;
			}
			case "Toggle_globalRanking":
			{
				AudioManager.Instance.PlaySFX("button");
				DataLogManager.GetInstence().Event("无尽排行榜");
				// The ranking window opens only after the add-friend window has finished hiding;
				// Initialize(true) is passed here, while the friends tab passes false.
				UIManager.Instance.HideWindow("AddFriendWindow", delegate
				{
					UIManager.Instance.OpenWindow<RankingListWindow>(delegate(UIWindowBase win) {
						RankingListWindow window = (RankingListWindow)win;
						window.Initialize(true);
					});
				});
				isShowRankingListWin = true;
				// Only this tab shows the mask, which Back and OnHideWindow turn off again.
				maskObj.SetActive(true);
				
				break;
			}
			case "Toggle_friends":
			{
				AudioManager.Instance.PlaySFX("button");
				isShowRankingListWin = true;
				UIManager.Instance.HideWindow("AddFriendWindow", delegate
				{
					UIManager.Instance.OpenWindow<RankingListWindow>(delegate(UIWindowBase win) {
						RankingListWindow window = (RankingListWindow)win;
						window.Initialize(false);
					});
				});
				
				break;
			}
		}
	}

	public void SetLogoAndInfosIsActive(bool active)
	{
		if (active)
		{
			// Clearing every toggle leaves no tab selected, so the ranking flag is reset to match.
			toggleGroup.SetAllTogglesOff();
			isShowRankingListWin = false;
		}
		logo.SetActive(active);
	}
	
	public void Button_playAD()
	{
		AudioManager.Instance.PlaySFX("button");
		// The callback's bool argument is not read, so the server request below runs whatever the
		// ad reports.
		AdManager.GetInstence().TryPlayAD("main_mfjls_",delegate(bool  a){
			Debug.Log("播放视频回调 获取精灵石");
			// In test model the configured amount is added locally, on top of any award the server
			// reports below.
			if(UserData.TestModel) {
				UserData.DiamondNumber += AdManager.GetInstence().mes["main_mfjls_jlsjl"];
				GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
				GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"awardDiamond",AdManager.GetInstence().mes["main_mfjls_jlsjl"]);
			}
			ADWatchNet adWatchNet = NetworkManager.Instance.GetMessageController<ADWatchNet>();
			// Diamonds are added only when the server reports success; the info event then
			// refreshes the label through UpdatePlayerInfo.
			adWatchNet.AdFinished(delegate(bool result,int DiamondNum) {
				if(result) {
					Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
					UserData.DiamondNumber += DiamondNum;
					GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"awardDiamond",DiamondNum);
				}
			});
				
		});
	}
	
	public void Button_DiamondShop()
	{
		AudioManager.Instance.PlaySFX("button");
		DiamondStoreWindow.OpenDiamondStore();
	}
	
	/// <summary>
	/// 精力商店
	/// </summary>
	public void Button_Stamina()
	{
		AudioManager.Instance.PlaySFX("button");
		// The stamina store opens only if the network check passes.
		if (GameLogicManager.NetWorkStateCheck(true))
		{
			UIManager.Instance.OpenWindow<StaminaStoreWindow>();
		}
	}
	private void UpdatePlayerStamina(params object[] pars)
	{
		// pars[0] is the stamina value; UpdatePlayerInfo passes UserData.Stamina here directly.
		StaminaValue.text = pars[0].ToString();
		// When CheckGreaterMaxStaminaNumber returns true, the recover timer label is cleared by
		// passing an empty string.
		if (StaminaChangeController.Instance.CheckGreaterMaxStaminaNumber())
		{
			UpdatePlayerStaminaRecoverTimer("");
		}
	}
	private void UpdatePlayerStaminaRecoverTimer(params object[] pars)
	{
		// The label is optional; when it is unassigned the update is skipped.
		if (staminaTimer)
			staminaTimer.text = pars[0].ToString();
	}
	
	
	protected override void OnUpdate()
	{
		// The reward service is fetched lazily, so it may appear after this window exists; until
		// then, and whenever its timer is finished, the button shows the localized free text.
		if(timerRun == null)
		{
			timerRun = ADRewardService.Instance;
		}
		if (timerRun != null && !timerRun.isFinish)
		{
			// Remaining time is truncated to whole seconds before formatting, e.g. 65.7 becomes
			// 65.
			playAD_text.text = Utils.GetTimeFormat((int) timerRun.LeftCountTime, "00:00");
		}else
		{
			playAD_text.text = UILangLocalManager.GetText("free");
		}
	}
}
