// Issue 2: the start opens the lobby, the control-mode chooser on a first run, the settings and the back key.
using Xunit;

public class FoundationTests : GameTest
{
    protected override bool UseServer => true;

    string Lobby()
    {
        StubServer.EditAccount("player1", a => a.signInDate = StubServer.Today); // no daily sign-in window
        Assert.True(StepUntil(() => UserData.IsLoginSucess && Screen().Contains("ShowPlayModelWindow")), Screen());
        Wait(1);
        return Screen();
    }

    [Fact]
    public void LobbyShowsThePlayersNameDiamondsAndStamina()
    {
        string screen = Lobby();
        Assert.NotEqual("", UserData.nickName);
        string name = UserData.nickName;
        Assert.Contains("  nameText: " + (name.Length > 10 ? name.Substring(0, 10) : name) + "\n", screen);
        Assert.Contains("  diamondText: " + UserData.DiamondNumber + "\n", screen);
        Assert.Contains("  StaminaValue: " + UserData.Stamina + "\n", screen);
    }

    [Fact]
    public void ControlModeChooserOpensOnAFirstRunOnly()
    {
        Assert.StartsWith("ControlModelChooseWindow\n", Lobby());
        Assert.Equal("", Tap("ControlModelChooseWindow.Button_NormalMode"));
        Wait(1);
        Assert.DoesNotContain("ControlModelChooseWindow", Screen());
        Assert.Equal(OperationModle.normal, UserData.operationModle);

        Restart();
        string screen = Lobby();
        Assert.StartsWith("ShowPlayModelWindow\n", screen);
        Assert.DoesNotContain("ControlModelChooseWindow", screen);
        Assert.Equal(OperationModle.normal, UserData.operationModle);
    }

    [Fact]
    public void OptionOpensSettingsAndEscapeClosesThem()
    {
        Lobby();
        Tap("ControlModelChooseWindow.Button_SimpleMode");
        Wait(1);
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_option"));
        Wait(1);
        Assert.StartsWith("SettingWindow\nShowPlayModelWindow\n", Screen());
        Key("Escape");
        Wait(1);
        Assert.StartsWith("ShowPlayModelWindow\n", Screen());
    }

    [Fact]
    public void TapReportsAMissingTargetOrAFailure()
    {
        Lobby();
        Assert.StartsWith("no active", Tap("PVPMatchWindow.Button_Exit"));
        Assert.StartsWith("no type", Tap("NoSuchWindow.Button_Exit"));
        Assert.StartsWith("no method", Tap("ShowPlayModelWindow.NoSuchMethod"));
    }
}
