using System.Collections.Generic;
using GALMETOR;
using UnityEngine;

/// <summary>
/// Signs the player in to the game server with the device's account id, fills UserData, and once the lobby shows,
/// opens SignInWindow (today's sign-in diamonds) and DiamondRewardsWindow (pending top-spot awards) as the player
/// info reports them (after the lobby's own player info, so that closing them is what brings the diamonds).
/// </summary>
public static class LoginController
{
    private static string lastUid;
    private static bool lobbyReady;
    private static bool openingsDue;
    private static DiamondRewardsWindow rewardsWindow;

    public static void LinLogin(string playerUid)
    {
        lastUid = playerUid;
        if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
        {
            Debug.Log("LoginController: not connected, " + playerUid + " stays signed out");
            return;
        }
        NetworkManager.Instance.GetMessageController<LoginMessageNet>().Login(playerUid, (ok) =>
        {
            if (!ok)
            {
                Debug.LogWarning("LoginController: the server refused the login of " + playerUid);
                return;
            }
            UserData.IsLoginSucess = true;
            Debug.Log("LoginController: signed in as " + UserData.ID + " (" + UserData.nickName + ")");
            GlobalEvent.DispatchEvent(EventEnum.LoginSucess);
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
            openingsDue = true;
            OpenAfterLogin();
        });
    }

    /// <summary>Signs in again with the last account (reconnecting first when the connection is gone).</summary>
    public static void Relogin()
    {
        if (string.IsNullOrEmpty(lastUid))
        {
            AdManager.GetInstence().DoLinLogin();
            return;
        }
        if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
            NetworkManager.Instance.Connect();
        LinLogin(lastUid);
    }

    /// <summary>Signs out: the game and the SDK forget the login.</summary>
    public static void Logout()
    {
        UserData.IsLoginSucess = false;
        lastUid = null;
        openingsDue = false;
        AdManager.GetInstence().LinIslogin = false;
        AdManager.GetInstence().LinLoginTime = -20;
    }

    /// <summary>Plays without the server: nothing is sent until a login succeeds.</summary>
    public static void SetOffLineState()
    {
        UserData.IsLoginSucess = false;
        openingsDue = false;
        Debug.Log("LoginController: offline");
    }

    /// <summary>A new start: the lobby is not shown yet.</summary>
    public static void StartOfGame()
    {
        lobbyReady = false;
        openingsDue = false;
        rewardsWindow = null;
        SignInWindow.isOpen = false;
    }

    /// <summary>The start reached the lobby: due openings show with the lobby's player info (or the login's, if later).</summary>
    public static void LobbyShown()
    {
        lobbyReady = true;
    }

    /// <summary>A player info answer of the server (LoginMessageNet).</summary>
    public static void OnPlayerInfo()
    {
        OpenAfterLogin();
    }

    private static void OpenAfterLogin()
    {
        if (!lobbyReady || !openingsDue)
            return;
        openingsDue = false;
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        Dictionary<string, object> info = net.lastInfo;
        int signIn = NetWorkSendReceiveBase.Int(info, "SignInDiamond");
        if (signIn > 0 && !SignInWindow.isOpen)
        {
            SignInWindow.isOpen = true;
            UIManager.Instance.OpenWindow<SignInWindow>((win) => ((SignInWindow)win).Initialize(signIn));
        }
        int levelAward = NetWorkSendReceiveBase.Int(info, "LevelTopAward");
        int endlessAward = NetWorkSendReceiveBase.Int(info, "EndlessTopAward");
        if (levelAward + endlessAward > 0)
        {
            UIManager.Instance.OpenWindow<DiamondRewardsWindow>((win) =>
            {
                ((DiamondRewardsWindow)win).Initialize(levelAward, endlessAward);
                rewardsWindow = (DiamondRewardsWindow)win;
            });
        }
    }

    /// <summary>Every frame (NetworkPump): once DiamondRewardsWindow has closed, the server credits the awards.</summary>
    public static void Tick()
    {
        if (rewardsWindow == null || !rewardsWindow.isHide)
            return;
        rewardsWindow = null;
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        net.ClaimTopAward((credited) => { if (credited > 0) net.GetPlayerInfo(); });
    }
}
