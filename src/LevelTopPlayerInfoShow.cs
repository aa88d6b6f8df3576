/*
 * Shows one leaderboard row for a level: the player's name, time, head icon and whether the row is
 * the current user, plus a playback button. When the row is a newly won top spot, it plays a timed
 * reward sequence: an effect, a sound, then one diamond per awarded unit flying to a target while
 * the shared diamond counter ticks up. The isAnimRunning flag is shared between that coroutine and
 * OnDisable. If the row is hidden mid-sequence, OnDisable jumps the counter to the final balance
 * and requests fresh player info. OnEnable and OnDisable also pair the subscription to the
 * record-received event, which fades out and closes the level chooser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GALMETOR;

public class LevelTopPlayerInfoShow : MonoBehaviour
{
    public Image headIcon;
    public Text nickName;
    public Text useTime;
    public GameObject showMySelf;
    public GameObject award;
    public Text awardDiamond_text;
    public Transform ainPos;
    public GameObject DiamonParent;

    /// <summary>
    /// The entry passed to Initialize, kept so Button_playBack can read its player id and level id.
    /// </summary>
    private LevelHighScorePlayer levelHighScorePlayer;

    private GameObject fx;

    //用于显示奖励的钻石数
    private Text diamondText;

    /// <summary>
    /// Number of diamonds to fly; it also sets the length of the coroutine loop and the offset used
    /// to count the displayed balance up.
    /// </summary>
    private int awardDiamond;

    /// <summary>
    /// True only while ShowNewTopOneEffect is past its start and before its end, so OnDisable can
    /// tell whether it cut the sequence short.
    /// </summary>
    private bool isAnimRunning;

    void Awake()
    {
        // The effect is looked up under showMySelf and starts hidden; OnDisable hides it again so
        // each showing starts clean.
        fx = GetInstanceObject.GetInstance(showMySelf, "fx_sjs08");
        fx.SetActive(false);
        award.SetActive(false);
    }

    /// <summary>
    /// diamondText is a counter owned by the caller; this row only writes into it during and after
    /// the reward sequence.
    /// </summary>
    public void Initialize(LevelHighScorePlayer levelHighScorePlayer, bool isNewTopOne, Text diamondText)
    {
        this.diamondText = diamondText;

        this.levelHighScorePlayer = levelHighScorePlayer;
        nickName.text = levelHighScorePlayer.nickName;
        useTime.text = Utils.GetTimeFormat(levelHighScorePlayer.timeCost);

        List<PlayerHeadIconConfig> playerHeadIconConfigList = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
        // An empty icon id is written back as "0" so the config lookup below always has a key.
        if (string.IsNullOrEmpty(levelHighScorePlayer.headIcon))
            levelHighScorePlayer.headIcon = "0";
        PlayerHeadIconConfig playerHeadIconConfig = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(playerHeadIconConfigList, "id", levelHighScorePlayer.headIcon);
        // The texture arrives asynchronously; a sprite covering the whole texture with a centred
        // pivot is built only if data came back, otherwise the icon keeps its previous sprite.
        ResourcesManager.Instance.LoadResourcesDataAsync(playerHeadIconConfig.iconPath, delegate(ResourceAssetData data)
        {
            if (data.MemoryData != null)
            {
                Texture2D texture = (Texture2D)data.MemoryData;
                headIcon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        });

        // The self marker and award badge show only when this entry is the logged-in user.
        showMySelf.SetActive(levelHighScorePlayer.id == UserData.ID);
        award.SetActive(levelHighScorePlayer.id == UserData.ID);
        if (isNewTopOne)
        {
            Debug.Log("显示擂主动画 ： " + GameRuntimeData.getTopAwardDiamond);

            // The pending award is read once and zeroed, so a later Initialize with isNewTopOne
            // true does not pay out the same amount again.
            awardDiamond = GameRuntimeData.getTopAwardDiamond;
            awardDiamond_text.text = "X" + awardDiamond;
            GameRuntimeData.getTopAwardDiamond = 0;

            // Both objects are hidden here so the coroutine can reveal them in its own order.
            award.SetActive(false);
            showMySelf.SetActive(false);
            StartCoroutine(ShowNewTopOneEffect());
        }
    }

    /// <summary>
    /// Timeline: 0.25 s, then the marker and fx appear; 0.9 s, then the sound; 0.7 s, then the
    /// award badge; 0.1 s, then the diamond loop.
    /// </summary>
    IEnumerator ShowNewTopOneEffect()
    {
        isAnimRunning = true;

        yield return new WaitForSeconds(0.25f);
        showMySelf.SetActive(true);
        fx.SetActive(true);

        yield return new WaitForSeconds(0.9f);

        AudioManager.Instance.PlaySFX("combo-03");

        yield return new WaitForSeconds(0.7f);

        award.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        // The gap between diamonds shrinks by 0.03 s each step down to a 0.05 s floor: 0.15, 0.12,
        // 0.09, 0.06, 0.05, 0.05, and so on.
        float waitTime = 0.15f;

        for (int i = 0; i < awardDiamond; i++)
        {
            // count is declared inside the loop, so each callback captures its own value instead
            // of the final i.
            int count = i + 1;
            GameObject effect = GetInstanceObject.GetInstance(DiamonParent, "fx_diamond");
            effect.SetActive(true);
            AnimSystem.Move(effect, effect.transform.position, ainPos.position, 0.4f, InteType.InBack, false, delegate(object[] objs)
             {
                 AudioManager.Instance.PlaySFX("getDiamond");
                 // The shown balance counts up toward UserData.DiamondNumber, assuming the award
                 // is already in it: with award 5 and a balance of 105, the diamonds show 101
                 // through 105.
                 diamondText.text = (count + UserData.DiamondNumber - awardDiamond).ToString();
                 GameObject arrivalEffect = GetInstanceObject.GetInstance((GameObject)objs[0], "fx_sjs18");
                 // The arrival effect is detached first so destroying the diamond does not take
                 // the effect with it; the effect then removes itself after 0.5 s.
                 arrivalEffect.transform.SetParent(null);
                 Destroy((GameObject)objs[0]);
                 Destroy(arrivalEffect, 0.5f);
             }, effect);

            yield return new WaitForSeconds(waitTime);
            waitTime -= 0.03f;
            if (waitTime < 0.05f)
                waitTime = 0.05f;
        }

        LoginMessageNet loginMessageNet = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        loginMessageNet.GetPlayerInfo(null);

        isAnimRunning = false;
        yield return new WaitForEndOfFrame();
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        net.GetPlayerInfo(null);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            awardDiamond = 5;
            StartCoroutine(ShowNewTopOneEffect());
        }
    }

    void OnEnable()
    {
        GlobalEvent.AddEvent(EventEnum.RecordFileReceiveSuccess, RecordFileReceiveSuccess);
    }

    /// <summary>
    /// Unity stops this object's coroutines when it is deactivated, so an interrupted sequence is
    /// finished here instead.
    /// </summary>
    void OnDisable()
    {
        fx.SetActive(false);
        award.SetActive(false);

        GlobalEvent.RemoveEvent(EventEnum.RecordFileReceiveSuccess, RecordFileReceiveSuccess);

        //当在动画播放途中突然关闭时，显示最终钻石结果;并获取最新数据
        if (isAnimRunning)
        {
            isAnimRunning = false;
            diamondText.text = UserData.DiamondNumber.ToString();
            LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
            net.GetPlayerInfo(null);
        }
    }

    void RecordFileReceiveSuccess(params object[] paras)
    {
        CameraFade.Instance.FadeInToOut(0.3f, 0, 0.3f, delegate
            {
                UIManager.Instance.HideWindow("GameLevelChooseWindow", null, true);
            });
    }

    /// <summary>
    /// Points the runtime level data at the TraditionalForest map and this entry's level, then
    /// starts playback for this entry's player.
    /// </summary>
    public void Button_playBack()
    {
        AudioManager.Instance.PlaySFX("button");

        GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, levelHighScorePlayer.levelID);

        PlaybackController.Instance.Initialize(levelHighScorePlayer.id, GameModel.missionModel, levelHighScorePlayer.levelID);

        GameRuntimeData.levelMapType = LevelMapType.TraditionalForest;
    }

    /// <summary>
    /// Both social buttons only raise the "functionLock" hint.
    /// </summary>
    public void Button_addFriend()
    {
        AudioManager.Instance.PlaySFX("button");

        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

    public void Button_like()
    {
        AudioManager.Instance.PlaySFX("button");

        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }
}
