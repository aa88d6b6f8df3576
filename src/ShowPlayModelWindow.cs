/*
 * Main lobby window: it shows the player's name, diamonds, stamina and head icon, and routes
 * button clicks to the other game windows, using camera fades for the mode changes. Showing
 * subscribes four global events and hiding removes them, so stamina, player info and level data
 * changes refresh the labels only while the lobby is visible. The endless-mode button stays locked
 * until the top unlocked forest level reaches a configured level, and a one-time unlock effect is
 * tracked in PlayerPrefs. It also runs an ad-driven chest whose reward shares can be doubled once
 * and are claimed with one server request per share, and it polls the free-ad cooldown once a
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GALMETOR;

//主界面
public class ShowPlayModelWindow : UIWindowBase
{
	public RawImage bg_mask;
	public Button button_endlessMode;
	public Image button_endlessMode_icon;
	public Image button_endlessMode_lock;
	public Text diamondText;
	public Text nameText;
	public Image headIconImage;
	public GameObject headObj;//头像显示
    public GameObject ChinaVersionAudit_text;
    /// <summary>
    /// Set by ShowUnlockEndlessMode; while true, Button_endlessGameModel shows a hint instead of
    /// opening the mode.
    /// </summary>
    private bool isButton_endlessMode_Lock = false;//是否解锁无尽关卡
	private GameObject fx_sjs11;
	/// <summary>
	/// Config row whose key field is unlockEndlessModelNeedPassLevel; its value is the level ID
	/// compared in ShowUnlockEndlessMode and passed to the locked hint.
	/// </summary>
	private GameValueConfig conf;
	public GameObject LuckButton;

	public Text StaminaValue;//体力值
	public Text staminaTimer;//剩余体力恢复的时间

	//每日宝箱界面
	public Text diamond_chest_info;//界面提示文字
	public Text diamond_chest_double;//奖励翻倍
	public GameObject diamond_chest_pan;//界面内容
	private bool isDiamondChestDoubled;//是否已翻倍
	/// <summary>
	/// Shares of the chest reward: the panel shows five stones per share, and
	/// Click_diamond_chest_exit sends one server request per share.
	/// </summary>
	private int CanGetDiamondper = 1;//可以领取多少份奖励

	//--免费领取精灵
	public Text playAD_text;
	protected override void OnAwake ()
	{
		GameLogicManager.instance.MainMenuMusic ();
		//无尽按钮解锁动画资源
        fx_sjs11 = GetInstanceObject.GetInstance(button_endlessMode.gameObject, "fx_sjs11");
		fx_sjs11.SetActive (false);
		List<GameValueConfig> config = ConfigDataManager.GetConfig<GameValueConfig> ();
		// Must be loaded before the window is shown, because ShowUnlockEndlessMode reads
		// conf.value on every show.
		conf = Utils.GetItemFromFieldValue<GameValueConfig> (config, "key", "unlockEndlessModelNeedPassLevel");
        ChinaVersionAudit_text.SetActive(LogoShow.isChinaVersionAudit);
    }

	public override void Initialize ()
	{
		// Restores full alpha because OnHideWindow drops it to zero, and takes a new mask texture
		// from the main camera.
		bg_mask.color = new Color (bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 1.0f);
		bg_mask.texture = UIMaskRenderTexture.Init (Camera.main);
	}
	private TimerRunStript timerRun;
	protected override void OnShowWindow ()
	{
		ShowUnlockEndlessMode ();
		// Each AddEvent here has a matching RemoveEvent in OnHideWindow, so these handlers are
		// registered only between show and hide.
		GlobalEvent.AddEvent (EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.AddEvent (EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.AddEvent (EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		// Level data updates rerun the lock check, so passing the required level unlocks the
		// button while the lobby is open.
		GlobalEvent.AddEvent (EventEnum.UpdatePlayerLevelData, ShowUnlockEndlessMode);
	}
	protected override void OnShowWindowEnd(){
		LoginMessageNet messageController = NetworkManager.Instance.GetMessageController<LoginMessageNet> ();
		// The labels are filled at once from cached UserData below, and the server reply then
		// fires UpdatePlayerInfo to refresh them a second time.
		messageController.GetPlayerInfo (delegate {
			GlobalEvent.DispatchEvent (EventEnum.UpdatePlayerInfo);
		});
		UpdatePlayerInfo ();//刷新玩家信息
		SetPlayerIcon ();   //更新玩家头像
		// Passed as the single params element that UpdatePlayerStamina reads as pars[0].
		UpdatePlayerStamina (UserData.Stamina);//刷新体力值
	}
	protected override void OnHideWindow ()
	{
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerLevelData, ShowUnlockEndlessMode);
		bg_mask.color = new Color (bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 0.0f);
		UIMaskRenderTexture.Remove ();
	}
	/// <summary>
	/// 体力值的操作
	/// </summary>
	public void Button_Stamina(){
		AudioManager.Instance.PlaySFX ("button");
		if (GameLogicManager.NetWorkStateCheck ()) {
			UIManager.Instance.OpenWindow<StaminaStoreWindow> ();
		}
	}

	private void UpdatePlayerStamina(params object[] pars){
		StaminaValue.text = pars [0].ToString ();
		// When this check returns true, the recovery countdown is cleared by writing an empty
		// string.
		if (MonoSingleton<StaminaChangeController>.Instance.CheckGreaterMaxStaminaNumber()) {
			UpdatePlayerStaminaRecoverTimer (string.Empty);
		}
	}
	private void UpdatePlayerStaminaRecoverTimer(params object[] pars){
		// Unity's bool conversion is false for an unassigned or destroyed label, and the update is
		// skipped in that case.
		if (staminaTimer) {
			staminaTimer.text = pars [0].ToString ();
		}
	}


	/// <summary>
	/// 更新玩家信息
	/// </summary>
	private void UpdatePlayerInfo(params object[] objs)
	{
		// Names longer than ten characters are cut: a 13-character name shows only its first 10.
		if (UserData.nickName.Length > 10) {
			nameText.text = UserData.nickName.Substring (0, 10);
		} else {
			nameText.text = UserData.nickName;
		}
		diamondText.text = UserData.DiamondNumber.ToString();
	}
	/// <summary>
	/// 更新玩家头像
	/// </summary>
	public void SetPlayerIcon()
	{
		int id=PlayerPrefs.GetInt("HeadIconUse",-1);	//通过prefab设置玩家头像，避免直接操作exl
		// A value of -1 means no icon was ever chosen, so the prefab's default sprite stays.
		if (id!=-1) {
			List<PlayerHeadIconConfig> config=ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
			PlayerHeadIconConfig conf=Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(config,"id",id.ToString());
			// Loaded asynchronously; when the asset has no data the current sprite is kept,
			// otherwise the sprite covers the whole texture with a centred pivot.
			ResourcesManager.Instance.LoadResourcesDataAsync(conf.iconPath,delegate(ResourceAssetData data){
				if(data.MemoryData!=null){
					Texture2D iconTexture=(Texture2D)data.MemoryData;
					headIconImage.sprite=Sprite.Create(iconTexture,new Rect(0.0f,0.0f,iconTexture.width,iconTexture.height),new Vector2(0.5f,0.5f));
				}
			});
		}
	}
	/// <summary>
	/// 展示无尽模式按钮解锁动画
	/// </summary>
	private void ShowUnlockEndlessMode(params object[]objs)
	{
		// The highest unlocked level on the forest map decides the lock state.
		LevelData lv=UserData.playerLevelData.GetUnlockTopLevelData(LevelMapType.TraditionalForest);
		if (lv!=null) {
			// With a config value of 10: level 10 while the flag is still 0 plays the unlock
			// animation; level 10 after that, or level 12, unlocks at once; level 7 locks and
			// greys the icon.
			if(lv.levelID==conf.value&&PlayerPrefs.GetInt("isShowUnlockEndlessFX",0)==0)
			{
				isButton_endlessMode_Lock=false;
				// The flag is written before the animation starts, so this branch can run only
				// once per PlayerPrefs store.
				PlayerPrefs.SetInt("isShowUnlockEndlessFX",1);
				StartCoroutine(UnlockEndlessModeAnim());
			}else if(lv.levelID>=conf.value)
			{
				isButton_endlessMode_Lock=false;
				button_endlessMode_icon.color=Color.white;
				button_endlessMode_lock.gameObject.SetActive(false);
				// Also set here, so a player who passed the level without seeing the effect never
				// gets it later.
				PlayerPrefs.SetInt("isShowUnlockEndlessFX",1);
			}else
			{
				isButton_endlessMode_Lock=true;
				// A grey of 86/255 on each colour channel marks the locked icon; the unlock
				// animation tweens it back to white.
				button_endlessMode_icon.color=new Color(86.0f/255.0f,86.0f/255.0f,86.0f/255.0f,1.0f);
				button_endlessMode_lock.gameObject.SetActive(true);
			}
		}else
		{
			Debug.LogError ("lv is null");
		}
	}
	IEnumerator UnlockEndlessModeAnim()
	{
		// Timeline: the effect turns on, after 0.5 s a 0.35 s tween to white starts, the lock icon
		// hides 0.3 s into that tween, and the effect turns off 1.0 s later, 1.8 s after the
		// start.
		fx_sjs11.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		button_endlessMode_icon.DOColor(Color.white,0.35f);
		yield return new WaitForSeconds(0.3f);
		button_endlessMode_lock.gameObject.SetActive (false);
		yield return new WaitForSeconds(1.0f);
		fx_sjs11.SetActive(false);
	}
	/// <summary>
	/// 玩家选择形象方法
	/// </summary>
	//点击头像
	public void Button_headIcon()
	{
        DataLogManager.GetInstence().Event("大厅头像");
        // Clicks made while a camera fade runs are ignored.
        if (CameraFade.Instance.isFading) {
			return;
		}
        SDKManager.Instance.LogEvent("角色按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("角色按钮点击", "Button_roleChange");
        AudioManager.Instance.PlaySFX ("button");
		UIManager.Instance.OpenWindow<PlayerHeadIconWindow> ();
	}
	/// <summary>
	/// 关卡、冒险模式
	/// </summary>
	public void Button_levelGameModel()
	{
        DataLogManager.GetInstence().Event("大厅关卡");
        Debug.LogError ("-------> Click GameModel");
        SDKManager.Instance.LogEvent("关卡模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("关卡模式按钮点击", "Button_levelGameModel");
		AudioManager.Instance.PlaySFX ("button");
		// Hiding the lobby and opening the level window both wait for the fade callback.
		CameraFade.Instance.FadeInToOut (0.4f, 0.45f, 0.5f, () => {
			UIManager.Instance.HideWindow (this, null);
			UIManager.Instance.OpenWindow<GameLevelChooseWindow> ();

           
		});
	}
	/// <summary>
	/// 无尽模式
	/// </summary>
	public void Button_endlessGameModel()
	{
        DataLogManager.GetInstence().Event("大厅无尽");
        if (CameraFade.Instance.isFading) {
			return;
		}
        SDKManager.Instance.LogEvent("无尽模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("无尽模式按钮点击", "Button_endlessGameModel");
        AudioManager.Instance.PlaySFX ("button");
		// The locked state comes from the last ShowUnlockEndlessMode run; the hint receives the
		// required level ID as its argument.
		if (isButton_endlessMode_Lock) {
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog,"pleasePassLevel",conf.value);
		} else {
			// MainMenuWindow opens only in the hide callback, after the lobby has been hidden.
			UIManager.Instance.HideWindow (this, () => {
				UIManager.Instance.OpenWindow<MainMenuWindow> ();
			});
		}
	}
	/// <summary>
	/// 设置界面
	/// </summary>
	public void Button_option()
	{
        DataLogManager.GetInstence().Event("大厅设置");
        DataLogManager.GetInstence().Event("main_Button_option");
        AudioManager.Instance.PlaySFX ("button");
		UIManager.Instance.OpenWindow<SettingWindow> ();
	}
	/// <summary>
	/// 角色选择界面
	/// </summary>
	public void Button_roleChange()
	{
        DataLogManager.GetInstence().Event("大厅形象");
        if (CameraFade.Instance.isFading) {
			return;
		}
		AudioManager.Instance.PlaySFX ("button");

        CameraFade.Instance.FadeInToOut (0.3f, 0.45f, 0.3f, () => {
			UIManager.Instance.HideWindow(this,null);
			UIManager.Instance.OpenWindow<RoleChangeWindow> ();
		});
	}
	/// <summary>
	/// PVP模式
	/// </summary>
	public void Button_PVP()
	{
        DataLogManager.GetInstence().Event("大厅竞技");
        Debug.Log("====  Button_PVP A "); 
		if (CameraFade.Instance.isFading) {
			return;
		}
		Debug.Log("====  Button_PVP B "+GameLogicManager.NetWorkStateCheck ());
        SDKManager.Instance.LogEvent("PVP模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("PVP模式按钮点击", "Button_PVP");

        AudioManager.Instance.PlaySFX ("button");
        // Without a network the click only plays the sound; with one, every open window is hidden
        // before the match window opens.
        if (GameLogicManager.NetWorkStateCheck ()) 
		{
            UIManager.Instance.HideAllWindow ();

            UIManager.Instance.OpenWindow<PVPMatchWindow>();
		} 
	}

	//点击精灵宝箱
	public void Click_diamond_chest_button()
	{
        DataLogManager.GetInstence().Event("大厅宝箱");
        // A dialog comes first when the chest ad type is 4, or when it is 1 and no video can play;
        // in any other case the ad plays straight away. Both paths run the same callback.
        if (AdManager.GetInstence().mes["chest_diamond_gglx"] == 4 || (!AdManager.GetInstence().can_play_video && AdManager.GetInstence().mes["chest_diamond_gglx"] == 1))
        {
            UIManager.Instance.OpenWindow<DialogWindow>(delegate (UIWindowBase win)
            {
                DialogWindow d = (DialogWindow)win;
                d.Initialize(UILangLocalManager.GetText("warning"), "点击广告，免费领取奖励哦", new string[] { "确认" },
                    new CallBack[] {
                        delegate() {
							AdManager.GetInstence().TryPlayAD("chest_diamond_", delegate (bool a) {
								{
									diamond_chest_pan.SetActive(true);
									diamond_chest_double.text = "奖励翻倍";
									isDiamondChestDoubled = false;
									// Each opening resets the doubled flag and the share count to
									// the configured multiplier: a multiplier of 2 shows 10
									// stones.
									CanGetDiamondper = AdManager.GetInstence().mes["chest_diamond_rewardX"];
									diamond_chest_info.text = "恭喜你获得精灵石*" + (CanGetDiamondper * 5);
								}
							}, true);                            
						}
                    });
            });
        }
        else
        {
			AdManager.GetInstence().TryPlayAD("chest_diamond_", delegate (bool a) {
				{
					diamond_chest_pan.SetActive(true);
					diamond_chest_double.text = "奖励翻倍";
					isDiamondChestDoubled = false;
					CanGetDiamondper = AdManager.GetInstence().mes["chest_diamond_rewardX"];
					diamond_chest_info.text = "恭喜你获得精灵石*" + (CanGetDiamondper * 5);
				}
			}, true);
        }
    }
	//点击精灵宝箱退出
	public void Click_diamond_chest_exit()
	{
		// Rewards are claimed only on exit. With 4 shares, four AdFinished requests go out, and
		// each successful reply adds its own DiamondNum locally and refreshes the labels. The
		// share count is kept until the next chest opening overwrites it.
		diamond_chest_pan.SetActive(false);

		//服务器发送广告视频播完领取钻石请求
		for (int i = 0; i< CanGetDiamondper; i++)
			{
				ADWatchNet adwatchMessageController = NetworkManager.Instance.GetMessageController<ADWatchNet>();
				adwatchMessageController.AdFinished(delegate (bool result, int DiamondNum)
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
	//点击精灵宝箱，获得双倍精灵
	public void Click_diamond_chest_double()
	{
        DataLogManager.GetInstence().Event("宝箱翻倍");
        // Doubling is allowed once; isDiamondChestDoubled turns true after it.
        if (isDiamondChestDoubled == false)
        {
            // Same dialog rule as the chest button, but it reads the inside ad type key.
            if (AdManager.GetInstence().mes["chest_diamond_inside_gglx"] == 4 || (!AdManager.GetInstence().can_play_video && AdManager.GetInstence().mes["chest_diamond_inside_gglx"] == 1))
            {
                UIManager.Instance.OpenWindow<DialogWindow>(delegate (UIWindowBase win)
                {
                    DialogWindow d = (DialogWindow)win;
                    d.Initialize(UILangLocalManager.GetText("warning"), "点击广告，免费领取奖励哦", new string[] { "确认" },
                        new CallBack[] {
                        delegate() {
								AdManager.GetInstence().TryPlayAD("chest_diamond_inside_", delegate (bool a) {
									{
										diamond_chest_pan.SetActive(true);
										diamond_chest_double.text = "已翻倍";
										isDiamondChestDoubled = true;
										// Doubling the shares doubles both the shown total and the
										// exit requests: 2 shares become 4, shown as 20 stones.
										CanGetDiamondper = CanGetDiamondper * 2;
										diamond_chest_info.text = "恭喜你获得精灵石*" + (CanGetDiamondper * 5);
									}
								}, true);                               
                        }
                        });
                });
            }
            else
            {
				AdManager.GetInstence().TryPlayAD("chest_diamond_inside_", delegate (bool a) {
					{
						diamond_chest_pan.SetActive(true);
						diamond_chest_double.text = "已翻倍";
						isDiamondChestDoubled = true;
						CanGetDiamondper = CanGetDiamondper * 2;
						diamond_chest_info.text = "恭喜你获得精灵石*" + (CanGetDiamondper * 5);
					}
				}, true);
            }
        }
    }

	/// <summary>
	/// 钻石商城
	/// </summary>
	public void Button_DiamondShop()
	{
		if (CameraFade.Instance.isFading) {
			return;
		}
		AudioManager.Instance.PlaySFX ("button");
        DiamondStoreWindow.OpenDiamondStore();
	}

	/// <summary>
	/// 关闭游戏
	/// </summary>
	public override void Button_Exit()
	{
		// The method only writes log lines: the concatenated names of the cached shown windows,
		// plus a second line when exactly one window is shown.
		string[] showWindow = UIManager.Instance.GetAllShowWindowInCache();
		string windowNames = string.Empty;
		foreach(string key in showWindow)
		{
			windowNames += key;
		}
		Debug.Log ("Button_Exit:UIManager.Instance.GetAllShowWindowInCache: "+windowNames);
		if (UIManager.Instance.GetAllShowWindowInCache ().Length == 1) 
		{
			Debug.Log (" Application.Quit");
		}
	}


	//免费获取精灵
	public void Button_playAD()
	{
        DataLogManager.GetInstence().Event("main_play_ad");
        AudioManager.Instance.PlaySFX("button");
		AdManager.GetInstence().TryPlayAD("main_mfjls_", delegate (bool a) {
			Debug.Log("播放视频回调 获取精灵石");
			// In test model the configured reward is credited locally and hinted right away; the
			// server request below is sent in both modes.
			if (UserData.TestModel)
			{
				UserData.DiamondNumber += AdManager.GetInstence().mes["main_mfjls_jlsjl"];
				GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
				GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", AdManager.GetInstence().mes["main_mfjls_jlsjl"]);
			}
			//服务器发送广告视频播完领取钻石请求
			ADWatchNet adwatchMessageController = NetworkManager.Instance.GetMessageController<ADWatchNet>();
			// Each successful reply adds the server's DiamondNum on top of any local test credit
			// and shows its own hint.
			adwatchMessageController.AdFinished(delegate (bool result, int DiamondNum)
			{
				if (result)
				{
					Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
					UserData.DiamondNumber += DiamondNum;
					GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", DiamondNum);
				}
			});
		}, true);
	}
	private int ad_cd_time;
	private float last_time_check;
	protected override void OnUpdate()
	{
		// Throttled to one refresh per second of real time, which keeps counting while
		// Time.timeScale is zero.
		if (Time.realtimeSinceStartup - last_time_check > 1f)
		{
			last_time_check = Time.realtimeSinceStartup;
			ad_cd_time = AdManager.GetInstence().GetADCd("main_mfjls_");
			if (ad_cd_time > 0)
			{
				// A positive cooldown shows as a countdown formatted by Utils.GetTimeFormat; zero
				// or less shows the localized free label.
				playAD_text.text = Utils.GetTimeFormat(ad_cd_time, "00:00");
			}
			else
			{
				playAD_text.text = UILangLocalManager.GetText("free");
			}

			// The luck button is shown only while GetLuckNum returns a non-zero value.
			if (AdManager.GetInstence().GetLuckNum() == 0)
			{
               LuckButton.SetActive(false);

			}
			else
			{
               LuckButton.SetActive(true);
			}

        }
	}
    public void OpenLuck()
    {
        // Opens the luck window without the click sound or fade check that the other buttons use.
        UIManager.Instance.OpenWindow<LuckWindow>();
    }


}
