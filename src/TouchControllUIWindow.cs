/*
 * Drives the in-game touch HUD. It chooses which panels to show for the current game mode, tracks
 * the player and monster on a map strip, shows the level countdown and remaining stars, and
 * forwards on-screen button presses to InputServer. Initialize finds the player transform and, in
 * endless-type modes, the monster; OnUpdate then polls every frame to refresh warnings, timer,
 * mad-run slider and the effect timer. OnShowWindow subscribes to global events for monster tips,
 * mad-run start and end, item collection and guide commands, and OnHideWindow removes the same
 * handlers. Replay modes hide the control buttons, and only mission mode gets the off-screen
 * end-point arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GoReplayKit;

public class TouchControllUIWindow : UIWindowBase
{
	public TouchControllUI_endlessScore Endless_Score;

	public Image monsterTipBG_Red;
	public Image monsterTipBG_Yellow;

	public MapTipsService mapTips;
	public GameObject buttons;

	const float c_sliderFXAddTimer = 0.5f;

	public Text GemstonePiece_Text;

	/// <summary>
	/// UpdateLeftLeafs indexes gos_Leafs directly up to this count, so the array needs at least
	/// this many entries.
	/// </summary>
	int c_allLeafsNum = 3;
	int n_leftLeafs = 3;
	public GameObject[] gos_Leafs;

	Monster monstor;
	Transform player;

	public GameObject ju_1;

	public GameObject ju_2;

	public GameObject alart_ju;
	public GameObject levelTimerObj;
	public GameObject MonsterTipObj;
	public Text timeText;
	public Image timeImage;

	public TouchControll_PauseUI pause;
	public GameObject normal;

	/// <summary>
	/// Cleared by OnShowWindowEnd and set again in OnUpdate once the monster has left its countdown
	/// and ready states, so the red warning cannot show before that.
	/// </summary>
	bool isShowMonsterTipBG;
	bool isMonstorMadRun;

	public Image progressImage;
	public Slider MadRunTips;
	public List<GameObject> normalSlider = new List<GameObject>();
	public List<GameObject> madRunSlider = new List<GameObject>();

	public GameObject normalSliderFX;
	public GameObject madSliderFX;

	public GameObject AlartIcon;

	/// <summary>
	/// True while no slider gain effect is running; UpdateSliderFXWhenAdd clears it, and
	/// SliderFXAddTimer sets it back once the countdown in n_sliderFXAddTimer runs out.
	/// </summary>
	bool b_noAddLangTime = true;
	float n_sliderFXAddTimer;

	GameObject aim;
	public RectTransform tips;
	GameObject tipsGameObject;
	/// <summary>
	/// Half the visible world width of the orthographic main camera; together with orthographicSize
	/// as the half-height, it decides whether the end point is on screen.
	/// </summary>
	float width;

	/// <summary>
	/// isPress and mousePos record the touch that began a right-side press.
	/// </summary>
	bool isPress = false;
	Vector3 mousePos;

	public List<Animator> m_buttonAnims = new List<Animator>();
	public Dictionary<int, string> btnls;

	public Text m_guidText;
	public override void Initialize ()
	{
		normal.SetActive (true);
		pause.gameObject.SetActive (false);

		monsterTipBG_Red.gameObject.SetActive (false);
		monsterTipBG_Yellow.gameObject.SetActive (false);

		GemstonePiece_Text.gameObject.SetActive (false);

		isMonstorMadRun = false;

		// Mission modes show the level timer and hide the map strip and endless score; no monster
		// is looked up in these modes.
		if(GameLogicManager.instance.currentGameModel == GameModel.missionModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
		{
			// While the guide runs, the guide object's transform is tracked as the player.
			if (GuideService.isGuide)
			{
				player=GuideService.getInstance().guide.transform;
			}
			else
			{
				player=MultiplayerObjectManager.GetPlayerObject(UserData.characterID).transform.Find("player").transform;
			}
			mapTips.gameObject.SetActive (false);

			levelTimerObj.SetActive (true);
			MonsterTipObj.SetActive (false);
			Endless_Score.gameObject.SetActive (false);
		}
		else if(GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
		{
			if (GuideService.isGuide)
			{
				player=GuideService.getInstance().guide.transform;
			}
			else
			{
				player=MultiplayerObjectManager.GetPlayerObject(UserData.characterID).transform.Find("player").transform;
			}
			// The monster is found by tag; if no object has the tag, monstor is not assigned here.
			GameObject monsterObj = GameObject.FindGameObjectWithTag ("monster");
			if(monsterObj)
			{
				monstor = monsterObj.GetComponent<Monster> ();
			}

			mapTips.gameObject.SetActive (true);
			mapTips.monsterScript = this.monstor;
			mapTips.player =this.player;

			levelTimerObj.SetActive (false);
			MonsterTipObj.SetActive (true);
			Endless_Score.gameObject.SetActive (true);
		}

		// Replay modes hide the control buttons, and all other modes show them.
		if(GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
		{
			buttons.SetActive(false);
		}
		else
		{
			buttons.SetActive(true);
		}
		if(GameLogicManager.instance.currentGameModel == GameModel.missionModel)
		{
			endPointTipsInit();
		}
		InitOperation();

        GlobalEvent.DispatchEvent(ReplayKitEvent.Init);
	}
  


	protected override void OnShowWindow ()
	{
		// Each AddEvent here is paired with a RemoveEvent in OnHideWindow; adding one without the
		// other would leave a handler subscribed after the window hides.
		GlobalEvent.AddEvent(EventEnum.ShowMonstorTips, ShowMonstorTips);
		GlobalEvent.AddEvent(EventEnum.MonstorMadRunStart, MonstorMadRunStart);
		GlobalEvent.AddEvent(EventEnum.MonstorMadRunEnd, MonstorMadRunEnd);

		GlobalEvent.AddEvent(EventEnum.ItemCollectInfo, ItemCollectInfo);
		GlobalEvent.AddEvent (EventEnum.GuideTouchUICommand, ReceviceEvent);
		// Called after the handlers are added, so an ItemCollectInfo event raised during this call
		// is already handled.
		if(ItemCollector.Instance)
		{
			ItemCollector.Instance.CheckAndSendNum();
		}
	}

	protected override void OnHideWindow ()
	{
		GlobalEvent.RemoveEvent(EventEnum.ShowMonstorTips, ShowMonstorTips);
		GlobalEvent.RemoveEvent(EventEnum.MonstorMadRunStart, MonstorMadRunStart);
		GlobalEvent.RemoveEvent(EventEnum.MonstorMadRunEnd, MonstorMadRunEnd);

		GlobalEvent.RemoveEvent(EventEnum.ItemCollectInfo, ItemCollectInfo);
		GlobalEvent.RemoveEvent (EventEnum.GuideTouchUICommand, ReceviceEvent);

	}

	protected override void OnUpdate ()
	{
		if(ju_1)
		{
			ju_1.transform.Rotate(new Vector3(0, 0, ju_1.transform.rotation.z - 3));
			ju_2.transform.Rotate(new Vector3(0, 0, ju_2.transform.rotation.z + 3));
		}

		if(player && monstor)
		{
			mapTips.setPlayerPos (player.position.x);
			// The monster marker is placed at its x plus machineSize, not at its transform origin.
			mapTips.setMonsterPos (monstor.transform.position.x + monstor.machineSize);

			// Red takes priority when the gate is open and the map distance is under 1000;
			// otherwise yellow shows during mad run and neither shows outside it. For example,
			// tempDis 800 after the ready phase gives red even during mad run.
			if(isShowMonsterTipBG && mapTips.tempDis < 1000)
			{
				monsterTipBG_Red.gameObject.SetActive (true);
				monsterTipBG_Yellow.gameObject.SetActive (false);
			}
			else if(!isMonstorMadRun)
			{
				monsterTipBG_Red.gameObject.SetActive (false);
				monsterTipBG_Yellow.gameObject.SetActive (false);
			}
			else 
			{
				monsterTipBG_Red.gameObject.SetActive (false);
				monsterTipBG_Yellow.gameObject.SetActive (true);
			}

			// Once set, the flag stays true until OnShowWindowEnd resets it.
			if(monstor.monsterCurrentState != MonsterState.countDown && monstor.monsterCurrentState != MonsterState.ready)
			{
				isShowMonsterTipBG = true;
			}

		}

		UpdateLevelTimer ();
		endPointTipLogic ();
		MadRunTipsLogic ();
		SliderFXAddTimer ();
	}

	void UpdateLevelTimer()
	{
		if(GameLogicManager.instance.levelTimer)
		{
			// Remaining seconds are scaled to hundredths and truncated before formatting; for
			// example, 12.345 s becomes 1234.
			int time = (int)(GameLogicManager.instance.levelTimer.LeftCountTime * 100);
			timeText.text = GALMETOR.Utils.GetTimeFormat(time);

			if(GameRuntimeData.levelMapModelInfo != null)
			{
				// Fill is the fraction of the time limit still left: 30 s left of a 60 s limit
				// gives 0.5.
				timeImage.fillAmount = GameLogicManager.instance.levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit;
			}

			UpdateLeftLeafs();
		}
	}

	void UpdateLeftLeafs()
	{
		// The star count comes from the same remaining-time fraction. Icons below that count are
		// shown and the rest hidden, and SetActive is called only when an icon's state changes.
		n_leftLeafs = GameLogicManager.instance.GetStarNumber( GameLogicManager.instance.levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit);

		for(int i = 0; i < c_allLeafsNum; i++)
		{
			if(i < n_leftLeafs)
			{
				if(!gos_Leafs[i].activeSelf)
				{
					gos_Leafs[i].SetActive(true);
				}
			}
			else
			{
				if(gos_Leafs[i].activeSelf)
				{
					gos_Leafs[i].SetActive(false);
				}
			}
		}
	}

	void ItemCollectInfo(params object[] args)
	{
		GemstonePiece_Text.gameObject.SetActive(true);
		// The two event arguments are joined with a slash; 2 and 5 give "2/5".
		GemstonePiece_Text.text = args[0] + "/" + args[1];
	}

	public void Button_pause(bool isEndPlayBack)
	{
		DataLogManager.GetInstence().Event ("暂停按钮", (PlayerPrefs.GetInt ("NowPlayLevel",0) + 1).ToString());
		AudioManager.Instance.PlaySFX ("button");
		normal.SetActive (false);
		pause.gameObject.SetActive (true);
		pause.RecordPlayStaetShow (isEndPlayBack);
		// With isEndPlayBack true, only the pause panel is shown, and the analytics events and
		// GamePause2 are skipped.
		if(!isEndPlayBack)
		{
			if(GameLogicManager.instance.currentGameModel == GameModel.missionModel)
			{
				SDKManager.Instance.LogEvent("关卡暂停", GameLogicManager.instance.currentGameModel + GameRuntimeData.levelMapModelInfo.mapID.ToString());
				SDKManager.ButtonClickEvt("关卡暂停", "Button_pause");
			}
			else
			{
				SDKManager.Instance.LogEvent("游戏暂停", "" + GameLogicManager.instance.currentGameModel);
				SDKManager.ButtonClickEvt("游戏暂停", "Button_pause");
			}
			GameLogicManager.instance.GamePause2();
		}

		// Both ad slots are requested on every pause, including pauses at the end of a playback.
		AdManager.GetInstence().TryPlayAD("main_yxzt_",delegate (bool a) {
		},true);
		AdManager.GetInstence().TryPlayAD("main_ztgg_",delegate (bool a) {
		},true);
	}
	public override void Button_Exit ()
	{
		cameraServer.instance.ToLowGameCameraSize ();
		// Exit works as a toggle: it opens the pause panel when it is hidden, and otherwise
		// resumes through the panel's play button.
		if(!pause.gameObject.activeSelf)
		{
			Button_pause(false);
		}
		else
		{
			pause.Button_play();
		}
		AdManager.GetInstence ().HideBanner ();
	}

	/// <summary>
	/// Closes the red-warning gate again, so it reopens only when OnUpdate next sees the monster
	/// past its countdown and ready states.
	/// </summary>
	protected override void OnShowWindowEnd ()
	{
		//游戏开始where动画播放结束以后，
		isShowMonsterTipBG = false;
	}

	void ShowMonstorTips(params object[] pars)
	{
		// pars[0] must be a bool; it sets both the map strip's mad-run display and the flag that
		// controls the yellow warning.
		if(!(bool)pars[0])
		{
			mapTips.showMadRun(false);
			isMonstorMadRun = false;
		}
		else
		{
			mapTips.showMadRun(true);
			isMonstorMadRun = true;
		}
	}

	void MonstorMadRunStart(params object[] pars)
	{
		// Start only sets the flag; unlike MonstorMadRunEnd, it leaves the map strip unchanged.
		isMonstorMadRun = true;
	}

	void MonstorMadRunEnd(params object[] pars)
	{
		isMonstorMadRun = false;
		mapTips.showMadRun(false);
	}

	void MadRunTipsLogic()
	{
		// Before mad run, the slider shows charged energy against MadRunEnergyMax; during it, the
		// slider shows the remaining duration against madRunMaxTime.
		if(GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
		{
			if(!GameRuntimeData.IsMadRun)
			{
				MadRunTips.value = GameRuntimeData.MadRunEnergy / GameConfig.MadRunEnergyMax;
			}
			else
			{
				MadRunTips.value = GameRuntimeData.MadRunLastTime / GameConfig.madRunMaxTime;
			}

			// The normal and mad-run slider sets are mutually exclusive and are switched from
			// IsMadRun every frame.
			for(int i = 0; i < normalSlider.Count; i++)
			{
				normalSlider[i].SetActive(!GameRuntimeData.IsMadRun);
			}

			for(int i = 0; i < madRunSlider.Count; i++)
			{
				madRunSlider[i].SetActive(GameRuntimeData.IsMadRun);
			}
		}
	}

	/// <summary>
	/// 别的情况下修改显示状态,QTE/band中变化
	/// </summary>
	public void UpdateSliderFXWhenOthers()
	{
		if(b_noAddLangTime)//不在增长时间中
		{
			normalSliderFX.SetActive(false);
		}

		// The mad effect follows IsMadRun whatever the timer says, while the normal effect is
		// turned off only after the gain timer has run out.
		madSliderFX.SetActive(GameRuntimeData.IsMadRun);
	}

	public void UpdateAlartIcon(float size)
	{
		// Below 0.9 the icon is hidden; from 0.9 up it is shown and scaled uniformly by size, so
		// 1.2 gives a scale of (1.2, 1.2, 1).
		if(size < 0.9f)
		{
			AlartIcon.SetActive(false);
		}
		else
		{
			AlartIcon.SetActive(true);
			AlartIcon.transform.localScale = new Vector3(size, size, 1);
		}
	}

	void SliderFXAddTimer()
	{
		// Counts down by frame time; the flag flips back on the first frame that finds the timer
		// at zero or below.
		if(n_sliderFXAddTimer > 0)
		{
			n_sliderFXAddTimer -= Time.deltaTime;
		}
		else
		{
			b_noAddLangTime = true;
		}
	}

	/// <summary>
	/// 增长时地状态修改
	/// </summary>
	public void UpdateSliderFXWhenAdd()
	{
		normalSliderFX.SetActive(!GameRuntimeData.IsMadRun);
		madSliderFX.SetActive(GameRuntimeData.IsMadRun);

		b_noAddLangTime = false;
		// Each gain restarts the 0.5 s window, so rapid gains keep the effect lit.
		n_sliderFXAddTimer = c_sliderFXAddTimer;
	}

	void endPointTipsInit()
	{
		if(EndPointServer.instance!=null)
		{
			aim=EndPointServer.instance.gameObject;
		}
		// tipsGameObject is assigned once and reused by later Initialize calls.
		if(tipsGameObject==null)
		{
			tipsGameObject=GetInstanceObject.GetInstance(tips.gameObject,"fx_sjs20");
			tipsGameObject.SetActive(false);
		}

		// Example: a 1920x1080 screen with orthographicSize 5 gives a width of about 8.89.
		width =(float)Screen.width/(float)Screen.height * Camera.main.orthographicSize;
	}
	void endPointTipLogic(){
		if(GameLogicManager.instance.currentGameModel==GameModel.missionModel)
		{
			// The player and end point are looked up lazily every frame in case they did not exist
			// at Initialize; the arrow keeps its current state until both are found.
			if (player==null)
			{
				if (GuideService.isGuide)
				{
					player=GuideService.getInstance().guide.transform;
				}
				else
				{
					player=MultiplayerObjectManager.GetPlayerObject(UserData.characterID).transform.Find("player").transform;
				}
			}
			if(aim==null && EndPointServer.instance!=null)
			{
				aim=EndPointServer.instance.gameObject;
			}
			if(player==null || aim==null)
			{
				return;
			}
			Vector3 vec = aim.transform.position-player.position;
			// The world offset is checked against the camera's half-extents, and the arrow is
			// hidden while the end point is inside them.
			if(vec.x>-width && vec.x<width &&vec.y<Camera.main.orthographicSize&& vec.y>-Camera.main.orthographicSize)
			{
				tips.gameObject.SetActive(false);	
			}
			else
			{
				tips.gameObject.SetActive(true);
				if(tipsGameObject)
				{
					tipsGameObject.SetActive(true);
				}
				// Outside, each axis is clamped to the half-extents, so the offset (20, 2) with
				// width 8.89 becomes (8.89, 2); the clamped offset is then used directly as the
				// arrow's anchored position.
				if(vec.x<-width)
				{
					vec.x=-width;
				}
				if(vec.x>width)
				{
					vec.x=width;
				}
				if(vec.y>Camera.main.orthographicSize)
				{
					vec.y=Camera.main.orthographicSize;
				}
				if(vec.y<-Camera.main.orthographicSize)
				{
					vec.y=-Camera.main.orthographicSize;
				}
				tips.anchoredPosition=vec;
			}

		}
		else
		{
			tips.gameObject.SetActive(false);
		}
	}

	void InitOperation() {
		// Common mode hides the first two buttons and anchors the third at bottom-left, 200 to the
		// right; other modes show the first two and mirror the third to bottom-right, 200 to the
		// left. m_buttonAnims needs at least three entries.
		if(UserData.operationModle == OperationModle.Common)
		{
			m_buttonAnims[0].gameObject.SetActive(false);
			m_buttonAnims[1].gameObject.SetActive(false);
			m_buttonAnims[2].GetComponent<RectTransform>().anchorMin = Vector2.zero;
			m_buttonAnims[2].GetComponent<RectTransform>().anchorMax = Vector2.zero;
			m_buttonAnims[2].GetComponent<RectTransform>().anchoredPosition3D = new  Vector3(200, 210, 0);
		}
		else
		{
			m_buttonAnims[0].gameObject.SetActive(true);
			m_buttonAnims[1].gameObject.SetActive(true);
			m_buttonAnims[2].GetComponent<RectTransform>().anchorMin = new Vector2(1,0); 
			m_buttonAnims[2].GetComponent<RectTransform>().anchorMax = new Vector2(1,0);
			m_buttonAnims[2].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 210, 0);
		}
	}

	public void leftButtonDown() {
		InputServer.instance.leftButtonDown();
		SetButtonStatus(0, ButtonStatus.Press, true);
	}

	public void leftButtonUp() {
		InputServer.instance.leftButtonUp();
		SetButtonStatus(0, ButtonStatus.Press, false);
	}

	public void leftButtonDown2() {
		InputServer.instance.leftButtonDown2();
		SetButtonStatus(1, ButtonStatus.Press, true);
	}
	
	public void leftButtonUp2() {
		InputServer.instance.leftButtonUp2();
		SetButtonStatus(1, ButtonStatus.Press, false);
	}


	public void rightButtonEventDown() {
		isPress = true;
		mousePos = Input.mousePosition;
		InputServer.instance.rightButtonEventDown();
		SetButtonStatus(3, ButtonStatus.Press, true);
		SetButtonStatus(0, ButtonStatus.CanClick, true);
		SetButtonStatus(1, ButtonStatus.CanClick, true);
		// In Common mode a right-side press also sends leftButtonDown, and the matching release
		// sends leftButtonUp, so both actions follow one touch.
		if(UserData.operationModle == OperationModle.Common) {
			InputServer.instance.leftButtonDown();
		}
	}

	public void rightButtonEventDown_left() {
		isPress = true;
		mousePos = Input.mousePosition;
		InputServer.instance.rightButtonEventDown_left();
		SetButtonStatus(2, ButtonStatus.Press, true);
		SetButtonStatus(0, ButtonStatus.CanClick, true);
		SetButtonStatus(1, ButtonStatus.CanClick, true);
		if (UserData.operationModle == OperationModle.Common ) {
			InputServer.instance.leftButtonDown();
		}
	}

	public void rightButtonEventUp() {
		isPress = false;
		InputServer.instance.rightButtonEventUp();
		SetButtonStatus(3, ButtonStatus.Press, false);
		SetButtonStatus(0, ButtonStatus.CanClick, false);
		SetButtonStatus(1, ButtonStatus.CanClick, false);
		if(UserData.operationModle == OperationModle.Common) {
			InputServer.instance.leftButtonUp();
		}
	}

	public void rightButtonEventUp_left() {
		isPress = false;
		// The left-side variant also releases through rightButtonEventUp.
		InputServer.instance.rightButtonEventUp();
		SetButtonStatus(2, ButtonStatus.Press, false);
		SetButtonStatus(0, ButtonStatus.CanClick, false);
		SetButtonStatus(1, ButtonStatus.CanClick, false);
		if (UserData.operationModle == OperationModle.Common) {
			InputServer.instance.leftButtonUp();
		}
	}

	void controlLogic() {
		if(isPress) {
			if(Input.mousePosition.y > mousePos.y + 40) {
				leftButtonDown();
			}else
			if(Input.mousePosition.y < mousePos.y - 40) {
				leftButtonDown2();
			}
			else{
				leftButtonUp2();
			}
		}
	}

	void SetButtonStatus(int buttonID, ButtonStatus op, bool status) {
		string s = string.Empty;
		if (op == ButtonStatus.Press) {
			s = "IsPress";
		} else if (op == ButtonStatus.Flicker) {
			s = "IsFlicker";
		} else {
			s = "IsCanClick";
		}
	}

	public void ReceviceEvent(params object[] pars)
	{
		// pars must hold, in order, a string, an int button ID, a ButtonStatus boxed as an int,
		// and a bool; any other types fail on the casts.
		string content=(string)pars[0];
		int buttonID = (int)pars[1];
		ButtonStatus op = (ButtonStatus)(int)pars[2];
		bool status = (bool)(pars[3]);

		ReceviceGuideCommand (content,buttonID,op,status);
	}

	public void ReceviceGuideCommand(string content, int buttonID, ButtonStatus op, bool status) {
		m_guidText.text = content;
		// The guide text is always updated; ButtonStatus.None changes only the text.
		if (op != ButtonStatus.None) {
			SetButtonStatus(buttonID, op, status);
		}
	}
}
