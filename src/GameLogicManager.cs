/*
 * Runs one play session of a side-scrolling runner scene as a singleton MonoBehaviour. GameStart
 * clears run-wide statics in GameRuntimeData, resets the player and monster, and then calls the
 * start routine for the current GameModel. From then on, Update adds up time, score and distance,
 * checks for death, replays recorded operations in the replay modes and counts down the mad-run
 * state, all only while isStart is true. Events queued through receviceTheadEvent are sent on the
 * next Update. Other parts of the program read the state changed here through the static
 * GameRuntimeData and UserData and through GlobalEvent dispatches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GALMETOR;
using Umeng;
using SDK2;
using sy.SrvCluster;

public class GameLogicManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. The level-timer callback and startEndLessModel reach this object through
    /// this field, so Awake must have run before either of them is used.
    /// </summary>
    public static GameLogicManager instance = null;
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public Monster monster;
    /// <summary>
    /// Seconds of look-ahead that aheadSync adds to currentTime when it fetches the next recorded
    /// operation.
    /// </summary>
    private float aheadSyncTime = 0.15f;

    /// <summary>
    /// Looks up the Player component lazily under the multiplayer object for UserData.characterID.
    /// Clearing the field and changing characterID therefore switches which character every later
    /// call uses.
    /// </summary>
    public Player Player
    {
        get
        {
            if (player == null)
            {
                player = MultiplayerObjectManager.GetPlayerObject(UserData.characterID, true).GetComponentInChildren<Player>();
            }
            return player;
        }
        set
        {
            this.player = value;
        }
    }

    /// <summary>
    /// Furthest x position reached in this run. It only grows in calcDistance and goes back to 0 in
    /// ResetGameDataAndTime; distance and score are both derived from it.
    /// </summary>
    private float currentPlayerPos;
    public bool isStart;
    public GameModel currentGameModel;
    /// <summary>
    /// Run clock in seconds, built from Time.deltaTime, so frames with timeScale 0 add nothing.
    /// Replay lookups use it and saveState stamps it onto records.
    /// </summary>
    public float currentTime;
    /// <summary>
    /// While true, Update forces timeScale back to 0 every frame. Only GamePlay clears it, and
    /// GamePlay2 will not resume while it is set.
    /// </summary>
    public bool IsPause;
    /// <summary>
    /// Makes IntoEndPoint act only once per run. ResetGameDataAndTime clears it.
    /// </summary>
    public bool isFinishMission;

    [HideInInspector]
    public TimerRunStript levelTimer;
    [HideInInspector]
    public bool isShowNetworkDialog = false;

    /// <summary>
    /// Registers the three global dialog and share handlers, then loads the saved character ID so
    /// that the first Player access finds that character.
    /// </summary>
    private void Awake()
    {
        Debug.Log("GameLogicManager Awake");
        instance = this;
        GlobalEvent.AddEvent(EventEnum.ShowLoadingDialog, ShowLoadingDialog);
        GlobalEvent.AddEvent(EventEnum.ShowSmallHintDialog, ShowSmallHintDialog);
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, OnShareSuccess);
        UserData.characterID = MultiplayerObjectManager.GetSavePlayerID();
        
    }

    /// <summary>
    /// gamelogincontroller done后调用，界面创建完毕
    /// </summary>
	public void UIWindowToInit()
	{
        UIManager.Instance.OpenWindow<ShowPlayModelWindow>(null);

        if (!GameRuntimeData.isInitSuperSDKSuccess)
		{
		}
	}

    /// <summary>
    /// 游戏数据初始化
    /// </summary>
    public void Initialize()
    {
        // Moves the player's parent to a fixed spawn point before resetting it. The monster is
        // created and initialized only when the field is still null; every later call just resets
        // it.
        Player.transform.parent.position = new Vector3(600, 690, 0);
        Player.gameObject.SetActive(true);
        Player.reset();
        if (monster == null)
        {
            GameObject go = GetInstanceObject.GetInstance("monster");
            monster = go.GetComponent<Monster>();
            monster.Initialize();
        }
        monster.reset();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void GameStart()
    {
        // When the ad config is loaded, its "main_wjfh_dccs" value is copied into the
        // UnlessAdCount preference.
        if (AdManager.GetInstence().mes != null)
        {
            PlayerPrefs.SetInt("UnlessAdCount", AdManager.GetInstence().mes["main_wjfh_dccs"]);
        }
        // Clears every power-up and mad-run state left over from the previous run before the new
        // run is set up.
        isStart = true;
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
        GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
        GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);
        GameRuntimeData.MadRunEnergy = 0f;
        GameRuntimeData.IsMadRun = false;
        PropMoreCoin.isMoreCoin = false;
        PropMagnet.s_isMagnet = false;
        MainMenuMusic();
        // The replay modes play the recorded character. The current player object is destroyed and
        // the cached field is nulled, so Player resolves the character ID stored by
        // PlayerbackService.
        if (currentGameModel == GameModel.playRecord_endless || currentGameModel == GameModel.playRecord_mission)
        {
            MultiplayerObjectManager.DestoryPlayer(UserData.characterID);
            player = null;
            UserData.characterID = PlayerbackService.getInstance().characterID;
            this.Player.reset();
        }
        // GamePlay resets timeScale to 1 and clears IsPause. Without it, a pause left from an
        // earlier run would keep Update holding time at 0.
        Initialize();
        GamePlay();

        Player.gameObject.SetActive(true);
        ResetGameDataAndTime();

        // Any GameModel value not listed here starts no mode routine; the shared setup above still
        // applies.
        switch (currentGameModel)
        {
            case GameModel.endlessModel:
                startEndLessModel();
                break;
            case GameModel.missionModel:
                startMissionModel();
                break;
            case GameModel.playRecord_endless:
                startPlayRecord_endless();
                break;
            case GameModel.playRecord_mission:
                startPlayRecord_mission();
                break;
            case GameModel.PVPModel:
                StartPVPModel();
                break;
        }

        cameraServer.InitCameraSkewing();
        cameraServer.instance.ToLowGameCameraSize();

        AdManager.GetInstence().LuckStartGame();

        GlobalEvent.DispatchEvent(EventEnum.GameStart, currentGameModel);
        AnimPlayObjectController.KillAll();
    }

    /// <summary>
    /// Zeroes the per-run counters and the run clock. HighScore is not cleared here because
    /// calcScore recomputes it every frame. MaxDistance resumes from zero because currentPlayerPos
    /// is reset.
    /// </summary>
    public void ResetGameDataAndTime()
    {
        isStart = true;
        isFinishMission = false;
        GameRuntimeData.GetCoinNum = 0;
        GameRuntimeData.GetDiamondNum = 0;
        GameRuntimeData.MadRunAward = 0;
        GameRuntimeData.TimeCost = 0f;
        GameRuntimeData.unlockItem = null;
        GameRuntimeData.levalShowUnlockFXData = null;
        GameRuntimeData.isTimeOut = false;
        GameRuntimeData.resurgenceTimesInGame = 0;
        GameRuntimeData.isCaculateFirst3Star = false;
        this.currentTime = 0f;
        this.currentPlayerPos = 0f;
    }

    /// <summary>
    /// Charges stamina and counts the PVP play. Unlike the endless and mission modes, no operation
    /// recording is started.
    /// </summary>
    public void StartPVPModel()
    {
        this.Player.reset();
        monster.reset();
        SDKManager.Instance.LogEvent("开始PVP模式", string.Empty);
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        MapManager.instance.gameStart();
        Debug.Log("StartPVPModel");
        GameRuntimeData.playPVPNum++;
    }

    public void startEndLessModel()
    {
        Debug.Log("startEndLessModel 1");
        // The PlayerPrefs flag IsFirstViewVideo limits the full-screen "1.mp4" movie to the first
        // endless start.
        if (PlayerPrefs.GetInt("IsFirstViewVideo", 0) == 0)
        {
            Handheld.PlayFullScreenMovie("1.mp4", Color.black, FullScreenMovieControlMode.Hidden);
            PlayerPrefs.SetInt("IsFirstViewVideo", 1);
        }
        Debug.Log("startEndLessModel 2");
        this.Player.reset();
        monster.reset();
        // Endless mode has no time limit, so any level timer left from a mission is destroyed.
        GameLogicManager.instance.StopLevelTime();
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        SDKManager.Instance.LogEvent("开始无尽模式", string.Empty);
		SDKManager.Instance.LogEvent("endless_start", string.Empty);
        // Starts capturing operations; the replay modes later read them back through
        // PlayerbackService.
        PlayerbackService.getInstance().startRecord();
        MapManager.instance.gameStart();
        Debug.Log("startEndLessModel");
        GameRuntimeData.playEndlessNum++;
    }

    public void startMissionModel()
    {
        GameRuntimeData.dataEyeLastDie = false;
        // Looks up the stored progress for this map. With fewer than 3 stars, first-three-star
        // tracking is turned on. A null record skips both that flag and BeginLevel.
        LevelData curLD = UserData.playerLevelData.GetLevelDataFromLists(UserData.playerLevelData.playerlevelMes[GameRuntimeData.levelMapType], GameRuntimeData.levelMapModelInfo.mapID);
        if (curLD != null && curLD.getStarNum < 3)
        {
            GameRuntimeData.isCaculateFirst3Star = true;
        }
        if (curLD != null)
            BAManager.BeginLevel(curLD.levelID);
        SDKManager.LevelStateEvt("level_started", GameRuntimeData.levelMapModelInfo.mapID.ToString(),
                                 0, 0);
        SDKManager.Instance.LogEvent("开始关卡模式", GameRuntimeData.levelMapModelInfo.mapID.ToString());

        PlayerbackService.getInstance().startRecord();
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        // The map is loaded with its ID before getMissionStartPos is called, so the player is
        // placed at the start point of this map.
        MapManager.instance.Init(GameRuntimeData.levelMapModelInfo.mapID);
        MapManager.instance.gameStart();

        this.Player.reset(MapManager.instance.getMissionStartPos());
        monster.reset(false);
        GameRuntimeData.playLevelNum++;
        GuideService.getInstance().Init();

        // After 0.7 s a title window shows the level number. mapID + 1 makes map 0 appear as level
        // 1.
        SetTimeout.add(0.7f, () =>
        {
            UIManager.Instance.OpenWindow<ShowTitleWindow>((win) =>
            {
                ShowTitleWindow title = (ShowTitleWindow)win;
                title.Initialize(1.4f, UILangLocalManager.GetText("showLevel", GameRuntimeData.levelMapModelInfo.mapID + 1));
            });
        }, true, true);
    }

    /// <summary>
    /// Does not reset the player itself; it relies on the reset GameStart already did for the
    /// recorded character.
    /// </summary>
    public void startPlayRecord_endless()
    {
        monster.reset();
        MapManager.instance.Init();
        MapManager.instance.gameStart();
        SDKManager.Instance.LogEvent("开始观看回放", string.Empty);
        PlayerbackService.getInstance().startPlayRecord();
    }

    public void startPlayRecord_mission()
    {
        SDKManager.Instance.LogEvent("开始观看回放", string.Empty);
        MapManager.instance.Init(GameRuntimeData.levelMapModelInfo.mapID);
        MapManager.instance.gameStart();
        this.Player.reset(MapManager.instance.getMissionStartPos());
        monster.reset(false);

        PlayerbackService.getInstance().startPlayRecord();
    }

    /// <summary>
    /// Undoes GameStart's character swap by destroying the current player and restoring the saved
    /// character ID. It also reloads the map with no ID and clears power-up flags, so the menu
    /// scene starts clean.
    /// </summary>
    public void backMainMenu()
    {
        MainMenuMusic();
        isStart = false;
        AnimPlayObjectController.KillAll();
        MultiplayerObjectManager.DestoryPlayer(UserData.characterID);
        player = null;
        UserData.characterID = MultiplayerObjectManager.GetSavePlayerID();
        this.Player.reset();
        Initialize();
        MapManager.instance.Init();
        GlobalEvent.DispatchEvent(EventEnum.backToMainMenu);
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
        GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
        GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);
        PropMoreCoin.isMoreCoin = false;
        PropMagnet.s_isMagnet = false;
        cameraServer.instance.ToLowGameCameraSize();
    }

    /// <summary>
    /// GamePlay fully resumes and clears IsPause. GamePause and GamePause3 freeze time without
    /// setting IsPause, so GamePlay2 can undo them. GamePause2 sets IsPause, which only GamePlay
    /// can lift.
    /// </summary>
    public void GamePlay()
    {
        Time.timeScale = 1f;
        IsPause = false;
        AdManager.GetInstence().HideBanner();
    }

    public void GamePlay2()
    {
        if (!IsPause)
            Time.timeScale = 1f;
    }

    public void GamePause()
    {
        Time.timeScale = 0f;
        // Tries to show an ad when pausing. The empty callback ignores whether the ad played.
        AdManager.GetInstence().TryPlayAD("main_ztgg_", (bool a) =>
        {
        }, true);
    }

    public void GamePause3()
    {
        Time.timeScale = 0f;
    }

    public void GamePause2()
    {
        Time.timeScale = 0f;
        IsPause = true;
        AdManager.GetInstence().TryPlayAD("main_ztgg_", (bool a) =>
        {
        }, true);
    }

    /// <summary>
    /// player死亡
    /// </summary>
    public void PlayerDie()
    {
        // Setting isStart to false stops Update's run logic. In mission mode the level timer is
        // paused so it cannot run out behind the death screen.
        Debug.Log("PlayerDie");
        GameRuntimeData.dataEyeLastDie = true;
        isStart = false;
        AudioManager.Instance.PlayMusic("deathWait");
        // Touch controls are hidden only in live-play modes; replays keep them.
        if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.missionModel || currentGameModel == GameModel.PVPModel)
        {
			UIManager.Instance.HideWindow("TouchControllUIWindow");
		}

        if(currentGameModel == GameModel.missionModel){
            GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.StopAndPlay,GoReplayKit.ReplayKitEvent.StopAndPlay);
            GameRuntimeData.isCheckHeightResult = true;
            PauseLevelTimer(true);
        }

        // After 1.7 s the endless replay presses the touch window's pause button, PVP opens its
        // settlement window, and every other mode opens the death and resurgence window.
        TimerCallBackUtility.SetCallOnceTimer(1.7f, () =>
        {
            if (currentGameModel == GameModel.playRecord_endless)
            {
                TouchControllUIWindow win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
                win.Button_pause(true);
            }
            else if (currentGameModel == GameModel.PVPModel)
            {
                UIManager.Instance.OpenWindow<PVPSettleAccountsWindow>(null);
            }
            else
            {
                UIManager.Instance.OpenWindow<DeathAndResurgenceWindow>(null);
            }
        });

        cameraServer.instance.ToLowGameCameraSize();
        GlobalEvent.DispatchEvent(EventEnum.waitResurgence);
    }

    public void EndlessSettleAccounts()
    {
        // Keeps the larger of the stored best score and this run's score.
        if (GameRuntimeData.HighScore > UserData.HighScore)
        {
            UserData.HighScore = GameRuntimeData.HighScore;
        }
        SDKManager.Instance.LogEvent("endless_end", string.Empty);
    }

    /// <summary>
    /// Sends the unlock request and deducts the diamonds locally at once, without waiting for a
    /// reply.
    /// </summary>
    public void UnlockLevelUseDiamond(int levelID, int costDiamontNum)
    {
        PlayerLevelDataNet messageController = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
        messageController.PlayerUnlockLevel(levelID, costDiamontNum);
        UserData.DiamondNumber -= costDiamontNum;
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public void Resurgence()
    {
        // isStart is set before MainMenuMusic runs, so a Halloween mission picks its own track. In
        // endless and endless replay, reviving goes straight into a full mad run.
        MainMenuMusic();
        isStart = true;
        if(currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.playRecord_endless){
            SetMadRun();
        }
        GlobalEvent.DispatchEvent(EventEnum.PlayerResurgence);
    }

    public void IntoEndPoint()
    {
        if (!isFinishMission)
        {
            isFinishMission = true;

            if (currentGameModel == GameModel.missionModel)
            {
                // During the guide, reaching the end calls EndGuide and builds no result data.
                if(!GuideService.isGuide){
                    GameRuntimeData.levalResultData = new LevelData();
                    GameRuntimeData.levalResultData.levelID = GameRuntimeData.levelMapModelInfo.mapID;
                    GameRuntimeData.levalResultData.isLock = false;
                    GameRuntimeData.levalResultData.isPass = true;
                    // Stars come from the fraction of time remaining, and useTime is in hundredths
                    // of a second. Example: limit 60, 42 left gives 0.7, so 3 stars and useTime
                    // (60 − 42) × 100 = 1800.
                    GameRuntimeData.levalResultData.getStarNum = GetStarNumber(levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit);
                    GameRuntimeData.levalResultData.useTime = (int)((GameRuntimeData.levelMapModelInfo.levelTimeLimit - levelTimer.LeftCountTime) * 100f);
                    Debug.Log("Pass Time: "+GameRuntimeData.levalResultData.useTime);
                    GameRuntimeData.isCheckHeightResult = true;

                    UIManager.Instance.HideWindow("TouchControllUIWindow");
                    // Passing a level gives back one stamina point.
                    MonoSingleton<StaminaChangeController>.Instance.SetStaminaNum(UserData.Stamina + 1);

                    // After 1 s a pass window opens for the forest or Halloween map types. Other
                    // map types open no window, but the unlock check still runs.
                    SetTimeout.add( 1f,()=>{
                        if(GameRuntimeData.levelMapType == LevelMapType.TraditionalForest){
                            Debug.Log("打開關卡勝利");
                            UIManager.Instance.OpenWindow<LevelPassWindow>();
                        }else if(GameRuntimeData.levelMapType == LevelMapType.HallowmasType){
                            UIManager.Instance.OpenWindow<HallowmasLevelPassWindow>();
                        }
                        Singleton<ItemUnLockController>.Instance.LevelPassCondition();
                    },true, true);
                    
                }else{
                    GuideService.getInstance().EndGuide();
                }
            }
            else if (currentGameModel == GameModel.playRecord_mission)
            {
                TouchControllUIWindow win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
                if (win)
                    win.Button_pause(true);
            }

            // The timer is stopped in every mode, including replays.
            if (levelTimer != null)
                levelTimer.StopTimer();
        }
    }

    /// <summary>
    /// Callback for the timer that StartLevelTimer creates. It ends the mission as a death with the
    /// time-out text, and marks isTimeOut so the rest of the run sees the cause.
    /// </summary>
    public void missionTimeOut()
    {
        GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.StopAndPlay, GoReplayKit.ReplayKitEvent.StopAndPlay);
        UIManager.Instance.HideWindow("TouchControllUIWindow");
        UIManager.Instance.OpenWindow<DeathAndResurgenceWindow>((win) => {
            DeathAndResurgenceWindow dr = (DeathAndResurgenceWindow)win;
            dr.SetShowContent_Text(UILangLocalManager.GetText("timeOut"));    
        });

        this.Player.setDie();
        GameRuntimeData.isCheckHeightResult = true;
        GameRuntimeData.isTimeOut = true;
        isStart = false;
        UIManager.Instance.HideWindow("TouchControllUIWindow");
    }

    /// <returns>The star number.</returns>
    /// <param name="value">Value the rate of time remaining.</param>
    public int GetStarNumber(float value)
    {
        // usedFraction is the fraction of the limit already used. Up to 0.5 used gives 3 stars, up to 0.7
        // gives 2, anything under 1 gives 1, and using the whole limit gives 0. Example: 20 s left
        // of 60 means usedFraction ≈ 0.667, so 2 stars.
        float usedFraction = 1 - value;
        if (usedFraction <= 0.5f)
            return 3;
        else if (usedFraction > 0.5f && usedFraction <= 0.7f)
            return 2;
        else if (usedFraction < 1f)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Destroys any existing timer first so only one countdown runs. The new timer calls
    /// missionTimeOut after levelTimeLimit seconds.
    /// </summary>
    public void StartLevelTimer()
    {
        if (levelTimer != null)
        {
            levelTimer.DestroyTimer();
            levelTimer = null;
        }
        levelTimer = TimerCallBackUtility.SetCallOnceTimer(GameRuntimeData.levelMapModelInfo.levelTimeLimit, () => { instance.missionTimeOut(); });
        levelTimer.name = "levelTimer";
    }

    public void StopLevelTime()
    {
        if (levelTimer != null)
        {
            levelTimer.DestroyTimer();
            levelTimer = null;
        }
    }

    /// <summary>
    /// Passing false resumes through StartTimer. Without a timer the call does nothing.
    /// </summary>
    public void PauseLevelTimer(bool pause)
    {
        if (levelTimer != null)
        {
            if(pause){
                levelTimer.PauseTimer();
            }else{
                levelTimer.StartTimer();
            }
        }
    }

    /// <summary>
    /// The pause enforcement, queued events and the network check run even when no run is active.
    /// Within a run, calcScore runs before calcDistance, so the score uses the previous frame's
    /// furthest x.
    /// </summary>
    public void Update()
    {
        if (IsPause)
        {
            Time.timeScale = 0f;
        }
        dispatchTheadEvent();

        // Shows the connection-failure hint once, the first time the failed state is seen.
        if(!isShowNetworkDialog && NetworkManager.Instance.networkState == NetworkState.FaildToConnect){
            isShowNetworkDialog = true;
            ShowSmallHintDialog("FaildToConnectServer");
        }
        
        if (!isStart)
            return;

        calcTime();
        calcScore();
        calcDistance();
        dieLogic();
        // In replays, aheadSync moves the player toward the upcoming record before playerRecord
        // applies the records due at currentTime.
        if (currentGameModel == GameModel.playRecord_endless || currentGameModel == GameModel.playRecord_mission)
        {
            aheadSync();
            playerRecord();
        }
        MadRunTimerLogic();

    }

    public void FixedUpdate()
    {
        if (!isStart)
            return;
    }

    /// <summary>
    /// Two death checks. The monster catching the player applies in endless, PVP and endless
    /// replay. A fall below y = −150 applies in any mode once the player has left its start state.
    /// Each adds a playerDie record.
    /// </summary>
    private void dieLogic()
    {
        if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.PVPModel || currentGameModel == GameModel.playRecord_endless)
        {
            if (monster.isJudgeDie())
            {
                this.Player.setDie();
                this.PlayerDie();
                PlayerbackService.getInstance().addOperationRecord(OperaType.playerDie);
            }
        }

        if (!this.Player.isStartState)
        {
            if (Player.transform.position.y < -150)
            {
                this.Player.setDie();
                this.PlayerDie();
                PlayerbackService.getInstance().addOperationRecord(OperaType.playerDie);
            }
        }
    }

    /// <summary>
    /// A diamond adds one to the diamond count and ignores scoreNumber. In the BeforeMadRun monster
    /// state, each coin also adds 2 to MadRunAward.
    /// </summary>
    public void getCoin(coinType coinType, int scoreNumber)
    {
        if (coinType == global::coinType.diamond)
        {
            GameRuntimeData.GetDiamondNum++;
        }
        else if (monster.monsterCurrentState == MonsterState.BeforeMadRun)
        {
            GameRuntimeData.MadRunAward+=2;
            GameRuntimeData.GetCoinNum += scoreNumber;
        }
        else
        {
            GameRuntimeData.GetCoinNum += scoreNumber;
        }
    }

    /// <summary>
    /// Distance is the furthest x divided by 10 and truncated. Example: x = 1234.5 gives 123.
    /// </summary>
    public void calcDistance()
    {
        if (this.Player.transform.position.x > this.currentPlayerPos)
        {
            this.currentPlayerPos = this.Player.transform.position.x;
            GameRuntimeData.MaxDistance = (int)(this.currentPlayerPos / 10);
        }
    }

    public void calcScore()
    {
        // Example: furthest x 1234.5 gives 123, plus 5 coins × 100, plus MadRunAward 4 × 100, plus
        // 1 diamond × 1000, for a score of 2023.
        GameRuntimeData.HighScore = (int)(this.currentPlayerPos / 10) + GameRuntimeData.GetCoinNum * 100 + GameRuntimeData.MadRunAward * 100 + GameRuntimeData.GetDiamondNum * 1000;
    }

    public void calcTime()
    {
        currentTime = currentTime + Time.deltaTime;

        GameRuntimeData.TimeCost = GameRuntimeData.TimeCost + Time.deltaTime;
    }
    OperationRecord or;
    public void playerRecord()
    {
        // Pulls records until the call returns null, so all records due by currentTime are applied
        // within the same frame.
        while ((or = PlayerbackService.getInstance().loadOneOperationRecord(currentTime)) != null)
        {
            // The recorded velocity is restored before the operation is replayed, so the action
            // starts from the recorded motion.
            syncState(or);
            switch (or.operaType)
            {
                case OperaType.Shoot:
                    this.Player.Shoot();
                    break;
                case OperaType.Shoot_left:
                    this.Player.Shoot_left(); 
                    break;
                case OperaType.Break:
                    this.Player.Break();
                    break;
                case OperaType.shrink:
                    this.Player.shrink();
                    break;
                case OperaType.Extend:
                    this.Player.Extend();
                    break;
                case OperaType.stay:
                    this.Player.unExtend();
                break;
                case OperaType.swingLeft:
                    this.Player.swing(lineForceDir.left);
                    break;
                case OperaType.swingRight:
                    this.Player.swing(lineForceDir.right);
                    break;
                case OperaType.swingStop:
                    this.Player.swing(lineForceDir.stop);
                    break;
                case OperaType.resurgence:
                    this.Player.setResurgence();
                    break;
                case OperaType.gameOver:
                    instance.PlayerDie();
                    break;
                case OperaType.playerDie:
                    this.Player.setDie();
                    break;
            }
        }
    }

    /// <summary>
    /// Skips records stamped more than 1 s away from the clock. Example: a record at 5.0 with the
    /// clock at 6.2 leaves velocity unchanged.
    /// </summary>
    void syncState(OperationRecord or)
    {
        if (Mathf.Abs(or.currentTime - currentTime) > 1)
            return;
        this.Player.rigidBody2D.velocity = or.speed;
    }

    OperationRecord aheadOR;
    float aheadTimeSpace;
    Vector3 oldPos;
    Vector3 oldSpeed;

    /// <summary>
    /// When the record found for currentTime + aheadSyncTime changes, it saves the gap, position
    /// and velocity. Each frame it then moves position from the saved point toward the record's
    /// position by the elapsed share of that gap. Example: record at 3.15, snapshot at 3.00, now
    /// 3.06 gives ratio 0.06 / 0.15 = 0.4.
    /// </summary>
    private void aheadSync()
    {
        if (PlayerbackService.getInstance().loadOneOperationRecordBYAhead(currentTime + aheadSyncTime) != aheadOR)
        {
            aheadOR = PlayerbackService.getInstance().loadOneOperationRecordBYAhead(currentTime + aheadSyncTime);
            if (aheadOR != null)
            {
                aheadTimeSpace = aheadOR.currentTime - currentTime;
                oldPos = this.Player.transform.localPosition;
                oldSpeed = this.Player.rigidBody2D.velocity;
            }
        }

        if (aheadOR != null)
        {
            // A gap of zero clamps timeSpace to 0, so the ratio is never used and nothing moves.
            float timeSpace = Mathf.Clamp(aheadTimeSpace - (aheadOR.currentTime - currentTime), 0, aheadTimeSpace);
            float ratio = timeSpace / aheadTimeSpace;

            if (timeSpace > 0)
            {
                Vector3 newPos = Vector3.Lerp(oldPos, aheadOR.pos, ratio);
                // Velocity is set to this step's change in position.
                Vector3 newSpeed = newPos - this.Player.transform.localPosition;
                this.Player.rigidBody2D.velocity = newSpeed;
                this.Player.transform.localPosition = newPos;
                this.Player.transform.localEulerAngles = Vector3.Lerp(this.Player.transform.localEulerAngles, aheadOR.angle, ratio);
            }
        }
    }

    /// <summary>
    /// Snapshots the player's time, velocity, position and angle; syncState and aheadSync read
    /// these fields back during replay.
    /// </summary>
    public OperationRecord saveState(OperaType type)
    {
        OperationRecord or = new OperationRecord();
        or.currentTime = currentTime;
        or.operaType = type;
        or.speed = this.Player.rigidBody2D.velocity;
        or.pos = this.Player.transform.localPosition;
        or.angle = this.Player.transform.localEulerAngles;
        return or;
    }

    void ShowLoadingDialog(params object[] pars)
    {
        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>((win) =>
        {
            ShowWaringDialogWindow dialog = (ShowWaringDialogWindow)win;

            dialog.ShowInTop();
            // pars[0] is a text key. An optional pars[1] is parsed with bool.Parse and defaults to
            // true when absent.
            dialog.Initialize(UILangLocalManager.GetText(pars[0].ToString()), pars.Length > 1 ? bool.Parse(pars[1].ToString()) : true);
        });
    }

    /// <summary>
    /// The "quitGame" key and a null first argument are ignored. Every argument after the key is
    /// passed as a format argument for the localized text. Example: ("key", 5, "x") passes {5,
    /// "x"}.
    /// </summary>
    void ShowSmallHintDialog(params object[] pars)
    {
        if (pars != null && pars[0] != null && pars[0].ToString() == "quitGame")
        {
            return;
        }
        if (pars == null || pars[0] == null)
            return;
        object[] objs = new object[0];
        if (pars.Length > 1)
        {
            objs = new object[pars.Length - 1];
            for (int i = 1; i < pars.Length; i++)
            {
                objs[i - 1] = pars[i];
            }
        }
        UIManager.Instance.OpenWindow<SmallHintWindow>((win) =>
        {
            SmallHintWindow hint = (SmallHintWindow)win;

            hint.ShowInTop();
            hint.Initialize(3, UILangLocalManager.GetText(pars[0].ToString(), objs));
        });

    }

    void OnShareSuccess(params object[] obj)
    {
        // IsShared is set before the server replies, so only the first share is reported. A reply
        // other than −1 refreshes player info and then raises UpdatePlayerInfo.
        if (!UserData.IsShared)
        {
            UserData.IsShared = true;
            ShareGameNet messageController = NetworkManager.Instance.GetMessageController<ShareGameNet>();
            messageController.ShareComplete((int diamodNum) =>
            {
                if (diamodNum != -1)
                {
                    LoginMessageNet loginNet = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
                    loginNet.GetPlayerInfo(() => { GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo); });
                }
            });
        }
    }
    class TheadEvent
    {
        public System.Enum type;
        public object[] args;
    }
    /// <summary>
    /// Events waiting to be sent on the next Update.
    /// </summary>
    List<TheadEvent> eventList = new List<TheadEvent>();
    public void receviceTheadEvent(System.Enum type, params object[] args)
    {
        TheadEvent theadEvent = new TheadEvent();
        theadEvent.type = type;
        theadEvent.args = args;
        eventList.Add(theadEvent);
    }

    /// <summary>
    /// The loop checks Count on every pass, so events queued by a handler during the flush are also
    /// sent. Clear then empties the list.
    /// </summary>
    public void dispatchTheadEvent()
    {
        for (int i = 0; i < eventList.Count; i++)
        {
            GlobalEvent.DispatchEvent(eventList[i].type, eventList[i].args);
        }
        eventList.Clear();
    }


    //音乐播放相关
    /// <summary>
    /// 播放主音乐
    /// </summary>
    public void MainMenuMusic()
    {
        // The Halloween track plays only during an active Halloween mission. Otherwise
        // Random.Range with int bounds picks mainMenu1 to mainMenu3, since the upper bound is
        // exclusive.
        if(currentGameModel == GameModel.missionModel && isStart && GameRuntimeData.levelMapType == LevelMapType.HallowmasType){
            AudioManager.Instance.PlayMusic("Light_Sound_Halloween");
        }else{
            int index = Random.Range(1, 4);
            AudioManager.Instance.PlayMusic("mainMenu" + index.ToString());
        }
    }

    /// <summary>
    /// 播放竞速模式音乐
    /// </summary>
    public void MadRunMusic()
    {
        // Picks madRun1 or madRun2.
        int index = Random.Range(1, 3);
        AudioManager.Instance.PlayMusic("madRun" + index.ToString());
    }

    /// <summary>
    /// 增加竞速模式能量
    /// </summary>
    /// <param name="energy">Build value.</param>
    public void AddMadRunEnergy(float energy)
    {
        // Energy is ignored while a mad run is active. Only exceeding the max starts one, and
        // energy returns to 0. Example: max 100, 95 + 10 = 105 starts a mad run.
        if (!GameRuntimeData.IsMadRun)
        {
            GameRuntimeData.MadRunEnergy += energy;
            if (GameRuntimeData.MadRunEnergy > GameConfig.MadRunEnergyMax)
            {
                GameRuntimeData.MadRunEnergy = 0f;
                SetMadRun();
            }
        }
    }

    /// <summary>
    /// 设定竞速模式
    /// </summary>
    void SetMadRun()
    {
        // Grants four props for madRunMaxTime, the same value MadRunLastTime starts from. It uses
        // the player field directly, so Player must already have been resolved.
        MadRunMusic();
        MapManager.instance.playerLuoShi();
        GameRuntimeData.IsMadRun = true;
        GameRuntimeData.MadRunLastTime = GameConfig.madRunMaxTime;
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, true);
        monster.changState(MonsterState.MadRun);
        player.m_propService.AcquireProp(PropType.Invincible, GameConfig.madRunMaxTime);
        player.m_propService.AcquireProp(PropType.Magnet, GameConfig.madRunMaxTime);
        player.m_propService.AcquireProp(PropType.MoreCoin, GameConfig.madRunMaxTime);
        player.m_propService.AcquireProp(PropType.Quickness, GameConfig.madRunMaxTime);

        cameraServer.instance.ToHighGameCameraSize();
    }

    /// <summary>
    /// 竞速模式计时器逻辑
    /// </summary>
    public void MadRunTimerLogic()
    {
        // Counts down in scaled time. Once below 0 it clears the mad run, sets the monster back to
        // Normal, restores the low camera and picks music again.
        if (GameRuntimeData.IsMadRun)
        {
            GameRuntimeData.MadRunLastTime -= Time.deltaTime;
            if (GameRuntimeData.MadRunLastTime < 0f)
            {
                GameRuntimeData.IsMadRun = false;
                GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
                monster.changState(MonsterState.Normal);
                cameraServer.instance.ToLowGameCameraSize();
                AudioManager.Instance.PlayMusic("mainMusic");
                MainMenuMusic();
            }
        }
    }

    /// <summary>
    /// 异常需要弹出提示
    /// </summary>
    /// <returns><c>true</c>, if state check was networked, <c>false</c> otherwise.</returns>
    /// <param name="isShowTip">If set to <c>true</c> is show tip.</param>
    public static bool NetWorkStateCheck(bool isShowTip = false)
    {
        // TestModel skips every check. A missing connection returns false, optionally with a hint.
        // A connected but logged-out state starts a login attempt and still returns false.
        if (UserData.TestModel == true)
            return true;
        if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
        {
            if (isShowTip)
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
            }
            return false;
        }

        if (!UserData.IsLoginSucess)
        {
            AdManager.GetInstence().DoLinLogin();
            return false;
        }
        return true;
    }
}
