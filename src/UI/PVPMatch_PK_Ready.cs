/*
 * Shows the player and the matched opponent side by side, then counts down in unscaled time and
 * starts the PVP run itself. Initialize stores the match in the static currentMatch, where it
 * stays after this panel hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The face-off panel of two matched PVP players: both players, a short countdown, then the PVP run.</summary>
public class PVPMatch_PK_Ready : MonoBehaviour
{
    public const float CountdownTime = 3f;
    /// <summary>The current match (StartMatching's answer: opponent's nickName, skinID, headIcon, score, stake).</summary>
    public static Dictionary<string, object> currentMatch;

    public Text playerName;
    public Text playerScore;
    public Text opponentName;
    public Text opponentScore;
    public Text countdown_text;

    /// <summary>
    /// -1 means no countdown is running; Update does nothing until Initialize sets it.
    /// </summary>
    private float left = -1f;

    public void Initialize(Dictionary<string, object> matchInfo)
    {
        currentMatch = matchInfo;
        playerName.text = UserData.nickName;
        playerScore.text = UserData.HighScore.ToString();
        opponentName.text = NetWorkSendReceiveBase.Str(matchInfo, "nickName");
        opponentScore.text = NetWorkSendReceiveBase.Str(matchInfo, "score");
        left = CountdownTime;
        countdown_text.text = Mathf.CeilToInt(left).ToString();
    }

    void Update()
    {
        if (left < 0f)
            return;
        left -= Time.unscaledDeltaTime;
        // Example: with 2.4 s left the label shows 3; once left reaches 0 it shows 0, the run
        // starts once and left goes back to -1.
        countdown_text.text = Mathf.CeilToInt(Mathf.Max(left, 0f)).ToString();
        if (left > 0f)
            return;
        left = -1f;
        GameLogicManager.instance.currentGameModel = GameModel.PVPModel;
        GameLogicManager.instance.GameStart();
        UIManager.Instance.HideAllWindow();
        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
        gameObject.SetActive(false);
    }
}
