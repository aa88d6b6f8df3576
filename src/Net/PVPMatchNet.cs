using System.Collections.Generic;

/// <summary>
/// PVP through the server: StartMatching takes the stake and pairs an opponent (MC 17: Code, opponentID, nickName,
/// skinID, headIcon, score, stake), ConfirmMatching (MC 18), CancelMatching returns the stake (MC 19),
/// SendMatchResult settles the match (MC 20: win, score, opponentScore, award, DiamondNumber).
/// </summary>
public class PVPMatchNet : NetWorkSendReceiveBase
{
    protected override bool AnsweredLocally { get { return UserData.TestModel; } }

    public void StartMatching(int diamondNum, int playerID, CallBack<Dictionary<string, object>> callBack)
    {
        Send(17, Msg("diamondNum", diamondNum, "playerID", playerID), (answer) =>
        {
            if (Ok(answer))
                SetDiamonds(answer);
            if (callBack != null)
                callBack(answer);
        });
    }

    public void ConfirmMatching(bool playAD, CallBack<Dictionary<string, object>> callBack)
    {
        Send(18, Msg("playAD", playAD), (answer) => { if (callBack != null) callBack(answer); });
    }

    public void CancelMatching()
    {
        Send(19, Msg(), SetDiamonds);
    }

    public void SendMatchResult(int score, CallBack<Dictionary<string, object>> callBack)
    {
        Send(20, Msg("score", score), (answer) =>
        {
            if (Ok(answer))
                SetDiamonds(answer);
            if (callBack != null)
                callBack(answer);
        });
    }

    private static void SetDiamonds(Dictionary<string, object> answer)
    {
        if (!answer.ContainsKey("DiamondNumber"))
            return;
        UserData.DiamondNumber = Int(answer, "DiamondNumber");
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
    }
}
