// The start opens the lobby, the control-mode chooser on a first run, the settings and the back key.
using Xunit;

public class FoundationTests : GameTest
{
    protected override bool UseServer => true;

    [Fact]
    public void LobbyShowsThePlayersNameDiamondsAndStamina()
    {
        string screen = InLobby();
        Assert.Contains("  nameText: Runner_pla\n", screen); // the server's nickname, cut to 10 characters
        Assert.Contains("  diamondText: " + StubServer.StartDiamonds + "\n", screen);
        Assert.Contains("  StaminaValue: 10\n", screen); // the config's maximum on a first start
    }

    [Fact]
    public void ControlModeChooserOpensOnAFirstRunOnly()
    {
        Assert.StartsWith("ControlModelChooseWindow\n", InLobby(controls: null));
        Assert.Equal("", Tap("ControlModelChooseWindow.Button_NormalMode"));
        Wait(1);
        Assert.DoesNotContain("ControlModelChooseWindow", Screen());
        Assert.Equal(OperationModle.normal, UserData.operationModle);

        Restart();
        string screen = InLobby(controls: null);
        Assert.StartsWith("ShowPlayModelWindow\n", screen);
        Assert.DoesNotContain("ControlModelChooseWindow", screen);
        Assert.Equal(OperationModle.normal, UserData.operationModle);
    }

    [Fact]
    public void OptionOpensSettingsAndEscapeClosesThem()
    {
        InLobby();
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_option"));
        Wait(1);
        Assert.StartsWith("SettingWindow\nShowPlayModelWindow\n", Screen());
        Key("Escape");
        Wait(1);
        Assert.StartsWith("ShowPlayModelWindow\n", Screen());
    }
}
