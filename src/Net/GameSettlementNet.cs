using UnityEngine;

/// <summary>Sends the result of an endless run (MC 14); the server keeps the high score.</summary>
public class GameSettlementNet : NetWorkSendReceiveBase
{
    /// <summary>The top-spot award of the last settlement (0: not the top spot).</summary>
    public int lastAward;

    public void SendGameSettlementToServer()
    {
        Send(14, Msg("score", GameRuntimeData.HighScore, "distance", (int)GameRuntimeData.MaxDistance,
            "coin", GameRuntimeData.GetCoinNum, "diamond", GameRuntimeData.GetDiamondNum), (answer) =>
        {
            lastAward = Int(answer, "awardDiamond");
            if (Int(answer, "HighScore") > UserData.HighScore)
                UserData.HighScore = Int(answer, "HighScore");
            if (lastAward > 0)
                Debug.Log("GameSettlementNet: endless top spot, award " + lastAward);
        });
    }
}
