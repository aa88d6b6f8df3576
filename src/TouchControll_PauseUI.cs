/*
 * Drives the pause panel shown over touch-controlled gameplay. While enabled, it mirrors diamonds,
 * stamina and the stamina timer values pushed through GlobalEvent, and it offers resume, replay
 * and exit. Resume starts a three-second countdown that Update finishes by restoring the gameplay
 * window and calling GamePlay. Replay and exit both do their work inside a CameraFade callback.
 * Exit remembers the game mode before forcing it to endlessModel, so the saved mode can decide
 * which menu to reopen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchControll_PauseUI : MonoBehaviour
{
	public UnityEngine.UI.Text tiLiValue;

	public UnityEngine.UI.Text timer;

	public UnityEngine.UI.Text showDiamondNumberText;

	public GameObject normal;

	public GameObject end;

	/// <summary>
	/// Cached gameplay window, fetched in Start; its normal and pause objects are toggled when the
	/// countdown finishes.
	/// </summary>
	private TouchControllUIWindow win;

	public UnityEngine.UI.Text pause_text;

	/// <summary>
	/// True only between Button_play and the end of the countdown; CheckTime holds the
	/// realtimeSinceStartup value when the countdown began.
	/// </summary>
	private bool NeedChechTime;

	private float CheckTime;

	private void Start()
	{
		this.win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
	}

	/// <summary>
	/// Refreshes the diamond count at once, then subscribes; OnDisable removes the same three
	/// handlers, so a hidden panel receives no updates.
	/// </summary>
	private void OnEnable()
	{
		this.UpdatePlayerInfo();
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, this.UpdatePlayerInfo, false);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, this.UpdatePlayerStamina, false);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, this.UpdatePlayerStaminaRecoverTimer, false);
	}

	private void OnDisable()
	{
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, this.UpdatePlayerInfo);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, this.UpdatePlayerStamina);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, this.UpdatePlayerStaminaRecoverTimer);
	}

	private void UpdatePlayerInfo(params object[] objs)
	{
		this.showDiamondNumberText.text = UserData.DiamondNumber.ToString();
	}

	public void RecordPlayStaetShow(bool isEndPlayBack)
	{
		this.normal.SetActive(!isEndPlayBack);
		this.end.SetActive(isEndPlayBack);
	}

	/// <summary>
	/// The stamina and timer handlers take the new value as the first event argument and skip the
	/// write when the Text reference is unassigned.
	/// </summary>
	private void UpdatePlayerStamina(params object[] pars)
	{
		if (this.tiLiValue)
		{
			this.tiLiValue.text = pars[0].ToString();
		}
	}

	private void UpdatePlayerStaminaRecoverTimer(params object[] pars)
	{
		if (this.timer)
		{
			this.timer.text = pars[0].ToString();
		}
	}

	private void Update()
	{
		if (this.NeedChechTime)
		{
			// realtimeSinceStartup is unaffected by Time.timeScale, so the countdown runs in real
			// seconds. Branches are tested from the largest threshold down: at 1.5 s elapsed the
			// label reads "2", at 2.5 s it reads "1", and after 3 s play resumes.
			if (Time.realtimeSinceStartup - this.CheckTime > 3f)
			{
				this.pause_text.text = string.Empty;
				this.NeedChechTime = false;
				AudioManager.Instance.PlaySFX("button", -1f, 1f, false);
				this.win.normal.SetActive(true);
				this.normal.SetActive(true);
				this.win.pause.gameObject.SetActive(false);
				GameLogicManager.instance.GamePlay();
			}
			else if (Time.realtimeSinceStartup - this.CheckTime > 2f)
			{
				this.pause_text.text = "1";
			}
			else if (Time.realtimeSinceStartup - this.CheckTime > 1f)
			{
				this.pause_text.text = "2";
			}
		}
	}

	/// <summary>
	/// Starts the resume countdown; the label shows "3" for the first second, and the panel's
	/// normal content stays hidden until Update restores it.
	/// </summary>
	public void Button_play()
	{
		this.CheckTime = Time.realtimeSinceStartup;
		this.NeedChechTime = true;
		this.pause_text.text = "3";
		this.normal.SetActive(false);
		AdManager.GetInstence().HideBanner();
	}

	public void Button_replay()
	{
		AudioManager.Instance.PlaySFX("button", -1f, 1f, false);
		DataLogManager.GetInstence().Event("暂停重新开始", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
		// PVP matches cannot be replayed, and a replay needs enough stamina; either failure shows
		// a hint dialog and stops before any fade starts.
		if (GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
		{
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
			{
				"PVPNoReplay"
			});
			return;
		}
		if (!MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame())
		{
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
			{
				"nosTamina"
			});
			return;
		}
		// Inside the fade callback the map is reinitialised and the game restarted. Mission modes
		// also restart the level timer, while other modes dispatch ShowMonstorTips with false. The
		// gameplay window reopens only when no guide is starting.
		CameraFade.Instance.FadeInToOut(0.6f, 0f, 0.5f, delegate
		{
			MapManager.instance.Init();
			GameLogicManager.instance.GameStart();
			if (GameLogicManager.instance.currentGameModel == GameModel.missionModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
			{
				if (GameRuntimeData.dataEyeLastDie)
				{
					SDKManager.Instance.LogEvent("失败后重新游戏按钮点击", GameRuntimeData.levelMapModelInfo.mapID.ToString());
				}
				GameLogicManager.instance.StartLevelTimer();
			}
			else
			{
				GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, new object[]
				{
					false
				});
			}
			if (!GuideService.getInstance().JudgeIsStartGuide())
			{
				UIManager.Instance.OpenWindow<TouchControllUIWindow>(null);
			}
		}, null);
		AdManager.GetInstence().HideBanner();
	}

	public void Button_exit()
	{
		AudioManager.Instance.PlaySFX("button", -1f, 1f, false);
		DataLogManager.GetInstence().Event("暂停退出", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
		GameLogicManager.instance.StopLevelTime();
		UIManager.Instance.HideAllWindow(null);
		CameraFade.Instance.FadeInToOut(0.6f, 0f, 0.5f, delegate
		{
			GameLogicManager.instance.GamePlay();
			// The mode is saved before being overwritten with endlessModel, and the saved value
			// picks the next screen. Endless modes reopen the main menu. Mission modes open the
			// level chooser for TraditionalForest maps or HallowmasWindow otherwise. Any other
			// mode opens PVPSettleAccountsWindow.
			GameModel currentGameModel = GameLogicManager.instance.currentGameModel;
			GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
			GameLogicManager.instance.backMainMenu();
			if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.playRecord_endless)
			{
				UIManager.Instance.OpenWindow<MainMenuWindow>(null);
			}
			else if (currentGameModel == GameModel.missionModel || currentGameModel == GameModel.playRecord_mission)
			{
				GameRuntimeData.isCheckHeightResult = true;
				if (GameRuntimeData.levelMapType == LevelMapType.TraditionalForest)
				{
					UIManager.Instance.OpenWindow<GameLevelChooseWindow>(null);
				}
				else
				{
					UIManager.Instance.OpenWindow<HallowmasWindow>(null);
				}
			}
			else
			{
				UIManager.Instance.OpenWindow<PVPSettleAccountsWindow>(null);
			}
		}, null);
		AdManager.GetInstence().HideBanner();
	}
}
