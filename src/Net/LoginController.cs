using GALMETOR;
using UnityEngine;

/// <summary>
/// Signs in to the game server with the device's account id and fills UserData; once the lobby shows, opens SignInWindow
/// and DiamondRewardsWindow as the player info reports them (after the lobby's own player info).
/// </summary>
public static class LoginController
{
	private static bool lobbyReady, openingsDue;
	private static DiamondRewardsWindow rewardsWindow;

	private static LoginMessageNet Net => NetworkManager.Instance.GetMessageController<LoginMessageNet>();

	public static void LinLogin(string playerUid)
	{
		if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
		{
			Debug.Log("LoginController: not connected, " + playerUid + " stays signed out");
			return;
		}
		Net.Login(playerUid, ok =>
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
			OnPlayerInfo();
		});
	}

	/// <summary>Signs in again through the device.</summary>
	public static void Relogin() => AdManager.GetInstence().DoLinLogin();

	public static void Logout()
	{
		UserData.IsLoginSucess = openingsDue = false;
		AdManager.GetInstence().LinIslogin = false;
		AdManager.GetInstence().LinLoginTime = -20;
	}

	public static void SetOffLineState()
	{
		UserData.IsLoginSucess = false;
		openingsDue = false;
		Debug.Log("LoginController: offline");
	}

	public static void StartOfGame()
	{
		lobbyReady = openingsDue = false;
		rewardsWindow = null;
		SignInWindow.isOpen = false;
	}

	public static void LobbyShown() => lobbyReady = true;

	/// <summary>A player info answer of the server (LoginMessageNet): opens the due windows.</summary>
	public static void OnPlayerInfo()
	{
		if (!lobbyReady || !openingsDue) return;
		openingsDue = false;
		var info = Net.lastInfo;
		int signIn = NetWorkSendReceiveBase.Int(info, "SignInDiamond");
		if (signIn > 0 && !SignInWindow.isOpen)
		{
			SignInWindow.isOpen = true;
			UIManager.Instance.OpenWindow<SignInWindow>(win => ((SignInWindow)win).Initialize(signIn));
		}
		// a level's top-spot award is credited with its settlement (LevelTopPlayerInfoShow shows it); the endless one waits
		int endlessAward = NetWorkSendReceiveBase.Int(info, "EndlessTopAward");
		if (endlessAward > 0)
		{
			UIManager.Instance.OpenWindow<DiamondRewardsWindow>(win =>
			{
				((DiamondRewardsWindow)win).Initialize(0, endlessAward);
				rewardsWindow = (DiamondRewardsWindow)win;
			});
		}
	}

	/// <summary>Every frame (NetworkPump): once DiamondRewardsWindow has closed, the server credits the award.</summary>
	public static void Tick()
	{
		if (rewardsWindow == null || !rewardsWindow.isHide) return;
		rewardsWindow = null;
		Net.ClaimTopAward(credited => { if (credited > 0) Net.GetPlayerInfo(); });
	}
}
