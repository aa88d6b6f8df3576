// The stand-in server, the device's sign-in and the network layer, through LogoShow and the host.
using System.Text.Json.Nodes;
using GALMETOR;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs sign-in and the network layer from a cold start. Each test chooses its account through the
/// GAME_ACCOUNT_ID environment variable before stepping the engine, then waits until UserData
/// reports login and the lobby is on screen. StubServer is prepared beforehand, with EditAccount or
/// with raw Handle messages told apart by MC, so the client meets an existing account, pending
/// awards, or with Stop no server at all. Restart runs startup again inside the same test, so two
/// launches on one day can be compared.
/// </summary>
public class NetworkTests : GameTest
{
    protected override bool UseServer => true;

    /// <summary>Signs in as account without taking today's sign-in: the lobby, perhaps under SignInWindow.</summary>
    void SignedIn(string account)
    {
        // Must be set before the engine is stepped, since sign-in happens during those steps.
        Environment.SetEnvironmentVariable("GAME_ACCOUNT_ID", account);
        Assert.True(StepUntil(() => UserData.IsLoginSucess && Screen().Contains("ShowPlayModelWindow")), Screen());
    }

    [Fact]
    public void StartChecksResourcesThenTheLobbyShowsTheServersNicknameAndDiamonds()
    {
        // A sign-in date of today means no sign-in window, so only the lobby shows the 77
        // diamonds.
        StubServer.EditAccount("alice", a => { a.signInDate = StubServer.Today; a.DiamondNumber = 77; });
        Environment.SetEnvironmentVariable("GAME_ACCOUNT_ID", "alice");
        var progress = new HashSet<string>(); // the resource check's texts
        Assert.True(StepUntil(() =>
        {
            // The check's text is sampled every frame, because each state may show for only a few
            // frames.
            foreach (var ui in Engine.SceneObjects.Select(g => g.GetComponent<updateServiceUI>()).Where(u => u != null)) progress.Add(ui.progressState_Text.text);
            return UserData.IsLoginSucess && Screen().Contains("ShowPlayModelWindow");
        }), Screen());
        // Superset passes when both texts were seen at least once, whatever other texts also
        // appeared.
        Assert.Superset(new HashSet<string> { "Checking for new resources...", "Downloading resources 0/1" }, progress);
        Assert.True(StepUntil(() => Screen().Contains("  diamondText: 77")), Screen());
        Assert.Equal("Runner_alice", UserData.nickName);
        Assert.Contains("  nameText: Runner_ali", Screen()); // the lobby cuts names to 10 characters
        // The resource check leaves version 2 and the downloaded notice file in DataPath.
        Assert.Equal("2", File.ReadAllText(Path.Combine(DataPath, "versionInfo.txt")).Trim());
        Assert.True(File.Exists(Path.Combine(DataPath, "res/notice.txt")));
    }

    [Fact]
    public void FirstSignInOfTheDayOpensSignInWindowOnce()
    {
        SignedIn("bob");
        Assert.True(StepUntil(() => Screen().Contains("  T_diamondNum: " + StubServer.SignInDiamonds)), Screen());
        // The sign-in reward is shown but not yet credited: the lobby still shows StartDiamonds.
        Assert.True(StepUntil(() => Screen().Contains("  diamondText: " + StubServer.StartDiamonds)), Screen());
        // Closing the window is what credits the reward, on the server and in the lobby label.
        Assert.Equal("", Tap("SignInWindow.Button_close"));
        int expected = StubServer.StartDiamonds + StubServer.SignInDiamonds;
        Assert.True(StepUntil(() => !Screen().Contains("SignInWindow") && Screen().Contains("  diamondText: " + expected)), Screen());
        Assert.Equal(expected, StubServer.GetAccount("bob").DiamondNumber);

        // A second launch on the same day, with the reward already taken, must not offer it again.
        Restart();
        SignedIn("bob");
        Assert.True(StepUntil(() => Screen().Contains("  diamondText: " + expected)), Screen());
        // The extra two seconds make sure the window does not open late.
        Wait(2);
        Assert.DoesNotContain("SignInWindow", Screen());
    }

    [Fact]
    public void AnEndlessTopSpotWaitsInDiamondRewardsWindowUntilItCloses()
    {
        // carol takes level 1's top spot from dave (credited with the settlement), and the endless top spot (pending)
        foreach (var id in new[] { "dave", "carol" }) StubServer.Handle(new JsonObject { ["MC"] = 1, ["UID"] = id });
        StubServer.Handle(new JsonObject { ["MC"] = 13, ["ID"] = "dave", ["levelID"] = 1, ["useTime"] = 40, ["getStarNum"] = 2 });
        // MC 13 sends level results: carol's 30 beats dave's 40 on levelID 1, so she takes the top
        // spot, and that award is credited with this settlement.
        StubServer.Handle(new JsonObject { ["MC"] = 13, ["ID"] = "carol", ["levelID"] = 1, ["useTime"] = 30, ["getStarNum"] = 3 });
        // MC 14 sends an endless score, so carol's endless top spot stays pending until her client
        // collects it.
        StubServer.Handle(new JsonObject { ["MC"] = 14, ["ID"] = "carol", ["score"] = 900 });
        // Only the level award is counted yet, because the endless award waits in
        // DiamondRewardsWindow.
        int before = StubServer.StartDiamonds + StubServer.LevelTopAward;
        Assert.Contains("  diamondText: " + before + "\n", InLobby("carol"));
        Assert.True(StepUntil(() => Screen().Contains("  all_DiamondNumberText: X" + StubServer.EndlessTopAward)), Screen());
        Assert.Equal("", Tap("DiamondRewardsWindow.Button_close"));
        // The endless award reaches the lobby label only once the window is closed.
        Assert.True(StepUntil(() => !Screen().Contains("DiamondRewardsWindow") && Screen().Contains("  diamondText: " + (before + StubServer.EndlessTopAward))), Screen());
    }

    [Fact]
    public void ServerStoppedShowsTheHintOnceAndNetworkTapsOpenNothing()
    {
        // Stopped before Restart, so the whole startup runs without a server.
        StubServer.Stop();
        Restart();
        string hint = UILangLocalManager.GetText("FaildToConnectServer");
        int shows = 0;
        bool shown = false;
        // Over 600 frames, only frames where the hint appears after being absent are counted, so a
        // hint that stays counts once and one that reappears counts again.
        for (int i = 0; i < 600; i++)
        {
            Engine.Step();
            bool now = Screen().Contains(hint);
            if (now && !shown) shows++;
            shown = now;
        }
        Assert.Equal(1, shows);
        Assert.Equal(NetworkState.FaildToConnect, NetworkManager.Instance.networkState);
        // The tap itself succeeds, but with the connection failed it must open no store.
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_Stamina"));
        Wait(1);
        Assert.DoesNotContain("StaminaStoreWindow", Screen());
    }
}
