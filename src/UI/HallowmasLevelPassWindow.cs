using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a passed Hallowmas level: stars, time and record badge; the result is kept in the Hallowmas
/// level data (the next level opens) and sent to the server; back goes to HallowmasWindow, which lights the candle.
/// </summary>
public class HallowmasLevelPassWindow : UIWindowBase
{
    public Text level_Text;
    public Text timer_Text;
    public List<GameObject> starList = new List<GameObject>();
    public GameObject record_breaking;

    public override void Initialize()
    {
        LevelData result = GameRuntimeData.levalResultData;
        PlayerLevelData data = UserData.playerLevelData;
        bool record = data.ReplacePlayerLevelData(LevelMapType.HallowmasType, result);
        LevelData next = data.UnlockNextLevelUseStarNumber(LevelMapType.HallowmasType);
        data.SavePlayerLevelDataToLocal();
        HallowmasWindow.passedLevel = result.levelID;
        HallowmasWindow.unlockedLevel = next == null ? -1 : next.levelID;
        level_Text.text = UILangLocalManager.GetText("showLevel", result.levelID + 1);
        timer_Text.text = GALMETOR.Utils.GetTimeFormat(result.useTime);
        for (int i = 0; i < starList.Count; i++) starList[i].SetActive(i < result.getStarNum);
        record_breaking.SetActive(record);
        BAManager.EndLevel(result.levelID, true, result.useTime / 100f);
        GALMETOR.NetworkManager.Instance.GetMessageController<GameLevelSettlementNet>().SendLevelData(LevelMapType.HallowmasType, result, award =>
        {
            if (award > 0) GameRuntimeData.getTopAwardDiamond = award;
        });
    }

    /// <summary>A part that names this level (ItemUnLockController, right after the opening) is shown.</summary>
    protected override void OnShowWindowEnd()
    {
        if (GameRuntimeData.unlockItem != null)
            UIManager.Instance.OpenWindow<UnlockItemTipWindow>(win => ((UnlockItemTipWindow)win).Initialize(GameRuntimeData.unlockItem));
    }

    public void Button_back()
    {
        if (CameraFade.Instance.isFading) return;
        AudioManager.Instance.PlaySFX("button");
        GameLogicManager.instance.GamePlay();
        UIManager.Instance.HideWindow(this, () => CameraFade.Instance.FadeInToOut(0.3f, 0.3f, 0.3f, () =>
        {
            GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
            GameLogicManager.instance.backMainMenu();
            UIManager.Instance.OpenWindow<HallowmasWindow>();
        }));
    }

    public override void Button_Exit()
    {
        Button_back();
    }
}
