/*
 * Runs the level-cleared screen: it saves the result, reports analytics, plays a timed reveal of
 * stars and record or time panels, and offers ad rewards, sharing and navigation. OnAwake attaches
 * the star and panel effects and reads three GameValueConfig entries. Initialize stores
 * GameRuntimeData.levalResultData, records whether it beat the saved result, and hides the info,
 * buttons, timer and record objects. OnShowWindowEnd sends the result to the server, saves it
 * locally and starts SetStarNumber, which reveals those hidden objects in sequence. The button
 * handlers read levalData and the config entries to decide where to go next.
 */
using GALMETOR;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPassWindow : UIWindowBase
{
    public Text timer_Text;
    public GameObject timer_Image;
    public List<GameObject> startsUIList = new List<GameObject>();
    public DoTweenAnimtions record_breaking_Image_Anim;
    public GameObject info;
    public GameObject buttons;
    public GameObject button_NextLevel;

    /// <summary>
    /// Result of the finished level, copied from GameRuntimeData in Initialize and read by the
    /// reveal coroutine and by the next-level and exit handlers.
    /// </summary>
    private LevelData levalData;
    /// <summary>
    /// True when ReplacePlayerLevelData replaced the stored result; SetStarNumber then shows the
    /// record animation instead of the timer image.
    /// </summary>
    private bool isRecord_breaking = false;

    /// <summary>
    /// Entries from GameValueConfig matched on their key field in OnAwake; their value fields are
    /// read later without a null check.
    /// </summary>
    private GameValueConfig unlockEndlessModelNeedPassLevelConf;
    private GameValueConfig showEvaluateDialogWindowLevelConf;
    private GameValueConfig dayFirstShareDiamondNumConf;

    public Text Text_share_Diamond;

    protected override void OnAwake()
    {
        //uifx_Star
        for (int i = 0; i < startsUIList.Count; i++)
        {
            GetInstanceObject.GetInstance(startsUIList[i], "uifx_jsxx02");
            GetInstanceObject.GetInstance(startsUIList[i], "uifx_jsxx01");
        }
        // Kept in a field because Initialize hides it and SetStarNumber shows it 0.3 seconds into
        // the reveal.
        uifx_jsjm01 = GetInstanceObject.GetInstance(windowRoot, "uifx_jsjm01");

        List<GameValueConfig> gameValueConfList = ConfigDataManager.GetConfig<GameValueConfig>();
        unlockEndlessModelNeedPassLevelConf = Utils.GetItemFromFieldValue(gameValueConfList, "key", "unlockEndlessModelNeedPassLevel");//解锁无限模式需要通过该数值关卡
        showEvaluateDialogWindowLevelConf = Utils.GetItemFromFieldValue(gameValueConfList, "key", "showEvaluateDialogWindowLevel");//弹出评价窗口的游戏等级
        dayFirstShareDiamondNumConf = Utils.GetItemFromFieldValue(gameValueConfList, "key", "dayFirstShareDiamondNum");
    }

    GameObject uifx_jsjm01;

    public override void Initialize()
    {
        // Analytics are sent as soon as the window is initialized, with the map ID as parameter;
        // the level event also carries the star count.
        SDKManager.Instance.LogEvent("通关关卡模式", GameRuntimeData.levelMapModelInfo.mapID.ToString());
        SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 0, GameRuntimeData.levalResultData.getStarNum);

        uifx_jsjm01.SetActive(false);

        levalData = GameRuntimeData.levalResultData;
        // The same useTime is divided by 100 in OnShowWindowEnd for the time distribution events.
        timer_Text.text = Utils.GetTimeFormat(levalData.useTime);

        // ReplacePlayerLevelData stores the result for this map type and reports whether it
        // replaced the saved one; writing to local storage happens later in OnShowWindowEnd.
        if (UserData.playerLevelData.ReplacePlayerLevelData(GameRuntimeData.levelMapType, levalData))//保存
        {
            //记录被刷新
            isRecord_breaking = true;
        }
        else
        {
            isRecord_breaking = false;
        }

        // The ad reward count is written only when the ad settings table is loaded; otherwise
        // Ad_num keeps its previous text.
        if (AdManager.GetInstence().mes != null)
        {
            Ad_num.text = "x" + AdManager.GetInstence().mes["main_gqjl_jlsjl"].ToString();
        }

        // These four objects start hidden and are switched on one at a time by SetStarNumber, so
        // the reveal depends on this reset.
        record_breaking_Image_Anim.gameObject.SetActive(false);
        timer_Image.SetActive(false);
        info.SetActive(false);
        buttons.SetActive(false);
        // The share reward label shows only while UserData.IsShared is false; a config value of 20
        // displays "+20".
        if (UserData.IsShared){
            Text_share_Diamond.gameObject.SetActive(false);
        }else{
            Text_share_Diamond.gameObject.SetActive(true);
            Text_share_Diamond.text = "+" + dayFirstShareDiamondNumConf.value;
        }

        // Stored in GameRuntimeData; Button_exit logs it after returning to the menu.
        GameRuntimeData.levalShowUnlockFXData = UserData.playerLevelData.UnlockNextLevelUseStarNumber(GameRuntimeData.levelMapType);

        // When first three-star results are being counted and this run earned 3 stars,
        // DiamondAward is started twice; both runs go at once, so ten diamond effects fly in pairs
        // every 0.2 seconds.
        if (GameRuntimeData.isCaculateFirst3Star)
        {
            if (levalData.getStarNum == 3)
            {
                StartCoroutine(DiamondAward());
                StartCoroutine(DiamondAward());
            }
        }

        // Two ad placements are tried on entry, the second with true as its last argument; both
        // callbacks do nothing.
        AdManager.GetInstence().TryPlayAD("main_yxjs_", (a) =>
        {
            ;
        }, false);

        LV2GUIDE.SetActive(false);
        // The guide overlay appears only after map 1 and only until Button_Unless sets the
        // First2guide preference to 1.
        if (GameRuntimeData.levelMapModelInfo.mapID == 1 && PlayerPrefs.GetInt("First2guide", 0) == 0)
        {
            LV2GUIDE.SetActive(true);
        }
        AdManager.GetInstence().TryPlayAD("main_gqtggg_", (a) =>
        {
            ;
        }, true);
    }

    public GameObject LV2GUIDE;
    public Text Ad_num;


    public void Button_ad()
    {
        // Because && binds tighter than ||, the confirm dialog opens when the ad type setting is
        // 4, or when it is 1 and a video cannot currently be played; otherwise the reward video
        // starts at once.
        if (AdManager.GetInstence().mes["main_gqjl_gglx"] == 4 || !AdManager.GetInstence().can_play_video && AdManager.GetInstence().mes["main_gqjl_gglx"] == 1)
        {
            // The dialog has one confirm button whose callback runs the same ad and reward steps
            // as the else branch.
            UIManager.Instance.OpenWindow<DialogWindow>((win) =>
            {
                ((DialogWindow)win).Initialize(
                    UILangLocalManager.GetText("warning"),
                    "点击广告，免费领取奖励哦",
                    new string[] { "确认" },
                    new CallBack[]{
                        ()=>{
                            DataLogManager.GetInstence().Event("关卡广告精灵石", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
                            AdManager.GetInstence().TryPlayAD("main_gqjl_",(flag )=>
                            {
                                Debug.Log("播放视频回调 获取精灵石");
                                // In test mode the configured amount is added locally right away,
                                // apart from the server reward below.
                                if (UserData.TestModel)
                                {
                                    UserData.DiamondNumber += AdManager.GetInstence().mes["main_gqjl_jlsjl"];
                                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", AdManager.GetInstence().mes["main_gqjl_jlsjl"]);
                                }

                                ADWatchNet adchannel = GALMETOR.NetworkManager.Instance.GetMessageController<ADWatchNet>();
                                // When the server reports result true, its DiamondNum is added to
                                // the balance and the player info and hint dialog are refreshed
                                // through GlobalEvent.
                                adchannel.AdFinished((bool result,int DiamondNum) =>
                                {
                                    if (result)
                                    {
                                        Debug.Log("服务器回调 获取精灵石 " + DiamondNum);
                                        UserData.DiamondNumber += DiamondNum;
                                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", DiamondNum);
                                    }
                                });

                            },true);
                        }
                     });

            });
        }
        else 
        {
            DataLogManager.GetInstence().Event("关卡广告精灵石", PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());
            AdManager.GetInstence().TryPlayAD("main_gqjl_", (flag) =>
            {
                Debug.Log("播放视频回调 获取精灵石");

                // In test mode the configured amount is added locally right away, apart from the
                // server reward below.
                if (UserData.TestModel)
                {
                    UserData.DiamondNumber+=AdManager.GetInstence().mes["main_gqjl_jlsjl"];
                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", AdManager.GetInstence().mes["main_gqjl_jlsjl"]);
                }
                ADWatchNet adchannel = GALMETOR.NetworkManager.Instance.GetMessageController<ADWatchNet>();
                // When the server reports result true, its DiamondNum is added to the balance and
                // the player info and hint dialog are refreshed through GlobalEvent.
                adchannel.AdFinished((bool result,int DiamondNum) =>
                {

                    if (result)
                    {
                        Debug.Log("服务器回调 获取精灵石 "+ DiamondNum);
                        UserData.DiamondNumber +=DiamondNum;
                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", DiamondNum);
                    }
                });

            },true);
        }

    }

    /// <summary>
    /// Spawns five pooled diamond effects 0.2 seconds apart, so the last starts 0.8 seconds after
    /// the first. The target position is read once; each effect starts 500 units above it and fades
    /// in, shrinks and follows a Bezier path down to it over 0.5 seconds.
    /// </summary>
    private IEnumerator DiamondAward()
    {
        Vector3 timer_Image_pos = timer_Image.transform.position;
        for (int i = 0; i < 5; i++)
        {
            AudioManager.Instance.PlaySFX("getDiamond");

            GameObject effect = ObjectPool.instance.getInstance("fx_diamond", GetInstanceObject.GetPrefab("fx_diamond"));
            // Scale starts at 3 and animates back to Vector3.one.
            effect.transform.localScale = new Vector3(3f, 3f, 3f);
            effect.transform.SetParent(windowRoot.transform);
            effect.SetActive(true);
            effect.transform.position = timer_Image_pos;
            effect.transform.position += new Vector3(0, 500, 0);
            AnimSystem.UguiAlpha(effect, 0, 1, 0.5f, InteType.Linear, true);
            AnimSystem.Scale(effect, Vector3.one, 0.5f, InteType.Linear);
            AnimSystem.BezierMove(effect, effect.transform.position, timer_Image_pos, 0.5f, InteType.InQuad, false, PathType.Bezier3, new float[] { 500, 500 }, (objs) =>
            {
                // On arrival the effect returns to the pool and a short burst is spawned under
                // timer_Image and destroyed after 0.5 seconds.
                ObjectPool.instance.destroy_usePool((GameObject)objs[0]);
                GameObject timer_Image_fx = GetInstanceObject.GetInstance(timer_Image, "fx_sjs18");
                Destroy(timer_Image_fx, 0.5f);
            }, effect);

            yield return new WaitForSeconds(0.2f);
        }
    }

    protected override void OnShowWindowEnd()
    {
        GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.StopAndPlay, GoReplayKit.ReplayKitEvent.StopAndPlay);
        SDKManager.Instance.LogEvent("通过时获得的水晶数量", GameRuntimeData.levelMapModelInfo.mapID.ToString() +"|" + levalData.getStarNum.ToString() +"|");
        // useTime divided by 100 is treated as seconds by the distribution events and BAManager;
        // 4550 gives 45.5.
        float time_s = levalData.useTime / 100f;
        float timeMax = 50;
        string times = "40s-50s";
        // Maps 1 to 3 widen the last bucket to 60 seconds. Example: 45.5 seconds logs the 40s-1min
        // bucket on map 2 but 40s-50s on map 5; 55 seconds on map 5 reaches timeMax and logs no
        // distribution event.
        if (GameRuntimeData.levelMapModelInfo.mapID == 1 || GameRuntimeData.levelMapModelInfo.mapID == 2 || GameRuntimeData.levelMapModelInfo.mapID == 3)
        {
            timeMax = 60;
            times = "40s-1min";
        }
        if (time_s < 20)
        {
            SDKManager.Instance.LogEvent("通过时间分布<20s", GameRuntimeData.levelMapModelInfo.mapID.ToString());
        }
        else if (time_s < 40)
        {
            SDKManager.Instance.LogEvent("通过时间分布20-40s", GameRuntimeData.levelMapModelInfo.mapID.ToString());
        }
        else if (time_s < timeMax)
        {
            SDKManager.Instance.LogEvent("通过时间分布" + times, GameRuntimeData.levelMapModelInfo.mapID.ToString());
        }

        BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID, true, time_s);
        GameLevelSettlementNet net = NetworkManager.Instance.GetMessageController<GameLevelSettlementNet>();
        // A positive awardDiamond from the server means this run took the top spot; the amount is
        // kept in GameRuntimeData, and the replay is saved and sent unless the current model is a
        // mission replay.
        net.SendLevelData(GameRuntimeData.levelMapType, levalData, (int awardDiamond) =>
        {
            if (awardDiamond>0)
            {
                Debug.Log("成为擂主，上传记录");
                GameRuntimeData.getTopAwardDiamond = awardDiamond;
                SDKManager.ItemChangeEvt("item_incoming", "精灵石", awardDiamond, "成为关卡擂主奖励精灵石");
                if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_mission)
                {
                    PlaybackController.Instance.SaveAndSendData(GameModel.missionModel);
                }
            }
        });
        // The local save runs after the request is issued and does not depend on the server
        // callback.
        UserData.playerLevelData.SavePlayerLevelDataToLocal();

        // Stars are revealed only once the show animation has ended.
        StartCoroutine(SetStarNumber(levalData.getStarNum));
    }

    /// <summary>
    /// Reveals the result in timed steps; with 3 stars and no record the buttons appear after 0.3 +
    /// 0.25 + 3 × 0.35 + 0.4 + 0.4 = 2.4 seconds.
    /// </summary>
    private IEnumerator SetStarNumber(int num)
    {
        for (int i = 0; i < startsUIList.Count; i++)
        {
            startsUIList[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.3f);
        uifx_jsjm01.SetActive(true);
        
        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < num; i++)
        {
            // Star i plays sound combo-0(i+1), so stars 1 to 3 use combo-01 to combo-03; num must
            // not exceed the number of star objects.
            AudioManager.Instance.PlaySFX("combo-0" + (i+1));
            startsUIList[i].SetActive(true);
            yield return new WaitForSeconds(0.35f);
        }

        yield return new WaitForSeconds(0.4f);
        info.SetActive(true);

        // A broken record shows the record animation 0.2 seconds later; otherwise the timer image
        // is shown.
        if (isRecord_breaking)
        {
            yield return new WaitForSeconds(0.2f);
            record_breaking_Image_Anim.gameObject.SetActive(true);
            record_breaking_Image_Anim.PlayAnim("anim", record_breaking_Image_Anim.transform);
        }
        else
        {
            timer_Image.SetActive(true);
        }

        yield return new WaitForSeconds(0.4f);
        buttons.SetActive(true);
        // The rating dialog opens only when this level's ID equals the configured value.
        if (levalData.levelID == showEvaluateDialogWindowLevelConf.value) UIManager.Instance.OpenWindow<EvaluateDialogWindow>();

        // A newly unlocked item gets its tip window, initialized once the window opens.
        if (GameRuntimeData.unlockItem != null)
        {
            UIManager.Instance.OpenWindow<UnlockItemTipWindow>((UIWindowBase win) => 
            {
                ((UnlockItemTipWindow)win).Initialize(GameRuntimeData.unlockItem);
            });
        }

        // Next level is offered only when the map after this one exists and the highest unlocked
        // level is past this one; finishing level 4 with top unlocked level 5 shows the button.
        if (LevelMapController.Instance.GetMapLevelData(GameRuntimeData.levelMapType, GameRuntimeData.levelMapModelInfo.mapID + 1) != null &&
            UserData.playerLevelData.GetUnlockTopLevelData(GameRuntimeData.levelMapType).levelID > levalData.levelID)
        {
            button_NextLevel.SetActive(true);
        }
        else
        {
            button_NextLevel.SetActive(false);
        }
    }

    private void ShowNextLevelButtonAboutLock()
    {
        // With the DiffDeblocking preference at its default 4, the limit is 20: levelID 18 shows
        // the button (20 > 19) and levelID 19 hides it (20 > 20 fails).
        if ((PlayerPrefs.GetInt("DiffDeblocking", 4) * 5 > levalData.levelID + 1))
        {
            button_NextLevel.SetActive(true);
        }
        else
        {
            button_NextLevel.SetActive(false);
        }
    }

    public void Button_share()
    {
        // Ignored while a camera fade is running.
        if (CameraFade.Instance.isFading)
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button");

        ShareSDKController.Instance.ShareGame();
    }

    public void Button_Unless()
    {
        // Setting First2guide stops Initialize from showing LV2GUIDE again.
        PlayerPrefs.SetInt("First2guide", 1);
        AdManager.GetInstence().HideBanner();

        UIManager.Instance.HideWindow(this, () => { }, false);
        UIManager.Instance.OpenWindow<MainMenuWindow>(null);

        UIManager.Instance.HideWindow("TouchControllUIWindow");
        // After the fade the game resumes and returns to the main menu in endless model; the
        // previous model is read first so MainMenuWindow is reopened when the player came from
        // endless play or its replay.
        CameraFade.Instance.FadeInToOut(0.6f, 0, 0.5f, () =>
        {
            GameLogicManager.instance.GamePlay();

            GameModel t_gameModel = GameLogicManager.instance.currentGameModel;
            GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
            GameLogicManager.instance.backMainMenu();

            if (t_gameModel == GameModel.endlessModel || t_gameModel == GameModel.playRecord_endless)
            {
                UIManager.Instance.OpenWindow<MainMenuWindow>();
            }
        });

        // The remaining steps run only if no fade is active at this point; they log the click,
        // play the sound and hide this window, opening MainMenuWindow in its callback.
        if (CameraFade.Instance.isFading)
        {
            return;
        }
        SDKManager.Instance.LogEvent("无尽模式按钮点击");
        SDKManager.ButtonClickEvt("无尽模式按钮点击", "Button_endlessGameModel");
        AudioManager.Instance.PlaySFX("button");

        UIManager.Instance.HideWindow(this, () => 
        {
            UIManager.Instance.OpenWindow<MainMenuWindow>();
        });
    }

    public void Button_NextLevel()
    {
        // Ignored while UIManager reports a window transition.
        if (UIManager.Instance.IsHaveWindowChanging())
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button");

        PlayerLevelDataNet pldNet = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
        // Requested before the fade starts.
        pldNet.GetPlayerLevelTopOwnerData(levalData.levelID + 1);

        // NowPlayLevel stores the next level's index while the event logs that value plus one;
        // finishing levelID 4 stores 5 and logs 6.
        PlayerPrefs.SetInt("NowPlayLevel", levalData.levelID + 1);
        DataLogManager.GetInstence().Event("关卡开始", (PlayerPrefs.GetInt("NowPlayLevel", 0) + 1).ToString());
        CameraFade.Instance.FadeInToOut(.3f, .3f, .3f, () =>
        {
            UIManager.Instance.HideWindow(this, () =>
            {
                // Map data and mission model are set only after this window is hidden, then
                // GameStart runs; touch controls and the level timer start here only when no guide
                // begins.
                GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(GameRuntimeData.levelMapType, levalData.levelID + 1);
                GameLogicManager.instance.currentGameModel = GameModel.missionModel;
                
                if (!GuideService.getInstance().JudgeIsStartGuide())
                {
                    UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                    GameLogicManager.instance.StartLevelTimer();
                }

                GameLogicManager.instance.GameStart();


            });
        });

        // The banner is hidden at once, without waiting for the fade.
        AdManager.GetInstence().HideBanner();
    }

    public void Button_exit()
    {
        AudioManager.Instance.PlaySFX("button");
        DataLogManager.GetInstence().Event("关卡胜利界面退出",PlayerPrefs.GetInt("NowPlayLevel", 0).ToString());

        // GamePlay runs before hiding; the menu switch happens inside the fade callback after the
        // window is hidden.
        GameLogicManager.instance.GamePlay();
        UIManager.Instance.HideWindow(this, () => 
        {

            CameraFade.Instance.FadeInToOut(0.3f, 0.6f, 0.5f, () =>
            {
                GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
                GameLogicManager.instance.backMainMenu();

                Debug.Log("levalData.levelID: " + levalData.levelID);
                Debug.Log("  GameData.levalShowUnlockFXData :" + GameRuntimeData.levalShowUnlockFXData);
                Debug.Log("关卡ID： " +GameRuntimeData.levelMapModelInfo.mapID + "  Config.unlockEndlessModelNeedPassLevel: " + unlockEndlessModelNeedPassLevelConf.value);

                // Hallowmas maps return to their own window and skip the checks below.
                if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
                {
                    UIManager.Instance.OpenWindow<HallowmasWindow>();
                    return;
                }

                // The play-mode window opens when the cleared map is the one before the unlock
                // threshold, as a config value of 10 matches mapID 9, and while
                // isShowUnlockEndlessFX is still 0.
                if (GameRuntimeData.levelMapModelInfo.mapID == unlockEndlessModelNeedPassLevelConf.value - 1 && PlayerPrefs.GetInt("isShowUnlockEndlessFX",0)==0)
                {
                    UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
                }
                else
                {
                    UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
                }
            });
        });

        AdManager.GetInstence().HideBanner();
    }

    /// <summary>
    /// Empty override, so this exit action does nothing; leaving goes through Button_exit,
    /// Button_NextLevel or Button_Unless.
    /// </summary>
    public override void Button_Exit()
    {

    }
}
