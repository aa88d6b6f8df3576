// Skins and trails in the role change window, their unlock kinds and the saved choices.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the role change window end to end against the stub server. Each test seeds unlocks or a
/// diamond balance, opens the window from the lobby, taps skin or trail items, then checks the
/// rendered screen text and the saved choice. Diamond items go through a buy button and a confirm
/// dialog. Their unlock arrives only after a server round trip, so those tests poll with StepUntil
/// before checking balances. The other unlock kinds (stars, ads, gem pieces, event levels, sharing)
/// are checked through the hint text shown when a choice is refused.
/// </summary>
public class RoleTests : GameTest
{
    /// <summary>
    /// Turning the server on lets the tests set and read the "player1" account through StubServer
    /// alongside the local UserData.
    /// </summary>
    protected override bool UseServer => true;

    /// <summary>
    /// Opens the role window with a chosen diamond balance; the default of 110 sits between the 50
    /// and 800 diamond skin prices, so one price shows as affordable and one does not.
    /// </summary>
    string RoleWindow(int diamonds = 110)
    {
        // The balance is edited before InLobby signs in, which is why the window shows the server
        // value and not a local one.
        StubServer.EditAccount("player1", a => a.DiamondNumber = diamonds);
        InLobby();
        // An empty string from Tap is what every test here treats as a successful tap.
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_roleChange"));
        Wait(2);
        string screen = Screen();
        // The screen dump starts with the name of the top window and a newline, so this proves the
        // role window is in front.
        Assert.StartsWith("RoleChangeWindow\n", screen);
        return screen;
    }

    /// <summary>
    /// Reads the unlock state from the controller singleton directly, independent of what the
    /// window shows.
    /// </summary>
    static bool Unlocked(PlayerPartType t, int id) => PlayerPartUnlockDataController.Instance.IsUnlock(t, id);

    /// <summary>
    /// Taps an item whose choice is refused and returns the screen while the hint is up.
    /// </summary>
    string Hint(string tap)
    {
        Assert.Equal("", Tap(tap));
        // 0.3 s is enough for the hint to appear but short of its closing.
        Wait(0.3f);
        string screen = Screen();
        // Without this wait, a following Hint call could read the previous hint's text instead of
        // its own.
        Wait(5); // the hint closes
        return screen;
    }

    [Fact]
    public void RoleWindowShowsTheSkinsStarsDiamondsAndPreviewsTheSavedSkin()
    {
        string screen = RoleWindow();
        Assert.Contains("  starNum_Text: 0\n", screen);
        Assert.Contains("  showDiamondNumberText: 110\n", screen);
        // With 0 stars and 110 diamonds, the star skin reads red 0/15, the 50-diamond skin green
        // 110/50 (110 ≥ 50), and the 800-diamond skin red 110/800.
        Assert.Contains("  starNumber_Text: <color=red>0</color>/15\n  UnlockCoin_Star_OBJ: star\n", screen);
        Assert.Contains("  starNumber_Text: <color=green>110</color>/50\n  UnlockCoin_Diamond_OBJ: diamond\n", screen);
        Assert.Contains("  starNumber_Text: <color=red>110</color>/800\n", screen);
        Assert.Equal(1, MultiplayerObjectManager.GetSavePlayerID());
        // A fresh account starts with skin 1, trail 0 and head icon 0 unlocked, and skin 1 saved
        // as the choice.
        Assert.True(Unlocked(PlayerPartType.RoleSkin, 1) && Unlocked(PlayerPartType.TrailEffect, 0) && Unlocked(PlayerPartType.HeadIcon, 0));
        GameObject preview = MultiplayerObjectManager.GetPlayerObject(1);
        Assert.NotNull(preview.GetComponentInChildren<Player>());
        Assert.Equal(2314f, preview.transform.position.x);
        Assert.True(GameObject.Find("RoleChangeCamera/HangPoint") != null);
    }

    [Fact]
    public void ChoosingAnUnlockedSkinSavesIt()
    {
        // The unlock is made before the window opens, so item 4 is built as choosable.
        PlayerPartUnlockDataController.Instance.Unlock(PlayerPartType.RoleSkin, 4);
        RoleWindow();
        Tap("RoleChangeItem#4.Button_Choose");
        Assert.Equal(4, MultiplayerObjectManager.GetSavePlayerID());
        Assert.Equal(4, UserData.characterID);
        // Choosing any unlocked skin overwrites the saved id; switching back to 1 shows the save
        // is not one-way.
        Tap("RoleChangeItem#1.Button_Choose");
        Assert.Equal(1, MultiplayerObjectManager.GetSavePlayerID());
    }

    [Fact]
    public void BuyingADiamondSkinUnlocksItThroughTheServer()
    {
        RoleWindow();
        // Choosing a locked diamond skin only shows its price on the buy button; the saved id
        // stays 1 until the purchase completes.
        Tap("RoleChangeItem#3.Button_Choose");
        Assert.Contains("  button_buy_Text: X50\n", Screen());
        Assert.Equal(1, MultiplayerObjectManager.GetSavePlayerID());
        Tap("RoleChangeWindow.Button_buy");
        Assert.Contains("  m_costDiamondNum: X50\n", Screen());
        Tap("RoleChange_UnlockDialog.Button_dialog_Yes");
        // The unlock lands only after the server answers, so the test polls instead of asserting
        // at once.
        Assert.True(StepUntil(() => Unlocked(PlayerPartType.RoleSkin, 3)));
        Wait(0.5f);
        // 110 − 50 = 60, and the same balance must reach both the local data and the server
        // account.
        Assert.Equal(60, UserData.DiamondNumber);
        Assert.Equal(60, StubServer.GetAccount("player1").DiamondNumber);
        Assert.Equal(3, MultiplayerObjectManager.GetSavePlayerID());
        Assert.Contains("  showDiamondNumberText: 60\n", Screen());
    }

    [Fact]
    public void TooFewDiamondsShowTheHintAndNoBuyButton()
    {
        // 40 diamonds is below the 50 price, so the choice yields the hint and no buy button.
        RoleWindow(40);
        string screen = Hint("RoleChangeItem#3.Button_Choose");
        Assert.Contains("Not enough diamonds", screen);
        Assert.DoesNotContain("button_buy_Text", screen);
        Assert.False(Unlocked(PlayerPartType.RoleSkin, 3));
    }

    [Fact]
    public void StarAdPieceAndShareSkinsFollowTheirRules()
    {
        RoleWindow();
        Assert.Contains("Locked", Hint("RoleChangeItem#2.Button_Choose"));
        Assert.Contains("No ad available now", Hint("RoleChangeItem#4.Button_Choose"));
        Assert.Contains("Collect the gem pieces of level 10 to unlock", Hint("RoleChangeItem#5.Button_Choose"));
        Assert.Contains("Pass Hallowmas level 2 to unlock", Hint("RoleChangeItem#6.Button_Choose"));
        Assert.Contains("Like us on Facebook to unlock", Hint("RoleChangeItem#7.Button_Choose"));
        // None of the refused choices above changed the saved skin.
        Assert.Equal(1, MultiplayerObjectManager.GetSavePlayerID());

        // With ad_count set, the same ad skin that just gave "No ad available now" is unlocked and
        // selected by a single tap.
        PlayerPrefs.SetInt("ad_count", 3);
        Tap("RoleChangeItem#4.Button_Choose");
        Assert.True(Unlocked(PlayerPartType.RoleSkin, 4));
        Assert.Equal(4, MultiplayerObjectManager.GetSavePlayerID());

        // Five forest levels with 3 stars each give 5 × 3 = 15 stars, exactly the /15 the star
        // skin asks for.
        for (int i = 1; i <= 5; i++)
            UserData.playerLevelData.ReplacePlayerLevelData(LevelMapType.TraditionalForest, new LevelData { levelID = i, isPass = true, getStarNum = 3 });
        // Leaving and reopening the window makes it show the new star total; skin 2 is then
        // unlocked and choosable.
        Key("Escape");
        Wait(2);
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_roleChange"));
        Wait(2);
        Assert.Contains("  starNum_Text: 15\n", Screen());
        Assert.True(Unlocked(PlayerPartType.RoleSkin, 2));
        Tap("RoleChangeItem#2.Button_Choose");
        Assert.Equal(2, MultiplayerObjectManager.GetSavePlayerID());
    }

    [Fact]
    public void TrailPanelBuysAndSavesTrails()
    {
        RoleWindow();
        // Opens the trail panel; trail items are numbered one above their trail ids (item #2 is
        // trail 1, item #3 is trail 2).
        Tap("RoleChangeWindow.Button_ContentOpen_left");
        Assert.Contains("Not enough diamonds", Hint("TrailChangeItem#7.Button_Choose"));
        Assert.Contains("No ad available now", Hint("TrailChangeItem#3.Button_Choose"));
        Assert.Contains("Pass Hallowmas level 3 to unlock", Hint("TrailChangeItem#5.Button_Choose"));
        Tap("TrailChangeItem#2.Button_Choose");
        Tap("RoleChangeWindow.Button_buy");
        Tap("RoleChange_UnlockDialog.Button_dialog_Yes");
        Assert.True(StepUntil(() => Unlocked(PlayerPartType.TrailEffect, 1)));
        Assert.Equal(1, PlayerPrefs.GetInt("useTrailID", 0));
        // Buying trail 1 cost 110 − 80 = 30 diamonds, while item #7 was refused at the same 110.
        Assert.Equal(80, UserData.DiamondNumber);
        PlayerPrefs.SetInt("ad_count", 2);
        Tap("TrailChangeItem#3.Button_Choose");
        Assert.Equal(2, PlayerPrefs.GetInt("useTrailID", 0));
        Restart(); // the bought trail is kept and the run's player wears the saved one
        Wait(1);
        Assert.True(Unlocked(PlayerPartType.TrailEffect, 1));
        Assert.NotNull(GameLogicManager.instance.Player.transform.Find("trail"));
    }

    [Fact]
    public void EscapeGoesBackToTheLobbyWithTheChosenSkin()
    {
        // The share skin is unlocked directly, so it can be chosen without its social condition.
        PlayerPartUnlockDataController.Instance.Unlock(PlayerPartType.RoleSkin, 7);
        RoleWindow();
        Tap("RoleChangeItem#7.Button_Choose");
        Key("Escape");
        Wait(2);
        Assert.StartsWith("ShowPlayModelWindow\n", Screen());
        GameObject player = MultiplayerObjectManager.GetPlayerObject(7);
        // Back in the lobby, the chosen skin's player object is moved to the lobby spot and skin
        // 1's preview object is gone.
        Assert.Equal(new Vector3(600, 690, 0), player.transform.position);
        Assert.Null(MultiplayerObjectManager.GetPlayerObject(1));
        Assert.True(cameraServer.instance.gameObject.activeSelf);
        // The lobby player under the chosen skin is the same Player the game logic holds, so the
        // next run uses it.
        Assert.Same(player.GetComponentInChildren<Player>(), GameLogicManager.instance.Player);
    }
}
