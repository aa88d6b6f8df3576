// Settings (sound switches, controls), logout and sign-in again, and the head icon.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the settings window opened from the lobby: sound switches kept in PlayerPrefs across
/// Restart, the control mode choice and how the HUD lays out its buttons for each mode, logout
/// followed by a fresh sign-in that reloads the account from the stub server, and the head icon
/// window. Settings opens the window and asserts it is on top; PlayALevel goes from there to the
/// first level's run and returns the cached HUD window for inspection.
/// </summary>
public class SettingsTests : GameTest
{
    protected override bool UseServer => true;

    string Settings()
    {
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_option"));
        Wait(1);
        string screen = Screen();
        Assert.StartsWith("SettingWindow\n", screen);
        return screen;
    }

    [Fact]
    public void MusicAndSoundSwitchOffAndOnAndTheChoiceSurvivesARestart()
    {
        InLobby();
        // A fresh account has neither switch closed.
        Assert.DoesNotContain("closed", Settings());
        Tap("SettingWindow.Button_music");
        Tap("SettingWindow.Button_sfx");
        Assert.Contains("  closedMusic: music closed\n  closedSFX: sound closed\n", Screen());
        // GetSwitchSound returns true while a sound type is switched off, as the later false after
        // reopening music shows.
        Assert.True(AudioManager.Instance.GetSwitchSound(SoundType.Music) && AudioManager.Instance.GetSwitchSound(SoundType.SFX));

        Restart();
        InLobby();
        // After Restart, music is still closed, so the choice was saved.
        Assert.Contains("closedMusic: music closed", Settings());
        Tap("SettingWindow.Button_music");
        string screen = Screen();
        Assert.DoesNotContain("closedMusic", screen);
        // Reopening music leaves the sound effects switch closed.
        Assert.Contains("closedSFX", screen);
        Assert.False(AudioManager.Instance.GetSwitchSound(SoundType.Music));
    }

    [Fact]
    public void ControlChoiceIsSavedAndTheHudLaysOutItsButtons()
    {
        PlayerPrefs.SetInt(GuideService.DoneKey, 1);
        // Signs in with simple mode already chosen, so the test switches to normal mode first.
        InLobby(controls: "Button_SimpleMode");
        Settings();
        Tap("SettingWindow.Button_Control");
        Wait(1);
        Assert.StartsWith("ControlModelChooseWindow\n", Screen());
        Tap("ControlModelChooseWindow.Button_NormalMode");
        Wait(1);
        // Normal mode saves 1 and simple mode 0; −1 would mean nothing was saved.
        Assert.Equal(1, PlayerPrefs.GetInt("OperationModle", -1));
        Assert.StartsWith("SettingWindow\n", Screen());
        TouchControllUIWindow hud = PlayALevel();
        Assert.True(hud.m_buttonAnims[0].gameObject.activeSelf);
        // In normal mode the first button shows and the third is anchored at (1, 0); simple mode
        // hides the first and anchors the third at (0, 0).
        Assert.Equal(new Vector2(1, 0), hud.m_buttonAnims[2].GetComponent<RectTransform>().anchorMin);

        Tap("TouchControllUIWindow.Button_pause false");
        Tap("TouchControll_PauseUI.Button_exit");
        Wait(2);
        Key("Escape"); // the level choice back to the lobby
        Wait(1);
        Settings();
        Tap("SettingWindow.Button_Control");
        Tap("ControlModelChooseWindow.Button_SimpleMode");
        Assert.Equal(0, PlayerPrefs.GetInt("OperationModle", -1));
        hud = PlayALevel();
        Assert.False(hud.m_buttonAnims[0].gameObject.activeSelf);
        Assert.Equal(Vector2.zero, hud.m_buttonAnims[2].GetComponent<RectTransform>().anchorMin);
    }

    /// <summary>From the settings over the lobby: the first level's run; its HUD.</summary>
    TouchControllUIWindow PlayALevel()
    {
        // Escape closes the settings and returns to the lobby before the level mode is opened.
        Key("Escape");
        Tap("ShowPlayModelWindow.Button_levelGameModel");
        Wait(2);
        Tap("LevelShowItem#1.Button_choose");
        Tap("GameLevelChooseWindow.Button_play");
        Wait(1.5f);
        Assert.Contains("TouchControllUIWindow\n", Screen());
        return UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
    }

    [Fact]
    public void LogoutShowsLoginWindowAndSigningInBringsTheLobbyBack()
    {
        InLobby();
        Settings();
        Tap("SettingWindow.Button_logout");
        Wait(1);
        Assert.StartsWith("LoginWindow\n", Screen());
        Assert.False(UserData.IsLoginSucess);
        Wait(2);
        // The login flag is still false 2 s later, so logout is not undone by an automatic
        // sign-in.
        Assert.False(UserData.IsLoginSucess);
        // Changing the server balance while logged out proves the lobby reloads it at sign-in: it
        // must show 321.
        StubServer.EditAccount("player1", a => a.DiamondNumber = 321);
        Assert.Equal("", Tap("LoginWindow.Button_Login"));
        Assert.True(StepUntil(() => UserData.IsLoginSucess && Screen().StartsWith("ShowPlayModelWindow\n")), Screen());
        Wait(1);
        string screen = Screen();
        Assert.DoesNotContain("LoginWindow", screen);
        Assert.Contains("  diamondText: 321\n", screen);
    }

    [Fact]
    public void HeadIconWindowChoosesAnUnlockedIconForTheLobby()
    {
        InLobby();
        PlayerPartUnlockDataController.Instance.Unlock(PlayerPartType.HeadIcon, 2);
        Assert.Equal("", Tap("ShowPlayModelWindow.Button_headIcon"));
        Wait(1);
        string screen = Screen();
        Assert.StartsWith("PlayerHeadIconWindow\n", screen);
        // Icon 0 is in use, icon 1 is locked, and icon 2 (unlocked above) is available but unused.
        Assert.Contains("  state: 0 in use\n  state: 1 locked\n  state: 2\n", screen);
        Tap("PlayerHeadIconWindow.Button_Choose 1");
        Wait(0.3f);
        Assert.Contains("Locked", Screen());
        // A tap on a locked icon saves nothing; −1 is the default meaning no saved icon.
        Assert.Equal(-1, PlayerPrefs.GetInt("HeadIconUse", -1));
        Tap("PlayerHeadIconWindow.Button_Choose 2");
        Wait(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("HeadIconUse", -1));
        // A successful choice closes the window and the lobby shows head_2.
        Assert.DoesNotContain("PlayerHeadIconWindow", Screen());
        var lobby = UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>();
        Assert.Equal("head_2", lobby.headIconImage.sprite.texture.name);
    }
}
