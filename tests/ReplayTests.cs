// Rankings, replays and sharing through the host, and the record rules the replay rests on.
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks rankings, replay uploads and playback, level top-player replays and sharing. The static
/// helpers are shared with PvpTests: Until asserts StepUntil with the screen dump as message, Shows
/// waits until a window heads the dump, and Srv sends one raw message to StubServer with MC and
/// both ID and UID set to the account id. EndlessMenu opens the endless menu with levels up to id 3
/// unlocked. EndlessRunToSettlement plays a fixed tap script up to the result window and returns
/// GameRuntimeData.HighScore, which the replay test later compares with the replayed score.
/// </summary>
public class ReplayTests : GameTest
{
    protected override bool UseServer => true;

    /// <summary>
    /// StartsWith requires the window to be the first entry in the dump, not just present in it.
    /// </summary>
    internal static void Shows(string w, double s = 10) => Until(() => Host.Execute("screen").StartsWith(w), s);
    internal static void Until(Func<bool> cond, double s = 10) => Assert.True(StepUntil(cond, s), Host.Execute("screen"));

    internal static JsonObject Srv(string id, int mc, params (string k, JsonNode v)[] f)
    {
        // Both ID and UID are set so that every kind of message finds the account; extra fields
        // added afterwards can overwrite them.
        var m = new JsonObject { ["MC"] = mc, ["ID"] = id, ["UID"] = id };
        foreach (var (k, v) in f) m[k] = v;
        return StubServer.Handle(m);
    }

    /// <summary>Signs in with levels 0-3 open (endless unlocked) and opens the endless menu.</summary>
    void EndlessMenu()
    {
        InLobby();
        UserData.playerLevelData.UnlockLevel(LevelMapType.TraditionalForest, 3);
        // Saved locally before the tap, so the endless button sees the unlock.
        UserData.playerLevelData.SavePlayerLevelDataToLocal();
        Tap("ShowPlayModelWindow.Button_endlessGameModel");
        Shows("MainMenuWindow");
        Wait(0.5f);
    }

    /// <summary>An endless run with a few hooks, caught by the monster, ended on the result window; its score.
    /// With revive, a fall first and a diamond revive into the mad run.</summary>
    int EndlessRunToSettlement(bool revive = false)
    {
        EndlessMenu();
        Tap("MainMenuWindow.Button_endlessGame");
        Shows("TouchControllUIWindow");
        // Each wait comes before its tap: 0.5 s then Down, 1 s then Up, and so on. The script ends
        // with the rope held, and its three Downs are the three Shoot records expected in the
        // upload.
        foreach (var (tap, wait) in new[] { ("Down", 0.5f), ("Up", 1f), ("Down", 0.4f), ("Up", 1.5f), ("Down", 0.3f) })
        {
            Wait(wait);
            Tap("TouchControllUIWindow.rightButtonEvent" + tap);
        }
        if (revive)
        {
            Tap("TouchControllUIWindow.rightButtonEventUp"); // let go: a fall
            Shows("DeathAndResurgenceWindow", 60);
            // The revive is paid in diamonds and continues the same run, which later reaches its
            // own revival window.
            Tap("DeathAndResurgenceWindow.Button_resurgence");
            Shows("TouchControllUIWindow");
        }
        // Up to 90 s for the monster to catch the player.
        Shows("DeathAndResurgenceWindow", 90);
        Tap("DeathAndResurgenceWindow.Button_Exit");
        Shows("SettleAccountsWindow");
        Wait(1);
        return GameRuntimeData.HighScore;
    }

    [Fact]
    public void RankingTogglesShowTheServersListsWithTheOwnRowAndBackReturns()
    {
        // bob scores 700 and player1 500, while carl is registered but has no score.
        Srv("bob", 1); Srv("bob", 14, ("score", 700)); Srv("carl", 1); Srv("player1", 1); Srv("player1", 14, ("score", 500));
        EndlessMenu();
        UIManager.Instance.transform.localScale = new Vector3(0.5f, 0.5f, 1); // the canvas scaled to the screen
        Assert.Equal("", Tap("MainMenuWindow.OnToggleChange Toggle_globalRanking"));
        Until(() => Screen().Contains("labelname: Runner_player1"));
        string s = Screen();
        // Rows are ordered by score, so bob's 700 comes before player1's 500.
        Assert.True(s.IndexOf("Runner_bob") < s.IndexOf("Runner_player1"), s);
        Assert.DoesNotContain("Runner_carl", s); // no score yet
        OwnRowHighlightedAndRowsUnscaled();
        Tap("MainMenuWindow.OnToggleChange Toggle_friends");
        Until(() => Screen().Contains("labelname: Runner_carl"));
        OwnRowHighlightedAndRowsUnscaled();
        Key("Escape"); // the back key closes the list
        Until(() => Screen().StartsWith("MainMenuWindow") && !Screen().Contains("RankingListWindow"));
    }

    static void OwnRowHighlightedAndRowsUnscaled()
    {
        // Only active rows are counted, so inactive items in the scene are ignored.
        var rows = Engine.SceneObjects.Select(g => g.GetComponent<RankingListItem>()).Where(r => r != null && r.gameObject.activeInHierarchy).ToList();
        // The own-row background is shown on exactly the row named Runner_player1.
        Assert.All(rows, r => Assert.Equal(r.labelname.text == "Runner_player1", r.selfbg.gameObject.activeSelf));
        // The rows keep a scale of 1 even though the canvas was set to 0.5.
        Assert.All(rows, r => Assert.Equal(1f, r.transform.localScale.x));
    }

    [Fact]
    public void ANewEndlessBestIsUploadedAndItsReplayRepeatsTheInputsAtTheirTimes()
    {
        int score = EndlessRunToSettlement(revive: true);
        Until(() => StubServer.GetAccount("player1").replays.ContainsKey("endless"));
        var uploaded = PlaybackController.Decode(StubServer.GetAccount("player1").replays["endless"], out _);
        // Three Down taps give three Shoot records, the run ends with gameOver, and the single
        // diamond revive appears once as resurgence.
        Assert.Equal(3, uploaded.Count(r => r.operaType == OperaType.Shoot));
        Assert.Equal(OperaType.gameOver, uploaded.Last().operaType);
        Assert.Single(uploaded, r => r.operaType == OperaType.resurgence);
        Until(() => Screen().Contains("labelname: Runner_player1"));
        Tap("RankingListItem#1.Button_playback"); // the only score, so the first row
        var glm = GameLogicManager.instance;
        Until(() => glm.currentGameModel == GameModel.playRecord_endless && glm.isStart);
        var hud = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
        // The control buttons are hidden while a replay plays.
        Assert.False(hud.buttons.activeSelf);
        var service = PlayerbackService.getInstance();
        Assert.Equal(uploaded.Count, service.records.Count);
        for (int frame = 0; glm.isStart; frame++)
        {
            // The 5000-frame cap fails the test if the replay never ends.
            Assert.True(frame < 5000);
            Engine.Step();
            if (glm.isStart) Assert.Null(service.loadOneOperationRecordBYAhead(glm.currentTime)); // each due record played in its frame
        }
        // The pause panel switches to its end state when the replay finishes.
        Until(() => hud.pause.end.activeInHierarchy && !hud.pause.normal.activeSelf, 5);
        // Replaying the recorded inputs must reproduce the same score.
        Assert.Equal(score, GameRuntimeData.HighScore);
        Tap("TouchControll_PauseUI.Button_exit");
        Shows("MainMenuWindow");
    }

    [Fact]
    public void TheLevelTopPlayersReplayPlaysTheLevelToItsEnd()
    {
        // MC 13 gives bob the top record on levelID 1.
        Srv("bob", 1); Srv("bob", 13, ("mapType", "TraditionalForest"), ("levelID", 1), ("useTime", 600), ("getStarNum", 3));
        // Thirteen records 0.5 s apart, from 0.1 to 6.1 s, alternating Shoot and Break and
        // starting with Shoot. x runs from 600 to 3200 in twelve steps of about 216.7, at a fixed
        // y of 700 and a rightward speed of 300.
        var run = Enumerable.Range(0, 13).Select(i => new OperationRecord { currentTime = 0.1f + i * 0.5f, operaType = i % 2 == 0 ? OperaType.Shoot : OperaType.Break,
            speed = new Vector3(300, 0, 0), pos = new Vector3(600 + 2600f * i / 12, 700, 0) }).ToList();
        // MC 21 stores the encoded run as bob's replay for level key 1.
        Srv("bob", 21, ("mode", "level"), ("key", 1), ("data", PlaybackController.Encode(1, run)));
        InLobby();
        // Unlocking levelID 1 makes tile 2 choosable.
        UserData.playerLevelData.UnlockLevel(LevelMapType.TraditionalForest, 1);
        Tap("ShowPlayModelWindow.Button_levelGameModel");
        Shows("GameLevelChooseWindow");
        Tap("LevelShowItem#2.Button_choose"); // level 2, the record's level
        Until(() => Screen().Contains("nickName: Runner_bob"));
        Tap("LevelTopPlayerInfoShow.Button_playBack");
        var glm = GameLogicManager.instance;
        Until(() => glm.currentGameModel == GameModel.playRecord_mission && Screen().StartsWith("TouchControllUIWindow"));
        Assert.Equal(1, MapManager.instance.current.mapID); // played on the recorded level's map
        var hud = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
        Assert.False(hud.buttons.activeSelf);
        // Up to 30 s for the replayed run to reach the level's end.
        Until(() => hud.pause.end.activeInHierarchy, 30);
        Assert.True(glm.isFinishMission);
        Tap("TouchControll_PauseUI.Button_exit");
        Shows("GameLevelChooseWindow");
    }

    [Fact]
    public void ShareOpensTheMenuAndOnlyTheFirstShareEarnsTheServersDiamonds()
    {
        EndlessRunToSettlement();
        var settle = UIManager.Instance.GetUIWindowInCache<SettleAccountsWindow>();
        // Before sharing, the result window shows the server's share reward.
        Assert.Contains("Text_share_Diamond: +" + StubServer.ShareDiamonds, Screen());
        int before = StubServer.GetAccount("player1").DiamondNumber;
        Tap("SettleAccountsWindow.Button_share");
        Assert.StartsWith("ShareMenuWindow", Screen());
        Tap("ShareMenuWindow.Button_Facebook_share");
        Until(() => UserData.DiamondNumber == before + StubServer.ShareDiamonds);
        Assert.True(StubServer.GetAccount("player1").IsShared);
        // After the first share, the reward label is hidden.
        Assert.False(settle.Text_share_Diamond.gameObject.activeSelf);
        Tap("SettleAccountsWindow.Button_share");
        Tap("ShareMenuWindow.Button_Twitter_share");
        Wait(1);
        // A second share through another service leaves the server count unchanged.
        Assert.Equal(before + StubServer.ShareDiamonds, StubServer.GetAccount("player1").DiamondNumber);
    }

    [Fact]
    public void AMissingReplayShowsAHintAndStartsNothing()
    {
        InLobby();
        // The account "nobody" has no stored replay, so the request must fail.
        PlaybackController.Instance.Initialize("nobody", GameModel.endlessModel, 100);
        Until(() => Screen().Contains("No replay of this run"));
        Assert.Equal(GameModel.endlessModel, GameLogicManager.instance.currentGameModel);
        // The failure shows only the hint, without the warning dialog, and leaves the game model
        // as it was.
        Assert.DoesNotContain("ShowWaringDialogWindow", Screen());
    }
}
