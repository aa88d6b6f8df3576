using System.Collections.Generic;

/// <summary>
/// PVP: StartMatching takes the stake and pairs an opponent (MC 17: opponentID, nickName, skinID, headIcon, score, stake),
/// ConfirmMatching (MC 18), CancelMatching returns the stake (MC 19), SendMatchResult settles (MC 20: win, score, opponentScore, award).
/// </summary>
public class PVPMatchNet : NetWorkSendReceiveBase
{
	protected override bool AnsweredLocally => UserData.TestModel;

	public void StartMatching(int diamondNum, int playerID, CallBack<Dictionary<string, object>> callBack)
		=> Send(17, Msg("diamondNum", diamondNum, "playerID", playerID), answer => SetDiamonds(answer, Ok(answer), callBack));

	public void ConfirmMatching(bool playAD, CallBack<Dictionary<string, object>> callBack)
		=> Send(18, Msg("playAD", playAD), answer => callBack?.Invoke(answer));

	/// <summary>The server does not answer a match that this cancel ends.</summary>
	public void CancelMatching()
	{
		Forget(17);
		Send(19, Msg(), answer => SetDiamonds(answer, true, null));
	}

	public void SendMatchResult(int score, CallBack<Dictionary<string, object>> callBack)
		=> Send(20, Msg("score", score), answer => SetDiamonds(answer, Ok(answer), callBack));

	private static void SetDiamonds(Dictionary<string, object> answer, bool apply, CallBack<Dictionary<string, object>> callBack)
	{
		if (apply && answer.ContainsKey("DiamondNumber"))
		{
			UserData.DiamondNumber = Int(answer, "DiamondNumber");
			GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
		}
		callBack?.Invoke(answer);
	}
}
