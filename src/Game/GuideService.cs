using UnityEngine;

/// <summary>
/// The guide of the first run of the first forest level: the HUD shows its steps (GuideTouchUICommand) while the level
/// timer runs, and the end point ends it (EndGuide): the guide is kept as done and the level choice comes back. Any way
/// back to the menu ends the guide run and clears its text from the HUD.
/// </summary>
public class GuideService
{
    public const string DoneKey = "isGuideFinish";
    public static bool isGuide;
    private static GuideService instance;
    public GameObject guide;
    private int step, run;

    static readonly string[] Steps = { "guideRope", "guideRelease", "guideEndPoint" };

    public static GuideService getInstance() { return instance ?? (instance = new GuideService()); }

    /// <summary>True when the level about to start is the first forest level and the guide was never finished.</summary>
    public bool JudgeIsStartGuide()
    {
        return PlayerPrefs.GetInt(DoneKey, 0) == 0 && GameRuntimeData.levelMapType == LevelMapType.TraditionalForest
            && GameRuntimeData.levelMapModelInfo != null && GameRuntimeData.levelMapModelInfo.mapID == 0
            && GameLogicManager.instance.currentGameModel == GameModel.missionModel;
    }

    /// <summary>Called when a mission level starts: begins the guide when JudgeIsStartGuide holds.</summary>
    public void Init()
    {
        isGuide = JudgeIsStartGuide();
        if (!isGuide) return;
        guide = GameLogicManager.instance.Player.gameObject;
        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
        step = 0;
        GlobalEvent.AddEvent(EventEnum.backToMainMenu, args =>
        {
            isGuide = false;
            UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>().ReceviceGuideCommand(string.Empty, 0, ButtonStatus.None, true);
        }, true);
        ShowStep(++run);
    }

    private void ShowStep(int r)
    {
        if (!isGuide || r != run || step >= Steps.Length) return;
        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText(Steps[step]), 0,
            (int)(step == 0 ? ButtonStatus.Flicker : ButtonStatus.None), true);
        step++;
        SetTimeout.add(3f, () => ShowStep(r));
    }

    /// <summary>The end point of the guide run: done for good, back to the level choice.</summary>
    public void EndGuide()
    {
        if (!isGuide) return;
        isGuide = false;
        PlayerPrefs.SetInt(DoneKey, 1);
        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("guideEnd"), 0, (int)ButtonStatus.None, true);
        SetTimeout.add(2f, () => CameraFade.Instance.FadeInToOut(0.3f, 0.3f, 0.3f, () =>
        {
            UIManager.Instance.HideAllWindow();
            GameLogicManager.instance.GamePlay();
            GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
            GameLogicManager.instance.backMainMenu();
            UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
        }), true, true);
    }
}
