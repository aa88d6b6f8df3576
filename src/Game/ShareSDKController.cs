using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// Shares the game and a run's picture to a platform (ShareSDK). A share that succeeds dispatches ShareSuccess, on which
/// GameLogicManager asks the server for the first share's diamonds; the result windows then hide their "+N".
/// </summary>
public class ShareSDKController
{
    private static ShareSDKController instance;
    public static ShareSDKController Instance { get { return instance ?? (instance = new ShareSDKController()); } }

    /// <summary>Where the run's screenshot would be saved (a placeholder: no picture is written).</summary>
    public static string ScreenshotPath { get { return System.IO.Path.Combine(Application.persistentDataPath, "share.png"); } }

    public void ShareGame()
    {
        UIManager.Instance.OpenWindow<ShareMenuWindow>((win) => { ((ShareMenuWindow)win).imagePath = ScreenshotPath; });
    }

    public void TryShareMessage(string imagePath, string platform, GameModel gameModel)
    {
        PlatformType type;
        if (!System.Enum.TryParse(platform, out type))
            type = PlatformType.Unknown;
        string text = gameModel == GameModel.missionModel && GameRuntimeData.levelMapModelInfo != null
            ? "I passed level " + (GameRuntimeData.levelMapModelInfo.mapID + 1) + "!"
            : "I ran " + GameRuntimeData.HighScore + " points!";
        ShareSDK.ShareContent(type, text, imagePath, (bool ok) =>
        {
            if (!ok)
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "shareFail");
                return;
            }
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
            // GameLogicManager (first to hear ShareSuccess) marks the share done, so the windows' own checks come too late
            SettleAccountsWindow settle = UIManager.Instance.GetUIWindowInCache<SettleAccountsWindow>();
            if (settle != null && settle.Text_share_Diamond != null)
                settle.Text_share_Diamond.gameObject.SetActive(false);
            LevelPassWindow pass = UIManager.Instance.GetUIWindowInCache<LevelPassWindow>();
            if (pass != null && pass.Text_share_Diamond != null)
                pass.Text_share_Diamond.gameObject.SetActive(false);
            UIManager.Instance.HideWindow("ShareMenuWindow", null, false);
        });
    }
}
