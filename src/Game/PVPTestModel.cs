/*
 * Keeps one simulated match in static fields shared by all four entry points: StartMatch takes the
 * stake and rolls the opponent's score, ConfirmMatch fixes whether the win is doubled, and
 * SettleMatch or CanelMatch pays out or refunds and ends the match. Each answer is handed to
 * PVPMatchNet under its message number (17 to 20) as if the server had sent it. The calls are
 * expected in that order; out of order they answer Code 5.
 */
using System.Collections.Generic;
using GALMETOR;

/// <summary>
/// Test mode (UserData.TestModel): plays the server's part of a PVP match locally, handing PVPMatchNet the answers the
/// server would give (stake, a generated opponent, confirm, cancel, settlement). Outside test mode it only starts the
/// ad entries' free matches through the server.
/// </summary>
public static class PVPTestModel
{
    private static int stake, opponentScore;
    private static bool matched, doubled;

    private static PVPMatchNet Net { get { return NetworkManager.Instance.GetMessageController<PVPMatchNet>(); } }

    public static void StartMatch(int diamondNum)
    {
        PVPMatchWindow win = UIManager.Instance.GetUIWindowInCache<PVPMatchWindow>();
        // the ad entries call this alone: the match is started here as the stake buttons start theirs
        if (win != null && !win.isHide && !win.Matching_obj.activeSelf)
        {
            win.Matching_obj.SetActive(true);
            Net.StartMatching(diamondNum, MultiplayerObjectManager.GetSavePlayerID(), (mes) =>
            {
                // A nonzero Code ends the flow here, so no confirmation is sent.
                if (NetWorkSendReceiveBase.Int(mes, "Code") != 0)
                    return;
                Net.ConfirmMatching(GameRuntimeData.PlayADInPVP, (m) =>
                {
                    win.pk_ready.Initialize(mes);
                    win.pk_ready.gameObject.SetActive(true);
                    win.PutDiamond_obj.SetActive(false);
                    GameRuntimeData.PlayADInPVP = false;
                });
                // In test mode the confirmation answer is produced locally, right after
                // ConfirmMatching is sent.
                if (UserData.TestModel)
                    ConfirmMatch();
            });
        }
        if (!UserData.TestModel)
            return;
        Dictionary<string, object> answer = Answer();
        // A negative stake or one above the balance answers Code 2 and leaves the match state as
        // it was; the balance is still reported.
        if (diamondNum < 0 || diamondNum > UserData.DiamondNumber)
        {
            answer["Code"] = 2;
        }
        else
        {
            // Starting again while matched refunds the old stake first, so only one stake is ever
            // held.
            if (matched)
                UserData.DiamondNumber += stake;
            stake = diamondNum;
            matched = true;
            doubled = false;
            UserData.DiamondNumber -= stake;
            int botNumber = UnityEngine.Random.Range(1000, 10000);
            // Random.Range on ints excludes its maximum, so the factor is 80 to 120 percent: a
            // high score of 200 is raised to 300, giving an opponent score from 240 to 360.
            opponentScore = System.Math.Max(300, UserData.HighScore) * UnityEngine.Random.Range(80, 121) / 100;
            answer["opponentID"] = "bot" + botNumber;
            answer["nickName"] = "Runner_bot" + botNumber;
            answer["skinID"] = MultiplayerObjectManager.GetSavePlayerID();
            answer["headIcon"] = "0";
            answer["score"] = opponentScore;
            answer["stake"] = stake;
        }
        answer["DiamondNumber"] = UserData.DiamondNumber;
        Net.ReceiveMessage(17, answer);
    }

    public static void ConfirmMatch()
    {
        Dictionary<string, object> answer = Answer();
        if (!matched)
            answer["Code"] = 5;
        // Read at confirm time, so the ad choice made before confirming decides the double.
        doubled = GameRuntimeData.PlayADInPVP;
        answer["stake"] = stake;
        answer["playAD"] = doubled;
        Net.ReceiveMessage(18, answer);
    }

    public static void CanelMatch()
    {
        Dictionary<string, object> answer = Answer();
        if (matched)
            UserData.DiamondNumber += stake;
        else
            answer["Code"] = 5;
        matched = false;
        stake = 0;
        answer["DiamondNumber"] = UserData.DiamondNumber;
        Net.ReceiveMessage(19, answer);
    }

    /// <summary>Settles the match as the server does: a higher score wins both stakes, doubled after the ad.</summary>
    public static void SettleMatch(int score)
    {
        Dictionary<string, object> answer = Answer();
        if (!matched)
        {
            answer["Code"] = 5;
        }
        else
        {
            bool win = score > opponentScore;
            // The stake was taken at match time, so a loss pays 0; a stake of 10 pays 20 on a win,
            // or 40 after the ad.
            int award = win ? stake * 2 * (doubled ? 2 : 1) : 0;
            UserData.DiamondNumber += award;
            answer["win"] = win;
            answer["score"] = score;
            answer["opponentScore"] = opponentScore;
            answer["award"] = award;
            answer["stake"] = stake;
            answer["DiamondNumber"] = UserData.DiamondNumber;
            matched = false;
            stake = 0;
        }
        Net.ReceiveMessage(20, answer);
    }

    /// <summary>
    /// Each answer starts with Code 0, which the error cases overwrite.
    /// </summary>
    private static Dictionary<string, object> Answer()
    {
        return new Dictionary<string, object> { { "Code", 0 } };
    }
}
