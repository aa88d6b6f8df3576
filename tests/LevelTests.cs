// Mission levels, the level choice, level results, the guide and the Hallowmas map.
using UnityEngine;
using Xunit;

/// <summary>
/// Plays mission levels through the running game and checks the level tiles, results, unlocks,
/// server records and the guide. Passed writes pass records into UserData.playerLevelData before
/// the UI is opened, and then recomputes unlocks. LevelChoice marks the guide done (unless told
/// otherwise), signs in and opens GameLevelChooseWindow; Play taps a tile and then the play button;
/// ReachEnd puts the player just past the end point. Tile numbers are 1-based while levelID and the
/// playerlevelMes index are 0-based: LevelShowItem#2 shows "levelNum: 2" and is stored at
/// playerlevelMes[type][1].
/// </summary>
public class LevelTests : GameTest
{
    protected override bool UseServer => true;
    const LevelMapType Forest = LevelMapType.TraditionalForest, Hallow = LevelMapType.HallowmasType;

    string LevelChoice(bool guideDone = true)
    {
        // Without DoneKey, level 1 runs as the guide; the guide test passes false to get exactly
        // that.
        if (guideDone) PlayerPrefs.SetInt(GuideService.DoneKey, 1);
        InLobby();
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_levelGameModel"));
        // Two seconds let the window open and fetch its tile data before the screen is returned.
        Wait(2);
        return Screen();
    }

    string Play(int tile)
    {
        // The tile must be chosen before play, because play starts whichever level is currently
        // chosen.
        Assert.Equal("", Tap("LevelShowItem#" + tile + ".Button_choose"));
        Assert.Equal("", Tap("GameLevelChooseWindow.Button_play"));
        Wait(1.5f);
        return Screen();
    }

    /// <summary>The player reaches the end point; the result window opens a second later.</summary>
    void ReachEnd()
    {
        // Places the player five units right of the end point, where the end point takes over; the
        // 1.5 s wait covers the result window's one-second delay.
        GameLogicManager.instance.player.transform.position = EndPointServer.instance.transform.position + Vector3.right * 5;
        Wait(1.5f);
    }

    /// <summary>
    /// Every id gets 2 stars and a time of 3000. Unlocks are recomputed from the stars only after
    /// all records are written, so Passed(Forest, 0) leaves level 2 open and level 3 locked.
    /// </summary>
    static void Passed(LevelMapType type, params int[] ids)
    {
        foreach (int id in ids)
            UserData.playerLevelData.ReplacePlayerLevelData(type, new LevelData { levelID = id, isPass = true, getStarNum = 2, useTime = 3000 });
        UserData.playerLevelData.UnlockNextLevelUseStarNumber(type);
    }

    [Fact]
    public void LevelChoiceShowsTilesAndPlayStartsTheChosenLevel()
    {
        Passed(Forest, 0);
        string screen = LevelChoice();
        Assert.StartsWith("GameLevelChooseWindow\n", screen);
        // The chosen-effect line is removed first, because it may sit between the first tile's
        // lines and break this ordered match.
        Assert.Contains("  levelNum: 1\n  levelState_pass: passed\n  star: *\n  star: *\n  levelNum: 2\n  levelState_unlock: open\n", screen.Replace("  Button_choose_FX: chosen\n", ""));
        Assert.Contains("  levelNum: 3\n  levelState_lock: locked\n", screen);
        Assert.Contains("  levelDifficult_Text: Easy difficulty\n", screen);
        // Gives rival a record of 1234 with 3 stars on levelID 0; choosing tile 1 then fetches
        // that level's top player from the server.
        StubServer.EditAccount("rival", a => a.levels["TraditionalForest:0"] = new[] { 1234, 3 });
        Assert.Equal("", Tap("LevelShowItem#1.Button_choose"));
        // The expected time uses the same GetTimeFormat as the window, so the text matches
        // whatever format it produces.
        Assert.True(StepUntil(() => Screen().Contains("  nickName: Runner_rival\n  useTime: " + GALMETOR.Utils.GetTimeFormat(1234))), Screen());
        screen = Play(1);
        Assert.Contains("ShowTitleWindow\n  content_Text: Level 1\n", screen);
        Assert.Contains("TouchControllUIWindow\n", screen);
        Assert.False(GuideService.isGuide);
        Wait(2);
        screen = Screen();
        Assert.DoesNotContain("ShowTitleWindow", screen);
        // The timer counts down, so after these two seconds it reads in the twenties.
        Assert.Matches("timeText: 00:2[0-9]:", screen); // 30 s level
    }

    [Fact]
    public void PassesKeepTheRecordGoOnToTheNextLevelAndBackWithTheNewTile()
    {
        Passed(Forest, 0);
        LevelChoice();
        Play(2);
        Wait(2);
        Tap("TouchControllUIWindow.rightButtonEventDown"); Tap("TouchControllUIWindow.rightButtonEventUp"); // falling
        GameLogicManager.instance.player.transform.position = new Vector3(1250, 640, 0); // through the first gem
        Wait(0.1f);
        // Passing through the gem's position raises the gem counter to 1 of 3.
        Assert.Contains("GemstonePiece_Text: 1/3", Screen());
        ReachEnd();
        Assert.True(StepUntil(() => Screen().Contains("button_NextLevel")), Screen());
        // The player fell before the end point was reached, yet is not dead at the result.
        Assert.False(GameLogicManager.instance.player.isDie); // the end point holds the player
        string screen = Screen();
        Assert.StartsWith("LevelPassWindow\n  startsUIList0: *\n  startsUIList1: *\n  startsUIList2: *\n", screen);
        Assert.Contains("record_breaking_Image_Anim: New record!", screen);
        LevelData mine = UserData.playerLevelData.playerlevelMes[Forest][1];
        Assert.True(mine.isPass && mine.getStarNum == 3 && mine.useTime > 0);
        // Passing level 2 (levelID 1) unlocks levelID 2.
        Assert.False(UserData.playerLevelData.playerlevelMes[Forest][2].isLock);
        // Server keys join the map type's name and the levelID.
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").levels.ContainsKey("TraditionalForest:1")));
        Assert.True(StepUntil(() => GameRuntimeData.getTopAwardDiamond > 0)); // first pass of the level: the top spot
        // player1 started with StartDiamonds, so exactly the top-spot award has been added on the
        // server.
        Assert.Equal(StubServer.StartDiamonds + StubServer.LevelTopAward, StubServer.GetAccount("player1").DiamondNumber); // credited
        // Spaces are removed so that the saved JSON's formatting does not matter.
        Assert.Contains("\"getStarNum\":3", File.ReadAllText(PlayerLevelData.FilePath).Replace(" ", ""));

        Assert.Equal("", Tap("LevelPassWindow.Button_NextLevel"));
        Wait(1.5f);
        // mapID is the 0-based id, so 2 is the level titled Level 3.
        Assert.Equal(2, GameRuntimeData.levelMapModelInfo.mapID);
        Assert.Contains("content_Text: Level 3", Screen());
        Assert.Contains("GemstonePiece_Text: 0/3", Screen());
        // level 3: a rating is asked, the Leaf trail unlocks, and being the one before the endless unlock level, the
        // way back shows the lobby's endless unlock first
        ReachEnd();
        // Both windows can open in either order, so the loop waits for both.
        Assert.True(StepUntil(() => Screen().Contains("UnlockItemTipWindow") && Screen().Contains("EvaluateDialogWindow")), Screen());
        Assert.Contains("ShowExplain_Text: New trail unlocked!", Screen());
        Assert.True(PlayerPartUnlockDataController.Instance.IsUnlock(PlayerPartType.TrailEffect, 3));
        // The tip and the rating dialog are closed before the result window's exit is tapped.
        Assert.Equal("", Tap("UnlockItemTipWindow.Button_close"));
        Assert.Equal("", Tap("EvaluateDialogWindow.Button_Close"));
        Assert.Equal("", Tap("LevelPassWindow.Button_exit"));
        // Three seconds cover the endless unlock that the lobby shows first on the way back.
        Wait(3);
        Assert.True(Screen().StartsWith("ShowPlayModelWindow"), Screen());
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_levelGameModel"));
        Wait(2);
        Assert.Contains("  levelNum: 4\n  levelState_unlock: open\n", Screen());
        Assert.Equal("", Tap("LevelShowItem#3.Button_choose")); // the last top spot's award flies into the diamonds
        Wait(5);
        Assert.Contains("awardDiamond_text: X" + StubServer.LevelTopAward, Screen());
        // The lobby's diamond label must equal the server count after the award has been added.
        Assert.Contains("  diamond_Text: " + StubServer.GetAccount("player1").DiamondNumber + "\n", Screen());
    }

    [Fact]
    public void TimeOutOpensTheRevivalWindowAndItsExitReturnsToTheChoice()
    {
        LevelChoice();
        Play(1);
        // Waiting one second past the level's own time limit makes sure the timeout has fired.
        Wait(GameRuntimeData.levelMapModelInfo.levelTimeLimit + 1);
        Assert.True(StepUntil(() => Screen().Contains("Time is up!")), Screen());
        Assert.StartsWith("DeathAndResurgenceWindow", Screen());
        Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_Exit"));
        Wait(2);
        Assert.StartsWith("GameLevelChooseWindow", Screen());
        // A timed-out run records no pass.
        Assert.False(UserData.playerLevelData.playerlevelMes[Forest][0].isPass);
    }

    [Fact]
    public void TheLockedLevelAfterTheTopPassedOneOpensForDiamonds()
    {
        // Levels 0 and 1 passed leave levelID 2 open and levelID 3 locked.
        Passed(Forest, 0, 1);
        LevelChoice();
        // The cost comes from the window's static rule and is read before anything is paid.
        int before = StubServer.GetAccount("player1").DiamondNumber, cost = GameLevelChooseWindow.UnlockCost();
        Assert.Equal("", Tap("LevelShowItem#4.Button_choose"));
        Assert.DoesNotContain("DialogWindow", Screen()); // level 3 is open, not passed: no offer for level 4
        // Marks levelID 2 passed without recomputing unlocks, so levelID 3 stays locked but now
        // follows the top passed level, and its tile offers the paid unlock.
        UserData.playerLevelData.ReplacePlayerLevelData(Forest, new LevelData { levelID = 2, isPass = true, getStarNum = 1, useTime = 5000 });
        Assert.Equal("", Tap("LevelShowItem#4.Button_choose"));
        Assert.StartsWith("DialogWindow", Screen());
        // Button_0 accepts the offer.
        Assert.Equal("", Tap("DialogWindow.Button_0"));
        // The server records the paid unlock under "TraditionalForest:3" and takes the cost,
        // checked on the next lines.
        Assert.True(StepUntil(() => StubServer.GetAccount("player1").unlockedLevels.Contains("TraditionalForest:3")));
        Assert.Equal(before - cost, StubServer.GetAccount("player1").DiamondNumber);
        Assert.False(UserData.playerLevelData.playerlevelMes[Forest][3].isLock);
        Wait(1);
        Assert.Contains("  levelNum: 4\n  levelState_unlock: open\n", Screen());
    }

    [Fact]
    public void TheFirstRunOfTheFirstLevelIsTheGuideAndEndsAtTheEndPoint()
    {
        LevelChoice(guideDone: false);
        Play(1);
        Assert.True(GuideService.isGuide);
        Assert.Contains("m_guidText: Tap and hold to shoot the rope", Screen());
        // a fall in the guide: replay starts the guide again, exit goes back to the choice without its text
        for (int i = 0; i < 2; i++)
        {
            Tap("TouchControllUIWindow.rightButtonEventDown"); Tap("TouchControllUIWindow.rightButtonEventUp");
            Assert.True(StepUntil(() => Screen().StartsWith("DeathAndResurgenceWindow"), 20), Screen());
            Assert.Equal("", Tap("DeathAndResurgenceWindow.Button_" + (i == 0 ? "replay" : "Exit")));
            Wait(2);
        }
        Assert.StartsWith("GameLevelChooseWindow", Screen());
        // The guide text is cleared on exit, so a later normal run does not show it.
        Assert.Equal("", UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>().m_guidText.text);
        Play(1);
        Assert.True(GuideService.isGuide);
        Assert.Matches("timeText: 00:2[0-9]:", Screen()); // the guide's level timer
        // The same move as ReachEnd, but with only a short wait, so the guide's closing text is
        // caught before the screen changes.
        GameLogicManager.instance.player.transform.position = EndPointServer.instance.transform.position + Vector3.right * 5;
        Wait(0.1f);
        Assert.Contains("m_guidText: Well done!", Screen());
        Tap("TouchControllUIWindow.rightButtonEventDown"); Tap("TouchControllUIWindow.rightButtonEventUp"); // after the end: nothing
        Wait(5);
        // A guide run ends back at the level choice, not in a result window.
        Assert.StartsWith("GameLevelChooseWindow", Screen());
        Assert.False(GuideService.isGuide);
        // The guide is stored as done, but level 0 still has no pass.
        Assert.Equal(1, PlayerPrefs.GetInt(GuideService.DoneKey));
        Assert.False(UserData.playerLevelData.playerlevelMes[Forest][0].isPass);
    }

    [Fact]
    public void HallowmasCandlesStartTheirLevelAndAPassLightsTheCandle()
    {
        LevelChoice();
        Assert.Equal("", Tap("GameLevelChooseWindow.Button_Hallowmas"));
        Wait(1);
        // A fresh account has 0 stars and every candle gray.
        Assert.StartsWith("HallowmasWindow\n  title: Hallowmas\n  star_Text: 0\n  go_grayCandle: gray\n  go_grayCandle: gray\n", Screen());
        Assert.Equal("", Tap("CandleItems#1.Button_ClickLevel"));
        Wait(1);
        // The first candle starts a level of the Hallowmas map type, not the forest.
        Assert.Equal(Hallow, GameRuntimeData.levelMapType);
        ReachEnd();
        // Hallowmas passes use their own result window.
        Assert.StartsWith("HallowmasLevelPassWindow\n  level_Text: Level 1\n  starList0: *", Screen());
        Assert.True(UserData.playerLevelData.playerlevelMes[Hallow][0].isPass);
        // Passing Hallowmas levelID 0 unlocks levelID 1.
        Assert.False(UserData.playerLevelData.playerlevelMes[Hallow][1].isLock);
        Assert.Equal("", Tap("HallowmasLevelPassWindow.Button_back"));
        Wait(1.5f);
        // On return, the stars read 3 and the passed candle burns, while both gray overlays are
        // still present.
        Assert.StartsWith("HallowmasWindow\n  title: Hallowmas\n  star_Text: 3\n  go_fireFX: fire\n  go_grayCandle: gray\n  go_grayCandle: gray\n", Screen());
        Wait(3.5f); // the new candle's gray fades out, the passed one is lit
        Assert.StartsWith("HallowmasWindow\n  title: Hallowmas\n  star_Text: 3\n  go_fireFX: fire\n  go_grayCandle: gray\n", Screen());
        Assert.Equal("", Tap("HallowmasWindow.Button_back"));
        Wait(1);
        Assert.StartsWith("GameLevelChooseWindow", Screen());
    }
}
