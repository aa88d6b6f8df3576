/*
 * End-of-run results screen for the endless mode. Initialize fills the score labels, counts the
 * run's score up from zero, updates the stored high score and starts settlement. OnShowWindowEnd
 * sends the result and requests the global ranking. The ranking comes back through the
 * UpdateRankListGlobal event to UpdateRankList, which draws at most three rows. Event handlers are
 * added on show and removed on hide.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;
using ProtoBuf;
using UnityEngine.UI;
using DG.Tweening;

public class SettleAccountsWindow : UIWindowBase
{
    public Text nowScore;
    public Text lastHeightScore;
    public Image newHeightScore;
    public Image normalScore;

    //距离
    public Text distance;

    //收集金币数量
    public Text coinNum;
    public Text diamondNumber;
    public Text madRunAwardNumber;

    public Transform content;
    public GameObject item;
    public GameObject loading;
    public GameObject Button_ShareObj;
    public GameObject Button_No_ShareObj;

    public Text Text_share_Diamond;

    List<GameObject> uiItem = new List<GameObject>();
    List<CharacterDataItem> rankList;

    GameValueConfig dayFirstShareDiamondNumConf;
    protected override void OnAwake()
    {
        var gameValue = ConfigDataManager.GetConfig<GameValueConfig>();

        // Looked up once on awake; its value becomes the share reward text.
        dayFirstShareDiamondNumConf = Utils.GetItemFromFieldValue(gameValue, "key", "dayFirstShareDiamondNum");
    }

    public override void Initialize()
    {
        // Set before the high score is updated below, so it shows the previous best.
        lastHeightScore.text = UserData.HighScore.ToString();
        distance.text = ((int)GameRuntimeData.MaxDistance).ToString();
        // Counts are scaled for display: 7 coins show as 700, 2 diamonds as 2000, and the mad-run
        // award is also multiplied by 100.
        coinNum.text = (GameRuntimeData.GetCoinNum * 100).ToString();
        diamondNumber.text = (GameRuntimeData.GetDiamondNum * 1000).ToString();
        madRunAwardNumber.text = (GameRuntimeData.MadRunAward * 100).ToString();

        if (!UserData.IsShared)
        {
            Text_share_Diamond.gameObject.SetActive(true);
            
            Text_share_Diamond.text = "+" + dayFirstShareDiamondNumConf.value;
        }
        else
        {
            Text_share_Diamond.gameObject.SetActive(false);
        }

        // Rows from an earlier showing stay in uiItem until UpdateRankList clears them, so the
        // loading indicator appears only when none exist.
        if (uiItem.Count == 0)
        {
            loading.SetActive(true);
        }
        else
        {
            loading.SetActive(false);

        }
        content.parent.gameObject.SetActive(false);

        // Counts from 0 to this run's score. The first callback writes each value to nowScore and
        // reveals the ranking panel hidden just above. The second callback shows the share button
        // and hides the no-share one.
        DoTweenExteensionValueTo.Int(0, GameRuntimeData.HighScore, .5f, .5f, (int value)=> 
        {
            this.nowScore.text = value.ToString();

            content.parent.gameObject.SetActive(true);
        },
        (int value)=> 
        {
            Button_ShareObj.gameObject.SetActive(true);
            Button_No_ShareObj.gameObject.SetActive(false);
        });

        //设置最高分
        if (GameRuntimeData.HighScore > UserData.HighScore)
        {
            newHeightScore.gameObject.SetActive(true);
            normalScore.gameObject.SetActive(false);
            UserData.HighScore = GameRuntimeData.HighScore;
            if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_endless)
            {
                PlaybackController.Instance.SaveAndSendData(GameModel.endlessModel);
            }
        }
        else
        {
            newHeightScore.gameObject.SetActive(false);
            normalScore.gameObject.SetActive(true);
        }

        GameLogicManager.instance.EndlessSettleAccounts();

        ADRewardService.PlayInterstitialADInEndless();
    }
    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, OnShareSuccess);
        GlobalEvent.AddEvent(EventEnum.UpdateRankListGlobal, UpdateRankList);
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.ShareSuccess, OnShareSuccess);
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListGlobal, UpdateRankList);
    }

    void OnShareSuccess(params object[] obj)
    {
        // The label is hidden only if UserData.IsShared is still false when the event arrives.
        if (!UserData.IsShared)
        {
            Text_share_Diamond.gameObject.SetActive(false);
        }
    }

    protected override void OnShowWindowEnd()
    {
        // Settlement and the ranking request go out only when connected; otherwise a hint is shown
        // and no ranking rows are drawn.
        if (NetworkManager.Instance.networkState == NetworkState.AldearyConnected)
        {
            var net = NetworkManager.Instance.GetMessageController<GameSettlementNet>();
            net.SendGameSettlementToServer();
            var ranklistMessage = NetworkManager.Instance.GetMessageController<RankingListMessageControl>();
            ranklistMessage.GetGlobalRankingList();
        }
        else
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[] { "FailedtosendScores" });
        }
    }

    

    private void UpdateRankList(params object[] lists)
    {
        // An argument that is not a list of CharacterDataItem becomes null and leaves the current
        // rows in place.
        rankList = lists[0] as List<CharacterDataItem>;
        if (rankList == null)
        {
            return;
        }

        //更新Unity UI组件
        ClearItems();
        loading.SetActive(false);

        int count = 0;
        // At most three rows are shown: 10 entries give 3, 2 give 2, and an empty list just clears
        // the panel.
        if (rankList.Count >= 3)
        {
            count = 3;
        }
        else
        {
            count = rankList.Count;
        }

        for (int i = 0; i < count; i++)
        {
            // Each row is an activated clone of the template, parented with its local layout kept;
            // uiItem tracks the clones so ClearItems can destroy them.
            GameObject go = GameObject.Instantiate(item);
            go.SetActive(true);
            RankingListItem rankingListItem = go.GetComponent<RankingListItem>();
            rankingListItem.Initialize(rankList[i].nickName, rankList[i].score.ToString(), rankList[i].rank.ToString(), rankList[i].headIcon, rankList[i].ID);
            go.transform.SetParent(content, false);
            uiItem.Add(go);
        }
    }



    public void Button_share()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("button",-1,1,false);
        ShareSDKController.Instance.ShareGame();
    }
      
    public override void Button_Exit()
    {
        // Ignored while any window is changing. Otherwise the screen fades, and inside the fade
        // callback all windows are hidden and the main menu is restored.
        if (UIManager.Instance.IsHaveWindowChanging())
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button", -1, 1, false);

        CameraFade.Instance.FadeInToOut(.6f, 0, .5f, delegate ()
        {
            UIManager.Instance.HideAllWindow();
            GameLogicManager.instance.backMainMenu();
            UIManager.Instance.OpenWindow<MainMenuWindow>();
        }, null);
    }

    void ClearItems()
    {
        for (int i = 0; i < uiItem.Count; i++)
        {
            GameObject.Destroy(uiItem[i]);
        }
        uiItem.Clear();
    }
}
