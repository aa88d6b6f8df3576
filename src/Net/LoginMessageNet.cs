using System;
using System.Collections.Generic;

/// <summary>Login (MC 1), the player's info (MC 2) and the claim of the endless top-spot award (MC 23).</summary>
public class LoginMessageNet : NetWorkSendReceiveBase
{
	/// <summary>The last player info of the server (SignInDiamond, EndlessTopAward...).</summary>
	public Dictionary<string, object> lastInfo;

	public void Login(string playerUid, CallBack<bool> callBack)
	{
		Send(1, Msg("UID", playerUid), answer =>
		{
			if (Ok(answer)) ApplyPlayerInfo(answer);
			callBack?.Invoke(Ok(answer));
		});
	}

	public void GetPlayerInfo(CallBack callBack = null)
	{
		Send(2, Msg(), answer =>
		{
			if (Ok(answer)) ApplyPlayerInfo(answer);
			callBack?.Invoke();
			if (Ok(answer)) LoginController.OnPlayerInfo();
		});
	}

	public void ClaimTopAward(CallBack<int> callBack)
	{
		Send(23, Msg(), answer => callBack?.Invoke(Ok(answer) ? Int(answer, "DiamondNum") : 0));
	}

	private void ApplyPlayerInfo(Dictionary<string, object> answer)
	{
		lastInfo = answer;
		UserData.ID = Str(answer, "ID");
		UserData.nickName = Str(answer, "nickName");
		UserData.DiamondNumber = Int(answer, "DiamondNumber");
		UserData.HighScore = Math.Max(UserData.HighScore, Int(answer, "HighScore"));
		UserData.IsShared = Bool(answer, "IsShared");
		GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
	}
}
