// Ads, free diamonds, the daily chest and the lucky wheel, from the start through the host.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the ad rewards through the running game against StubServer, then checks both the screen
/// dump and the server account. Each test signs in with its own account id, so the server diamonds
/// start fresh; the numbers assume a start of 100, which is 105 after one 5-diamond reward. To
/// reach states that a normal day would not, the tests write straight into AdManager's config
/// dictionaries (mes, mes_luck) and into PlayerPrefs: a placement switched off, counters reset,
/// equal wheel odds. Shows and StepUntil step the engine frame by frame until the text appears or
/// the time runs out.
/// </summary>
public class AdsTests : GameTest
{
    protected override bool UseServer => true;
    /// <summary>
    /// The lobby placement's keys are built on this prefix: the PlayerPrefs keys cd and cishu, and
    /// the config key kaiguan.
    /// </summary>
    const string Ad = "main_mfjls_";
    static AdManager Ads => AdManager.GetInstence();

    /// <summary>
    /// Returns false once the seconds pass without the text; callers chain two calls with
    /// &amp;&amp;, so the second runs only after the first succeeded.
    /// </summary>
    bool Shows(string text, double seconds = 10) => StepUntil(() => Screen().Contains(text), seconds);
    /// <summary>
    /// Reads the server account, not UserData, so the test checks what the server actually
    /// credited.
    /// </summary>
    static int Diamonds(string account) => StubServer.GetAccount(account).DiamondNumber;

    [Fact]
    public void FreeDiamondsInTheLobbyThenTheCooldownThenTheDailyLimit()
    {
        InLobby("ad1");
        Tap("ShowPlayModelWindow.Button_playAD");
        // Passing the screen dump as the message prints the whole screen when the check fails.
        Assert.True(Shows("  diamondText: 105") && Shows("  content_Text: You got 5 diamonds"), Screen());
        Assert.Equal(105, Diamonds("ad1"));
        Wait(1.1f);
        // The regex allows 30 or 29 because the 1.1 s wait can straddle a tick of the countdown.
        Assert.Matches(new Regex("playAD_text: 00:(30|29)"), Screen());
        Tap("ShowPlayModelWindow.Button_playAD");
        Assert.True(Shows("  content_text: 该功能冷却中"), Screen());
        Tap("DialogWindow.Button_0");
        // Clearing cd ends the cooldown. With cishu at 0 the next tap gives a different hint and
        // no reward, so here 0 means no views left for today.
        PlayerPrefs.SetInt(Ad + "cd", 0);
        PlayerPrefs.SetInt(Ad + "cishu", 0);
        Tap("ShowPlayModelWindow.Button_playAD");
        Assert.True(Shows("  content_text: 今日已达上限"), Screen());
        Tap("DialogWindow.Button_0");
        Ads.mes[Ad + "kaiguan"] = 0; // the ad configuration switches the placement off
        // The switch still gives its own hint while cishu is 0, so the placement's on/off switch
        // is checked before the daily count.
        Tap("ShowPlayModelWindow.Button_playAD");
        Assert.True(Shows("  content_text: 功能维护中"), Screen());
        Wait(1);
        // The extra second lets any late server credit land; the count stays 105, so none of the
        // three refused taps paid out.
        Assert.Equal(105, Diamonds("ad1"));
    }

    [Theory]
    [InlineData("MainMenuWindow.Button_playAD")]
    [InlineData("DiamondStoreWindow.DiamindShopAD")]
    public void FreeDiamondsFromTheEndlessLobbyAndTheDiamondStore(string tap)
    {
        InLobby("ad2");
        // The endless lobby window is opened directly through UIManager; the diamond store is
        // opened through its lobby button.
        if (tap.StartsWith("Main")) UIManager.Instance.OpenWindow<MainMenuWindow>();
        else Tap("ShowPlayModelWindow.Button_DiamondShop");
        Wait(0.5f);
        // Tap must return an empty string; any other text fails the test and shows that text.
        Assert.Equal("", Tap(tap));
        Assert.True(Shows("  content_Text: You got 5 diamonds"), Screen());
        // Polled, because the server credit can arrive after the reward popup.
        Assert.True(StepUntil(() => Diamonds("ad2") == 105));
        Wait(1.1f);
        // The label is read from the cached window that this case opened, so both entry points are
        // checked against the same countdown.
        string cooldown = tap.StartsWith("Main") ? UIManager.Instance.GetUIWindowInCache<MainMenuWindow>().playAD_text.text
            : UIManager.Instance.GetUIWindowInCache<DiamondStoreWindow>().playAD_text.text;
        Assert.Matches("^00:(30|29)$", cooldown); // the window's own label, as the lobby shows it
    }

    [Fact]
    public void DailyChestDoublesOnceAndIsClaimedOnExit()
    {
        InLobby("ad3");
        Tap("ShowPlayModelWindow.Click_diamond_chest_button");
        // The chest's first grant is 10; doubling must turn it into 20, and only once.
        Assert.True(Shows("  diamond_chest_info: 恭喜你获得精灵石*10"), Screen());
        Tap("ShowPlayModelWindow.Click_diamond_chest_double");
        Assert.True(Shows("  diamond_chest_double: 已翻倍") && Shows("精灵石*20"), Screen());
        // A second double tap on the same chest must leave the amount at 20.
        Tap("ShowPlayModelWindow.Click_diamond_chest_double");
        Wait(0.5f);
        Assert.Contains("精灵石*20", Screen());
        Tap("ShowPlayModelWindow.Click_diamond_chest_exit");
        // 100 start plus the doubled 20 gives 120, and it appears only after exit, so the reward
        // is claimed on closing and not on opening.
        Assert.True(Shows("  diamondText: 120"), Screen());
        Assert.DoesNotContain("diamond_chest_info", Screen());
        Assert.Equal(120, Diamonds("ad3"));
        Tap("ShowPlayModelWindow.Click_diamond_chest_button");
        // Reopening the same day shows the same daily-limit hint as the lobby placement.
        Assert.True(Shows("今日已达上限"), Screen());
    }

    [Fact]
    public void LuckyWheelGivesOneSpinADayAndItsPrize()
    {
        InLobby("ad4");
        Assert.True(Shows("  txt_luck: Lucky wheel"), Screen());
        Tap("ShowPlayModelWindow.OpenLuck");
        // The wheel opens with exactly one spin for the day.
        Assert.True(Shows("  txt_ite_5: a new head icon") && Shows("  txt_time: 1"), Screen());
        Assert.Contains("  txt_ite_0: 10 diamonds", Screen());
        Tap("LuckWindow.Btn_arrow_click");
        Assert.True(Shows("  txt_time: 0"), Screen());
        // The optional group drops a leading phrase when one is present, so hint is the bare prize
        // description either way.
        string hint = Regex.Match(Screen(), "content_Text: (?:你获得了)?(.*)").Groups[1].Value;
        // mes_luck is keyed "1" to "6"; Single fails if no prize, or more than one, has this
        // description.
        var prize = Enumerable.Range(1, 6).Select(i => (Dictionary<string, object>)Ads.mes_luck[i.ToString()])
            .Single(p => p["des"].ToString() == hint);
        int item = (int)prize["item"], num = (int)prize["num"];
        // Item 100 adds num diamonds to the server account. Item 10000 or above unlocks a part
        // numbered item % 10000: a trail from 30000 up, otherwise a head icon, so 30003 is trail 3
        // and 10005 is head icon 5.
        if (item == 100) Assert.True(StepUntil(() => Diamonds("ad4") == 100 + num));
        else if (item >= 10000)
            Assert.True(Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(item >= 30000 ? PlayerPartType.TrailEffect : PlayerPartType.HeadIcon, item % 10000));
        // Six seconds let the spin finish before the second tap, which must be refused for lack of
        // spins.
        Wait(6);
        Tap("LuckWindow.Btn_arrow_click");
        Assert.True(Shows("  content_Text: 抽奖次数已用完"), Screen());
        for (int i = 1; i <= 6; i++) ((Dictionary<string, object>)Ads.mes_luck[i.ToString()])["rate"] = 1; // equal odds
        // Any stops at the first spin whose popup names the 10-diamond prize. There are at most 60
        // spins, and AddLuckNum(1) refills one spin before each, so the spin counter never blocks
        // a spin.
        Assert.True(Enumerable.Range(0, 60).Any(_ =>
        {
            Ads.AddLuckNum(1);
            Tap("LuckWindow.Btn_arrow_click");
            Wait(4.5f);
            return Screen().Contains("  content_Text: 你获得了10 diamonds"); // the first prize comes up too
        }), Screen());
        Tap("LuckWindow.Btn_Back");
        Wait(1.5f);
        Assert.DoesNotContain("txt_luck", Screen());
    }

    [Fact]
    public void GamesEarnSpinsUpToTheDailyMaximum()
    {
        InLobby("ad5");
        // A fresh account has one spin at sign-in.
        Assert.Equal(1, Ads.GetLuckNum());
        for (int game = 1; game <= 12; game++)
        {
            Ads.LuckStartGame();
            // Integer division adds one spin for every three games, capped at three extra. Games 1
            // and 2 give 1, game 3 gives 2, game 9 gives 4, and game 12 gives 1 + min(4, 3) = 4.
            Assert.Equal(1 + Math.Min(game / 3, 3), Ads.GetLuckNum());
        }
        Assert.True(Shows("  content_Text: 获得1次转盘次数"), Screen());
    }

    [Fact]
    public void InterstitialsAfterRunsCountAndCoolDownSilently()
    {
        InLobby("ad7");
        ADRewardService.PlayInterstitialADInLevel();
        Wait(0.5f);
        // After one in-level interstitial, this counter reads 9.
        Assert.Equal(9, PlayerPrefs.GetInt("main_gqcp_cishu", 0));
        ADRewardService.PlayInterstitialADInLevel();
        ADRewardService.PlayInterstitialADInEndless();
        Wait(0.5f);
        // A second call right after leaves both counters unchanged, so a call during the cooldown
        // is neither shown nor counted.
        Assert.Equal(9, PlayerPrefs.GetInt("main_gqcp_cishu", 0));
        Assert.Equal(9, PlayerPrefs.GetInt("main_wjcp_cishu", 0));
        // Unlike the lobby placement, the refusal opens no dialog.
        Assert.DoesNotContain("DialogWindow", Screen());
    }
}
