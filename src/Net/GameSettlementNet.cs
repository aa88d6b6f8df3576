using UnityEngine;

/// <summary>Sends the result of an endless run (MC 14); the server keeps the high score.</summary>
public class GameSettlementNet : NetWorkSendReceiveBase
{
	public void SendGameSettlementToServer()
	{
		Send(14, Msg("score", GameRuntimeData.HighScore, "distance", (int)GameRuntimeData.MaxDistance,
			"coin", GameRuntimeData.GetCoinNum, "diamond", GameRuntimeData.GetDiamondNum), answer =>
		{
			if (Int(answer, "HighScore") > UserData.HighScore) UserData.HighScore = Int(answer, "HighScore");
			if (Int(answer, "awardDiamond") > 0) Debug.Log("GameSettlementNet: endless top spot, award " + Int(answer, "awardDiamond"));
		});
	}

	/// <summary>Sends the diamonds of a run that a restart credits (MC 14 without a score).</summary>
	public void SendRunDiamondsToServer()
	{
		Send(14, Msg("diamond", GameRuntimeData.GetDiamondNum), null);
	}
}
