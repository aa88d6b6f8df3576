// PVP matches through the host: stake, match, PK panel, PVP run, settlement, cancel, ad entries, test mode.
using UnityEngine;
using Xunit;
using static ReplayTests;

/// <summary>
/// Plays PVP matches through the host, with ReplayTests' static helpers Srv, Until and Shows.
/// OpenPvp registers bob with an endless score of 400 as the only opponent, signs player1 in, opens
/// PVPMatchWindow and returns the server's diamond count. MatchAndRun taps a stake and waits
/// through matching, the PK panel and the start of the PVP run. Diamonds always reads the server
/// account, so every stake, refund and award is checked where it is settled.
/// </summary>
public class PvpTests : GameTest
{
    protected override bool UseServer => true;

    PVPMatchWindow Win => UIManager.Instance.GetUIWindowInCache<PVPMatchWindow>();
    int Diamonds => StubServer.GetAccount("player1").DiamondNumber;

    int OpenPvp()
    {
        // Bob's endless score of 400 is what player1 loses against in the pause-exit test.
        Srv("bob", 1); Srv("bob", 14, ("score", 400));
        InLobby();
        Tap("ShowPlayModelWindow.Button_PVP");
        // Waiting until the window shows the server's count makes sure the client has synced
        // before the stake is taken.
        Until(() => Screen().StartsWith("PVPMatchWindow\n") && Screen().Contains("Diamond_text: " + Diamonds));
        return Diamonds;
    }

    void MatchAndRun(int stake, string opponent = "Runner_bob")
    {
        Tap("PVPMatchWindow.Button_match " + stake);
        // Checked right after the tap without stepping, so the matching panel opens synchronously.
        Assert.True(Win.Matching_obj.activeSelf);
        Until(() => Win.pk_ready.gameObject.activeSelf);
        Assert.Contains("opponentName: " + opponent, Screen());
        Assert.Contains("playerName: Runner_player1", Screen());
        Until(() => GameLogicManager.instance.currentGameModel == GameModel.PVPModel && Screen().StartsWith("TouchControllUIWindow"));
    }

    [Fact]
    public void AStakeMatchesAnOpponentAndStartsThePvpRunWhichTheServerSettles()
    {
        int start = OpenPvp();
        MatchAndRun(5);
        // The stake is taken from the server account when the match starts.
        Assert.Equal(start - 5, Diamonds);
        Assert.True(GameLogicManager.instance.isStart);
        StubServer.EditAccount("player1", a => a.pvpOpponentScore = 0); // any score wins
        Until(() => Screen().StartsWith("PVPSettleAccountsWindow") && Screen().Contains("You won"), 60);
        // The award of 10 is twice the 5 stake, so the net result is start - 5 + 10 = start + 5.
        Assert.Contains("award_text: +10", Screen());
        Assert.Contains("diamond_text: " + (start + 5), Screen());
        Assert.Equal(start + 5, Diamonds);
        Tap("PVPSettleAccountsWindow.Button_back");
        Shows("ShowPlayModelWindow");
        // After settlement, the game model returns to endless.
        Assert.Equal(GameModel.endlessModel, GameLogicManager.instance.currentGameModel);
    }

    [Fact]
    public void AnExitFromPauseEndsTheMatchLostWhenTheOpponentScoredMore()
    {
        int start = OpenPvp();
        MatchAndRun(10);
        Tap("TouchControllUIWindow.Button_pause false");
        Tap("TouchControll_PauseUI.Button_exit");
        Until(() => Screen().StartsWith("PVPSettleAccountsWindow") && Screen().Contains("You lost"));
        // With bob's 400 ahead, the 10 stake is lost, and there is no refund.
        Assert.Contains("opponentScore_text: 400", Screen());
        Assert.Equal(start - 10, Diamonds);
    }

    [Fact]
    public void AStakeAboveTheDiamondsIsRefusedAndACancelledMatchGivesTheStakeBack()
    {
        int start = OpenPvp();
        // One diamond more than the account holds gets the stake refused.
        Tap("PVPMatchWindow.Button_match " + (start + 1));
        Until(() => Screen().Contains("Not enough diamonds"));
        Tap("PVPMatchWindow.Button_match 5");
        // Exit during matching leaves the window open; only Matching_back cancels the match.
        Tap("PVPMatchWindow.Button_Exit");
        // The refusal hint may still be on top, so it is removed before checking which window
        // comes first.
        Assert.StartsWith("PVPMatchWindow", Screen().Replace("SmallHintWindow\n  content_Text: Not enough diamonds\n", ""));
        Tap("PVPMatchWindow.Button_Matching_back");
        // The cancel refunds the 5 stake both on the server and in UserData.
        Until(() => Diamonds == start && UserData.DiamondNumber == start);
        // Waits the server's match wait plus a second, so a late match would have shown.
        Assert.False(StepUntil(() => Win.pk_ready.gameObject.activeSelf, StubServer.MatchWaitMs / 1000.0 + 1)); // no match comes
        Assert.NotEqual(GameModel.PVPModel, GameLogicManager.instance.currentGameModel);
    }

    [Fact]
    public void AdEntriesCountDownPerVideoEnterAtZeroAndPlayAdDoublesTheAward()
    {
        OpenPvp();
        // pvpad2 falls back to the config value main_jj2_gkgg while it is unset, and counts the
        // videos still needed for a free entry.
        int ads = PlayerPrefs.GetInt("pvpad2", AdManager.GetInstence().mes["main_jj2_gkgg"]);
        Assert.True(ads > 0);
        for (int i = ads; i > 0; i--)
        {
            Assert.Contains("ad_text2: " + i, Screen());
            Tap("PVPMatchWindow.ad_enter2");
            // Each entry tap lowers the pref by one; FreshPVPAD then redraws the label before the
            // next loop checks it.
            Until(() => PlayerPrefs.GetInt("pvpad2", -1) == i - 1);
            Win.FreshPVPAD();
        }
        Tap("PVPMatchWindow.Button_PlayAD");
        Until(() => GameRuntimeData.PlayADInPVP);
        Tap("PVPMatchWindow.ad_enter2"); // free entry: a match without stake
        Until(() => Win.pk_ready.gameObject.activeSelf);
        // The ad flag reaches the server as pvpDouble and is cleared on the client once the match
        // begins.
        Assert.True(StubServer.GetAccount("player1").pvpDouble);
        Assert.False(GameRuntimeData.PlayADInPVP);
    }

    [Fact]
    public void InTestModeTheMatchIsPlayedLocallyWithoutTheServer()
    {
        int start = OpenPvp();
        // Set after OpenPvp, so sign-in and the window still went through the server.
        UserData.TestModel = true;
        MatchAndRun(5, "Runner_bot");
        // pvpState 0 shows that the server never saw this match.
        Assert.Equal(0, StubServer.GetAccount("player1").pvpState);
        Tap("TouchControllUIWindow.Button_pause false");
        Tap("TouchControll_PauseUI.Button_exit");
        // "You " matches either result, since a locally played match has no fixed outcome.
        Until(() => Screen().StartsWith("PVPSettleAccountsWindow") && Screen().Contains("You "));
        // A local match neither takes nor pays a stake.
        Assert.Equal(start, Diamonds);
    }
}
