/*
 * Shown when the player dies: it offers a revive paid with diamonds or with an ad, a replay, or an
 * exit, and keeps the diamond and stamina readouts current. OnAwake reads four GameValueConfig
 * entries. Initialize combines them with GameRuntimeData.resurgenceTimesInGame to set the revive
 * cost and decide whether the revive button shows. The button handlers either resume play through
 * GameLogicManager.Resurgence or restart or leave through a camera fade. Stamina and player-info
 * events are handled only between OnShowWindow and OnHideWindow.
 */
using GALMETOR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 死亡界面
/// </summary> 
public class DeathAndResurgenceWindow : UIWindowBase
{
    //复活消耗钻石数量
    public Text resurgenceCostDiamondText;
    //剩余钻石数量
    public Text showDiamondNumberText;

    public GameObject bt_resurgenceObj;
    public GameObject bt_resurgenceADObj;
    public GameObject bt_replayObj;
    public Text StaminaValue;
    //时间
    public Text staminaTimer;


    public Text ShowContent_Text;


    //无尽复活配置-无尽复活次数
    private GameValueConfig endlessResurgenceTimesConf;
    //无尽复活配置-每次复活消耗上涨
    private GameValueConfig endlessResurgenceDiamondRiseConf;
    //关卡模式-复活次数
    private GameValueConfig levelResurgenceTimesConf;
    //首次复活钻石
    private GameValueConfig firstResurreceDiamondConf;
    /// <summary>
    /// Revive cost in diamonds, set in Initialize and read by Button_resurgence for the balance
    /// check, the analytics and the server message.
    /// </summary>
    private int reDiamondNum = 0;

    protected override void OnAwake()
    {
        // Each config row is looked up once by its key field when the window awakes.
        List<GameValueConfig> valuesConfig = ConfigDataManager.GetConfig<GameValueConfig>();

        endlessResurgenceTimesConf = valuesConfig.GetItemFromFieldValue("key", "endlessResurgenceTimes");
        endlessResurgenceDiamondRiseConf = valuesConfig.GetItemFromFieldValue("key", "endlessResurgenceDiamondRise");
        levelResurgenceTimesConf = valuesConfig.GetItemFromFieldValue("key", "levelResurgenceTimes");
        firstResurreceDiamondConf = valuesConfig.GetItemFromFieldValue("key", "firstResurreceDiamond");
    }

    public override void Initialize()
    {
        // The content line is cleared and hidden on each Initialize, so text from an earlier
        // SetShowContent_Text does not carry over.
        ShowContent_Text.text = string.Empty;
        ShowContent_Text.gameObject.SetActive(false);
        Debug.Log("死亡界面Initialize");
        int maxResurgenceTimes = 0;
        // The cost starts from the first-revive config. The maximum revive count stays 0 for modes
        // other than mission and endless, which hides the revive button.
        reDiamondNum = firstResurreceDiamondConf.value;
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            Debug.Log("死亡界面 GameModel.missionModel");
            ADRewardService.PlayInterstitialADInLevel();

            maxResurgenceTimes = levelResurgenceTimesConf.value;

        }
        else if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
        {
            // Endless mode has no practical revive limit.
            maxResurgenceTimes = 99999999;

            //计算钻石复活消耗
            if (GameRuntimeData.resurgenceTimesInGame > 0)
            {
                // The cost grows with revives already used: a base of 10, a rise of 150 and 2
                // revives give 10 × 1.5 × 2 = 30, truncated by the int cast. On the first death
                // the base cost is kept.
                reDiamondNum = (int)(reDiamondNum * (endlessResurgenceDiamondRiseConf.value / 100f) * GameRuntimeData.resurgenceTimesInGame);
            }


        }

        // Reaching the limit or running out of time hides only the revive button; replay stays
        // visible in both branches.
        if (GameRuntimeData.resurgenceTimesInGame >= maxResurgenceTimes || GameRuntimeData.isTimeOut)
        {
            bt_resurgenceObj.SetActive(false);
            bt_replayObj.SetActive(true);
        }
        else
        {
            bt_resurgenceObj.SetActive(true);
            bt_replayObj.SetActive(true);
        }

        this.resurgenceCostDiamondText.text = "X" + reDiamondNum;

        this.UpdatePlayerInfo();

        // The result callback is empty, so nothing here waits on this ad.
        AdManager.GetInstence().TryPlayAD("main_yxjs_", (a) =>
        {
        }, false);
    }



    /// <summary>
    /// Must be called after Initialize, which clears and hides this text.
    /// </summary>
    public void SetShowContent_Text(string content)
    {
        ShowContent_Text.gameObject.SetActive(true);
        ShowContent_Text.text = content;
        Debug.Log("SetShowContent_Text");
    }


    protected override void OnShowWindow()
    {
        // These three subscriptions must mirror the removals in OnHideWindow, or a hidden window
        // keeps receiving updates.
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        AdManager.GetInstence().TryPlayAD("main_yxsbgg_", (a) =>
        {
        }, true);
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        AdManager.GetInstence().HideBanner();
    }
    /// <summary>
    /// Shows the current diamond balance and pushes the stamina value through the same path the
    /// stamina event uses.
    /// </summary>
    private void UpdatePlayerInfo(params object[] objs)
    {
        showDiamondNumberText.text = UserData.DiamondNumber.ToString();
        UpdatePlayerStamina(UserData.Stamina);
    }

    public void Button_resurgenceAD()
    {
        // Ignored while a game is running or a camera fade is under way.
        if (GameLogicManager.instance.isStart == true || CameraFade.Instance.isFading == true)
            return;
        AudioManager.Instance.PlaySFX("button");

        DataLogManager.GetInstence().Event("广告复活", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
        Debug.Log("Button_resurgenceAD");
        string stage_name = string.Empty;
        // A NowPlayLevel of 999 selects the endless ad placement prefix and any other value
        // selects the level one. The same test picks the analytics event after the revive.
        if (PlayerPrefs.GetInt("NowPlayLevel", 1) == 999)
        {
            stage_name = "main_wjfh_";
        }
        else
        {
            stage_name = "main_gqfh_";
        }
        // Remaining ad revives come from PlayerPrefs. When nothing is stored yet, the count falls
        // back to the placement's "dccs" setting in AdManager.mes.
        int UnlessAdCount = PlayerPrefs.GetInt("UnlessAdCount", AdManager.GetInstence().mes[stage_name + "dccs"]);
        if (UnlessAdCount > 0)
        {
            // Placement type 4, or type 1 while a video cannot play, first shows a confirm dialog
            // and plays the ad only after the player confirms.
            if (AdManager.GetInstence().mes[stage_name + "gglx"] == 4 || (AdManager.GetInstence().can_play_video == false && AdManager.GetInstence().mes[stage_name + "gglx"] == 1))
            {
                Debug.Log("中插");
                UIManager.Instance.OpenWindow<DialogWindow>((win) =>
                {
                    DialogWindow dialog = (DialogWindow)win;
                    dialog.Initialize(UILangLocalManager.GetText("warning"),
                        "点击广告，免费领取奖励哦",
                        new string[] { "确认" },
                         new CallBack[]
                         {
                             ()=>
                             {
                                    AdManager.GetInstence().TryPlayAD(stage_name, (a) =>
                                    {
                                        // In this path the count is lowered inside the ad
                                        // callback. In the direct path below it is lowered before
                                        // the ad is requested.
                                        PlayerPrefs.SetInt("UnlessAdCount", UnlessAdCount - 1);
                                        GameLogicManager.instance.Resurgence();
                                        UIManager.Instance.HideAllWindow();
                                        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                                        if (PlayerPrefs.GetInt("NowPlayLevel", 1) == 999)
                                        {
                                            SDKManager.Instance.LogEvent("无尽模式广告复活", string.Empty);
                                        }
                                        else
                                        {
                                            SDKManager.Instance.LogEvent("关卡模式广告复活", string.Empty);
                                        }
                                        // The level timer is unpaused 2.5 seconds after the
                                        // revive.
                                        SetTimeout.add(2.5f, () =>
                                        {
                                            GameLogicManager.instance.PauseLevelTimer(false);
                                        });
                                        ResurgenceNet message = GALMETOR.NetworkManager.Instance.GetMessageController<ResurgenceNet>();
                                        // Ad revives report a cost of 0; when the server answers,
                                        // player info is fetched again.
                                        message.SendResurgenceMessage(0, () =>
                                        {
                                            LoginMessageNet loginMessageNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();
                                            loginMessageNet.GetPlayerInfo();
                                            Debug.Log("Button_resurgenceAD Callback");
                                        });

                                    },true);

                             }
                         }
                        );

                });
            }
            else
            {
                PlayerPrefs.SetInt("UnlessAdCount", UnlessAdCount - 1);
                // Same revive sequence as the dialog path, without the confirmation step.
                AdManager.GetInstence().TryPlayAD(stage_name, (a) =>
                {
                    GameLogicManager.instance.Resurgence();
                    UIManager.Instance.HideAllWindow();
                    UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                    if (PlayerPrefs.GetInt("NowPlayLevel", 1) == 999)
                    {
                        SDKManager.Instance.LogEvent("无尽模式广告复活", string.Empty);
                    }
                    else
                    {
                        SDKManager.Instance.LogEvent("关卡模式广告复活", string.Empty);
                    }
                    SetTimeout.add(2.5f, () =>
                    {
                        GameLogicManager.instance.PauseLevelTimer(false);
                    });

                    ResurgenceNet message = GALMETOR.NetworkManager.Instance.GetMessageController<ResurgenceNet>();
                    message.SendResurgenceMessage(0, () =>
                    {
                        LoginMessageNet loginMessageNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();
                        loginMessageNet.GetPlayerInfo();
                        Debug.Log("Button_resurgenceAD Callback");
                    });

                },true);



            }
        }
        else
        {
            // With no ad revives left, only an informational dialog appears. Its empty callback
            // array makes the button just close it.
            UIManager.Instance.OpenWindow<DialogWindow>((win) =>
            {
                DialogWindow dialog = (DialogWindow)win;
                dialog.Initialize(UILangLocalManager.GetText("warning"),
                   "单场复活已上限",
                    new string[] { UILangLocalManager.GetText("close") },
                    new CallBack[0]
                    );

            });
        }
       


    }

    /// <summary>
    /// Diamond revive checks the game/fade guard, then the network state, then the balance, in that
    /// order. It returns on the first failure, before any count or analytics change.
    /// </summary>
    public void Button_resurgence()
    {
        if (GameLogicManager.instance.isStart == true || CameraFade.Instance.isFading == true)
            return;
        AudioManager.Instance.PlaySFX("button");

        DataLogManager.GetInstence().Event("精灵石复活", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
        Debug.Log("Button_resurgence");

         if (!GameLogicManager.NetWorkStateCheck(true))
        {
            Debug.Log("NetWorkStateCheck");
            return;
        }

        if (UserData.DiamondNumber < reDiamondNum)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
            Debug.Log("noDiamond");
            return;
        }

        // Spend is logged under endless (999), PVP (888) or level, and also added to a running
        // total.
        if (PlayerPrefs.GetInt("NowPlayLevel", 1) == 999)
        {
            DataLogManager.GetInstence().Event("无尽复活消耗统计", reDiamondNum.ToString());
        }
        else if (PlayerPrefs.GetInt("NowPlayLevel", 1) == 888)
        {
            DataLogManager.GetInstence().Event("PVP复活消耗统计", reDiamondNum.ToString());
        }
        else
        {
            DataLogManager.GetInstence().Event("关卡复活消耗统计", reDiamondNum.ToString());
        }
        DataLogManager.GetInstence().Event("精灵石总消耗统计", reDiamondNum.ToString());

        Debug.Log("else resurgence ");
        // Incrementing before Resurgence means the next death sees the new count. In Initialize
        // that raises the endless cost and moves the mission count toward its limit.
        GameRuntimeData.resurgenceTimesInGame++;

        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
        {
            PlayerbackService.getInstance().addOperationRecord(OperaType.resurgence);
            SDKManager.ItemChangeEvt("item_outgoing","精灵石", reDiamondNum, "无尽模式复活");
        }
        else if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            SDKManager.ItemChangeEvt("item_outgoing", "精灵石", reDiamondNum, "关卡模式复活");
        }
        //开始游戏
        GameLogicManager.instance.Resurgence();
        UIManager.Instance.HideAllWindow();
        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
            SDKManager.Instance.LogEvent("无尽模式钻石复活", string.Empty);

        SetTimeout.add(2.5f, () =>
        {
            GameLogicManager.instance.PauseLevelTimer(false);
        });

        ResurgenceNet message = GALMETOR.NetworkManager.Instance.GetMessageController<ResurgenceNet>();
        // The server is told the diamond cost, and player info is fetched again on reply. The
        // local balance is lowered only in test mode, below.
        message.SendResurgenceMessage(reDiamondNum, () =>
        {
            LoginMessageNet loginMessageNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();
            loginMessageNet.GetPlayerInfo();
            Debug.Log("Button_resurgence Callback");
        });

        // In test mode the cost is deducted locally and UpdatePlayerInfo is dispatched to refresh
        // the readouts.
        if (UserData.TestModel)
        {
            UserData.DiamondNumber -= reDiamondNum;
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }

    }

    public void Button_replay()
    {
        // The replay event is logged before the guard, so it is recorded even when the click is
        // then ignored.
        DataLogManager.GetInstence().Event("失败重新开始",PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
        if (GameLogicManager.instance.isStart == true || CameraFade.Instance.isFading == true)
            return;
        AudioManager.Instance.PlaySFX("button");
        if (!StaminaChangeController.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            // The mission level is reported as ended with state 3 and an elapsed time of time
            // limit minus time left: a 120 limit with 45 left sends 75.
            SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 3);
            BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID, false, GameRuntimeData.levelMapModelInfo.levelTimeLimit - GameLogicManager.instance.levelTimer.LeftCountTime);

        }
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
        {
            // Diamonds picked up in the endless run are credited and sent to the server before the
            // new run starts.
            UserData.DiamondNumber += GameRuntimeData.GetDiamondNum;
            GALMETOR.NetworkManager.Instance.GetMessageController<GameSettlementNet>().SendRunDiamondsToServer();
        }
        // Behind the fade the map is rebuilt and a new game starts. The level timer runs only in
        // mission mode, and the touch controls open only when no guide starts.
        CameraFade.Instance.FadeInToOut(0.3f, 0.1f, 0.3f, () =>
        {
            UIManager.Instance.HideAllWindow();
            MapManager.instance.Init();
            GameLogicManager.instance.GameStart();
            if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
            {
                GameLogicManager.instance.StartLevelTimer();
            }
            if (!GuideService.getInstance().JudgeIsStartGuide())
            {
                UIManager.Instance.OpenWindow<TouchControllUIWindow>();
            }
        });
    }

    /// <summary>
    /// Exit leads to the settlement window after an endless run. Otherwise it returns to the menu
    /// and opens the level list that matches the map type.
    /// </summary>
    public override void Button_Exit()
    {
        if (GameLogicManager.instance.isStart == true || CameraFade.Instance.isFading == true)
            return;
        AudioManager.Instance.PlaySFX("button");
        DataLogManager.GetInstence().Event("失败返回", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
        CameraFade.Instance.FadeInToOut(0.3f, 0.1f, 0.3f, () =>
       {
           UIManager.Instance.HideAllWindow();
           if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
           {
               PlayerbackService.getInstance().addOperationRecord(OperaType.gameOver);
               UserData.DiamondNumber += GameRuntimeData.GetDiamondNum;
               UIManager.Instance.OpenWindow<SettleAccountsWindow>();
           }
           else
           {
               // currentGameModel is reset to endless before backMainMenu runs.
               GameLogicManager.instance.GamePlay();
               GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
               GameLogicManager.instance.backMainMenu();
               if (GameRuntimeData.levelMapType == LevelMapType.TraditionalForest)
               {
                   UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
               }
               else if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
               {
                   UIManager.Instance.OpenWindow<HallowmasWindow>();
               }
           }
       });

        // This is tested outside the fade callback, whose non-endless branch sets currentGameModel
        // to endless. It reports the level as ended with state 1.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 1);
            BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID, false, GameRuntimeData.levelMapModelInfo.levelTimeLimit - GameLogicManager.instance.levelTimer.LeftCountTime);

        }

    }

    public void Button_DiamondShop()
    {
        DiamondStoreWindow.OpenDiamondStore();
    }

    public void Button_Stamina()
    {
        // The stamina store opens only if the network check passes.
        if (GameLogicManager.NetWorkStateCheck(true))
        {
            UIManager.Instance.OpenWindow<StaminaStoreWindow>();
        }
    }

    /// <summary>
    /// pars[0] is the stamina value to show. When CheckGreaterMaxStaminaNumber returns true, the
    /// recovery timer text is cleared.
    /// </summary>
    private void UpdatePlayerStamina(params object[] pars)
    {
        this.StaminaValue.text = pars[0].ToString();

        if (StaminaChangeController.Instance.CheckGreaterMaxStaminaNumber())
        {
            UpdatePlayerStaminaRecoverTimer(string.Empty);
        }
    }

    private void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        // Shows pars[0] as the timer text; an empty string blanks it.
        this.staminaTimer.text = pars[0].ToString();
    }
}
