using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// Shares the game and a run's picture to a platform (ShareSDK). A share that succeeds dispatches ShareSuccess, on which
/// GameLogicManager asks the server for the first share's diamonds; the result windows then hide their "+N".
/// </summary>
public class ShareSDKController : Singleton<ShareSDKController>
{
    /// <summary>Opens the share menu with the run's picture (its path only: no picture is written).</summary>
    public void ShareGame()
    {
        UIManager.Instance.OpenWindow<ShareMenuWindow>((win) => { ((ShareMenuWindow)win).imagePath = System.IO.Path.Combine(Application.persistentDataPath, "share.png"); });
    }

    public void TryShareMessage(string imagePath, string platform, GameModel gameModel)
    {
        PlatformType type;
        if (!System.Enum.TryParse(platform, out type))
            type = PlatformType.Unknown;
        string text = gameModel == GameModel.missionModel && GameRuntimeData.levelMapModelInfo != null
            ? "I passed level " + (GameRuntimeData.levelMapModelInfo.mapID + 1) + "!"
            : "I ran " + GameRuntimeData.HighScore + " points!";
        ShareSDK.ShareContent(type, text, imagePath, () =>
        {
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
            // GameLogicManager (first to hear ShareSuccess) marks the share done, so the windows' own checks come too late
            SettleAccountsWindow settle = UIManager.Instance.GetUIWindowInCache<SettleAccountsWindow>();
            if (settle != null)
                settle.Text_share_Diamond.gameObject.SetActive(false);
            LevelPassWindow pass = UIManager.Instance.GetUIWindowInCache<LevelPassWindow>();
            if (pass != null)
                pass.Text_share_Diamond.gameObject.SetActive(false);
            UIManager.Instance.HideWindow("ShareMenuWindow", null, false);
        });
    }
}
