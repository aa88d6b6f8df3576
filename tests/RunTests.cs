// The run (player, monster, map, HUD, death, revival, result, mad run, pause) through the host.
using UnityEngine;
using Xunit;

/// <summary>
/// Plays endless runs through the real UI and game loop. Run signs in, unlocks endless by opening
/// forest level 3, starts a run and checks that one stamina point was spent. Swing works the hook
/// and reel buttons from the player's live physics state, as a person would. Caught only waits
/// until the monster or a fall ends the run and the revive window appears. The tests then cover
/// revival by diamonds or ad, replay, exit to the result screen, mad run and pause, checking game
/// state, the HUD dump and the stub server account, and polling wherever a server answer is
/// involved.
/// </summary>
public class RunTests : GameTest
{
    protected override bool UseServer => true;

    /// <summary>
    /// P and M are read from GameLogicManager on every use and never cached.
    /// </summary>
    static Player P => GameLogicManager.instance.player;
    static Monster M => GameLogicManager.instance.monster;

    /// <summary>Signs in with endless unlocked, opens the endless menu and starts a run.</summary>
    string Run()
    {
        InLobby();
        Tap("ShowPlayModelWindow.Button_endlessGameModel");
        Wait(1);
        // On a fresh account the first tap is refused with a hint, which proves endless starts
        // locked.
        Assert.Contains("SmallHintWindow", Screen()); // locked: "pleasePassLevel"
        UserData.playerLevelData.UnlockLevel(LevelMapType.TraditionalForest, 3);
        // The unlock is saved before the second tap, which then opens the endless menu.
        UserData.playerLevelData.SavePlayerLevelDataToLocal();
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_endlessGameModel"));
        Wait(1);
        Assert.Contains("MainMenuWindow", Screen());
        int stamina = UserData.Stamina;
        Assert.Equal("", Tap("MainMenuWindow.Button_endlessGame"));
        Wait(2);
        // Starting a run costs exactly one stamina point.
        Assert.Equal(stamina - 1, UserData.Stamina);
        return Screen();
    }

    /// <summary>Plays for a while as a person would: lets go on the upswing, hooks again when falling.</summary>
    void Swing(float seconds)
    {
        // Each 0.1 s of game time makes at most one hook decision and one reel decision.
        for (float t = 0; t < seconds; t += 0.1f)
        {
            // No input is sent before the run starts or after death.
            if (GameLogicManager.instance.isStart && !P.isDie)
            {
                Vector2 v = P.rigidBody2D.velocity;
                // Hooks at the start or when free falling (velocity y < 0); lets go when roped,
                // more than 50 units past the hook point and rising, so the swing carries the
                // player forward.
                if (P.isStartState || (!P.isRoped && v.y < 0)) Tap("TouchControllUIWindow.rightButtonEventDown");
                else if (P.isRoped && P.transform.position.x > P.hookPoint.x + 50 && v.y > 0) Tap("TouchControllUIWindow.rightButtonEventUp");
                // Reels in while the rope is longer than 450. It taps only when the wanted state
                // differs from lineState, so each press or release is sent once.
                bool reel = P.isRoped && P.ropeLength > 450;
                if (reel != (P.lineState == GameEnum.lineState.shrink)) Tap(reel ? "TouchControllUIWindow.leftButtonDown" : "TouchControllUIWindow.leftButtonUp");
            }
            Wait(0.1f);
        }
    }

    /// <summary>Waits (not playing) until the monster catches the player and the revive window shows.</summary>
    string Caught()
    {
        // Allows up to 60 s; on failure the message is the current screen dump.
        Assert.True(StepUntil(() => Screen().StartsWith("DeathAndResurgenceWindow"), 60), Screen());
        return Screen();
    }

    [Fact]
    public void EndlessRunMovesThePlayerAndScoresDistanceAndCoins()
    {
        string hud = Run();
        Assert.StartsWith("TouchControllUIWindow\n", hud);
        Assert.DoesNotContain("timeText", hud); // the level timer is hidden in endless
        Assert.True(P.isStartState);
        Assert.Equal(690f, P.transform.position.y);
        Swing(8);
        Assert.False(P.isStartState);
        Assert.True(P.transform.position.x > 2000, "x " + P.transform.position.x);
        // MaxDistance tracks x / 10 within 10; for example, x = 2500 must give a distance between
        // 240 and 250.
        Assert.InRange(GameRuntimeData.MaxDistance, P.transform.position.x / 10 - 10, P.transform.position.x / 10);
        Assert.True(GameRuntimeData.GetCoinNum > 0);
        // Takes off the score's other parts (100 per coin, 1000 per diamond, 100 per mad run
        // award), leaving only the part earned by distance.
        int fromWay = GameRuntimeData.HighScore - GameRuntimeData.GetCoinNum * 100 - GameRuntimeData.GetDiamondNum * 1000 - GameRuntimeData.MadRunAward * 100;
        Assert.InRange(fromWay, GameRuntimeData.MaxDistance - 10, GameRuntimeData.MaxDistance); // the score is a frame behind
        Assert.Contains("  m_nowScore: " + GameRuntimeData.HighScore + "\n", Screen());
        Assert.Matches("monstorDistance: \\d+m", Screen());
        // Eight seconds in, the monster is still in its countdown state.
        Assert.Equal(MonsterState.countDown, M.monsterCurrentState);
        // The play-back service recorded more than two entries during the run.
        Assert.True(PlayerbackService.getInstance().records.Count > 2);
    }

    [Fact]
    public void MonsterCatchesAStillPlayerAndDiamondsReviveIntoMadRun()
    {
        Run();
        string death = Caught();
        Assert.True(P.isDie);
        // The first diamond revival costs 10.
        Assert.Contains("  resurgenceCostDiamondText: X10\n", death);
        int diamonds = StubServer.GetAccount("player1").DiamondNumber;
        Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_resurgence"));
        // The server account is charged first and the local balance follows, so both are polled.
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").DiamondNumber == diamonds - 10), "server diamonds");
        Assert.True(StepUntil(() => UserData.DiamondNumber == diamonds - 10));
        Wait(1);
        Assert.StartsWith("TouchControllUIWindow\n", Screen());
        Assert.False(P.isDie);
        Assert.True(GameRuntimeData.IsMadRun);
        Assert.Equal(MonsterState.MadRun, M.monsterCurrentState);
        // Reviving with diamonds starts a mad run, during which the monster cannot kill the
        // player.
        Assert.False(M.isJudgeDie());
        // the next revive costs more: first 10 x 150% x 1 revive
        P.m_propService.Clear();
        GameRuntimeData.IsMadRun = false;
        M.changState(MonsterState.Normal);
        // The props, mad run flag and monster state are undone, and the monster is put on the
        // player, so the next catch happens at once.
        M.transform.position = P.transform.position;
        Assert.Contains("  resurgenceCostDiamondText: X15\n", Caught());
    }

    [Fact]
    public void FallingKillsAVideoRevivesAndReplayStartsAgain()
    {
        Run();
        Tap("TouchControllUIWindow.rightButtonEventDown");
        // Pressing and releasing at once lets go of the hook immediately, so the player drops from
        // the start without swinging.
        Tap("TouchControllUIWindow.rightButtonEventUp");
        Assert.True(StepUntil(() => P.isDie, 20));
        // Dying below y = −150 shows the death came from the fall, not from the monster.
        Assert.True(P.transform.position.y < -150);
        Caught();
        Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_resurgenceAD"));
        Assert.True(StepUntil(() => Screen().StartsWith("TouchControllUIWindow")), Screen());
        Assert.False(P.isDie);
        // An ad revival puts the player back high up and already roped.
        Assert.True(P.transform.position.y > 600 && P.isRoped);
        Tap("TouchControllUIWindow.rightButtonEventUp");
        P.transform.position = new Vector3(2700, 560, 0); // falling through the first segment's diamond
        Wait(0.1f);
        Assert.Equal(1, GameRuntimeData.GetDiamondNum);
        Assert.True(StepUntil(() => P.isDie, 20));
        Caught();
        int diamonds = StubServer.GetAccount("player1").DiamondNumber;
        // Replay is chosen with one diamond collected, so the restart has something to credit.
        Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_replay"));
        Assert.True(StepUntil(() => Screen().StartsWith("TouchControllUIWindow")), Screen());
        // the restart credits the run's diamond on the server too, once
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").DiamondNumber == diamonds + 1), "server diamonds");
        Assert.Equal(diamonds + 1, UserData.DiamondNumber);
        Wait(0.1f);
        Assert.True(P.isStartState && !P.isDie && GameLogicManager.instance.isStart);
        Assert.Equal(60, GameRuntimeData.HighScore); // the start, x 600
    }

    [Fact]
    public void ExitShowsTheResultWithTheTopThreeAndKeepsTheBest()
    {
        Run();
        Swing(6);
        Caught();
        // Score and coins are taken before the exit tap, to be compared with the result screen.
        int score = GameRuntimeData.HighScore, coins = GameRuntimeData.GetCoinNum;
        Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_Exit"));
        Assert.True(StepUntil(() => Screen().StartsWith("SettleAccountsWindow")), Screen());
        Wait(2);
        string result = Screen();
        Assert.Contains("  nowScore: " + score + "\n", result);
        Assert.Contains("  distance: " + (int)GameRuntimeData.MaxDistance + "\n", result);
        // The result shows the coin part of the score, 100 per coin.
        Assert.Contains("  coinNum: " + coins * 100 + "\n", result);
        Assert.Equal(score, UserData.HighScore);
        // The best score and the diamond balance both have to reach the server account.
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").HighScore == score), "server best");
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").DiamondNumber == UserData.DiamondNumber), "server diamonds");
        Assert.True(StepUntil(() => Screen().Contains("  labelname: ")), Screen());
        // The leaderboard shows between one and three rows.
        int rows = Engine.SceneObjects.Count(g => g.activeInHierarchy && g.name == "item(Clone)");
        Assert.InRange(rows, 1, 3);
        Assert.Equal("", Tap("SettleAccountsWindow.Button_Exit"));
        Assert.True(StepUntil(() => Screen().StartsWith("MainMenuWindow")), Screen());
        Assert.False(GameLogicManager.instance.isStart);
    }

    [Fact]
    public void MadRunWidensTheCameraAndEndsAfterTwentySeconds()
    {
        Run();
        Swing(2);
        // Forcing Normal skips the countdown; once the energy is set, the monster moves to
        // BeforeMadRun within a second.
        M.changState(MonsterState.Normal); // past the countdown
        GameRuntimeData.MadRunEnergy = 7000;
        Swing(1);
        Assert.Equal(MonsterState.BeforeMadRun, M.monsterCurrentState);
        // Waits up to 40 × 0.5 = 20 s for the mad run to begin.
        for (int i = 0; i < 40 && !GameRuntimeData.IsMadRun; i++) Swing(0.5f);
        Assert.True(GameRuntimeData.IsMadRun);
        Swing(1);
        Assert.Equal(GameConfig.madRunCameraSize, Camera.main.orthographicSize);
        Assert.Equal(MonsterState.MadRun, M.monsterCurrentState);
        Assert.True(PropMagnet.s_isMagnet && PropMoreCoin.isMoreCoin && P.m_propService.IsActive(PropType.Invincible));
        // After 20 s the mad run is over and the camera size, monster state and all three props
        // are back to normal.
        Swing(20);
        Assert.False(GameRuntimeData.IsMadRun);
        Assert.Equal(GameConfig.normalRunCameraSize, Camera.main.orthographicSize);
        Assert.NotEqual(MonsterState.MadRun, M.monsterCurrentState);
        Assert.False(PropMagnet.s_isMagnet || PropMoreCoin.isMoreCoin || P.m_propService.IsActive(PropType.Invincible));
    }

    [Fact]
    public void PauseCountsDownToResumeAndEscapeTogglesReplayAndExit()
    {
        Run();
        Swing(2);
        // The target name includes " false" as part of how the pause button is addressed.
        Assert.Equal("", Tap("TouchControllUIWindow.Button_pause false"));
        Vector3 at = P.transform.position;
        Wait(1);
        Assert.Equal(0f, Time.timeScale);
        // While paused, the time scale is 0 and the player does not move.
        Assert.Equal(at, P.transform.position);
        Assert.Equal("", Tap("TouchControll_PauseUI.Button_play"));
        Wait(1.5f);
        // Resuming runs a countdown; 1.5 s after the tap it shows 2, and by 3.5 s time runs at
        // full speed again.
        Assert.Contains("  pause_text: 2\n", Screen());
        Wait(2);
        Assert.Equal(1f, Time.timeScale);
        // The first Escape pauses at once; the second resumes through the same countdown, hence
        // the 3.5 s wait.
        Key("Escape");
        Assert.Equal(0f, Time.timeScale);
        Key("Escape");
        Wait(3.5f);
        Assert.Equal(1f, Time.timeScale);
        Tap("TouchControllUIWindow.Button_pause false");
        Assert.Equal("", Tap("TouchControll_PauseUI.Button_replay"));
        // Replay from pause restarts the run at the start state with normal time.
        Assert.True(StepUntil(() => P.isStartState && Time.timeScale == 1 && Screen().StartsWith("TouchControllUIWindow")), Screen());
        Tap("TouchControllUIWindow.Button_pause false");
        Assert.Equal("", Tap("TouchControll_PauseUI.Button_exit"));
        Assert.True(StepUntil(() => Screen().StartsWith("MainMenuWindow")), Screen());
        // Exiting from pause also restores the time scale to 1.
        Assert.Equal(1f, Time.timeScale);
    }
}
