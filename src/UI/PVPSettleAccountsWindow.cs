using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

/// <summary>
/// The result of a PVP match: the run's score against the opponent's, won or lost as the server settles it (the winner
/// takes the stakes), and the diamonds after the settlement; back goes to the lobby.
/// </summary>
public class PVPSettleAccountsWindow : UIWindowBase
{
    public Text myScore_text;
    public Text opponentName_text;
    public Text opponentScore_text;
    public Text result_text;
    public Text award_text;
    public Text diamond_text;

    public override void Initialize()
    {
        int score = GameRuntimeData.HighScore;
        myScore_text.text = score.ToString();
        opponentName_text.text = NetWorkSendReceiveBase.Str(PVPMatch_PK_Ready.currentMatch, "nickName");
        opponentScore_text.text = NetWorkSendReceiveBase.Str(PVPMatch_PK_Ready.currentMatch, "score");
        result_text.text = "...";
        award_text.text = string.Empty;
        diamond_text.text = UserData.DiamondNumber.ToString();
        PVPMatchNet net = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
        net.SendMatchResult(score, ShowResult);
        if (UserData.TestModel)
            PVPTestModel.SettleMatch(score);
        else if (NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
            result_text.text = UILangLocalManager.GetText("pvpNoResult");
    }

    void ShowResult(Dictionary<string, object> answer)
    {
        if (NetWorkSendReceiveBase.Int(answer, "Code") != 0)
        {
            result_text.text = UILangLocalManager.GetText("pvpNoResult");
            return;
        }
        bool win = NetWorkSendReceiveBase.Bool(answer, "win");
        opponentScore_text.text = NetWorkSendReceiveBase.Str(answer, "opponentScore");
        result_text.text = UILangLocalManager.GetText(win ? "pvpWin" : "pvpLose");
        award_text.text = "+" + NetWorkSendReceiveBase.Int(answer, "award");
        diamond_text.text = UserData.DiamondNumber.ToString();
    }

    public void Button_back()
    {
        AudioManager.Instance.PlaySFX("button");
        GameLogicManager glm = GameLogicManager.instance;
        UIManager.Instance.HideAllWindow();
        // after a death the run is still the PVP one (an exit from pause has already gone back)
        if (glm.currentGameModel == GameModel.PVPModel)
        {
            glm.GamePlay();
            glm.currentGameModel = GameModel.endlessModel;
            glm.backMainMenu();
        }
        UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
    }

    public override void Button_Exit()
    {
        Button_back();
    }
}
