// Stamina, the stamina store and the diamond store, from the start through the host.
using System.Globalization;
using System.Text.RegularExpressions;
using com.unity3d.player;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the stores and the stamina rules against the stub server, with a separate account per test
/// (st1 to st5) so balances never carry over between tests. Shows polls the screen dump for a text.
/// Saved writes a stamina count and a last recovery time to PlayerPrefs, then restarts so the
/// controller loads them at start. Diamond packs go through the payment activity stub, whose Paid
/// flag decides between a cancelled purchase and one the server credits.
/// </summary>
public class StoreTests : GameTest
{
    protected override bool UseServer => true;
    static StaminaChangeController Stamina => MonoSingleton<StaminaChangeController>.Instance;

    /// <summary>
    /// Polls for up to 10 s by default.
    /// </summary>
    bool Shows(string text, double seconds = 10) => StepUntil(() => Screen().Contains(text), seconds);
    static int Diamonds(string account) => StubServer.GetAccount(account).DiamondNumber;

    /// <summary>Saved stamina and the last recovery that many periods ago, then a new start.</summary>
    void Saved(int stamina, double periodsAgo)
    {
        PlayerPrefs.SetInt(StaminaChangeController.StaminaKey, stamina);
        // Current Unix time in seconds minus the periods. The "R" format with the invariant
        // culture keeps the fractional seconds exact and independent of the machine's locale.
        double t = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 - periodsAgo * Stamina.RecoverSeconds;
        PlayerPrefs.SetString(StaminaChangeController.RecoverTimeKey, t.ToString("R", CultureInfo.InvariantCulture));
        Restart();
    }

    [Fact]
    public void StaminaStoreSellsTheChosenOfferAndRefusesWhenDiamondsAreShort()
    {
        InLobby("st1");
        Tap("ShowPlayModelWindow.Button_Stamina");
        Assert.True(Shows("  stamina_Num_Text: +5\n  diamondNum_text: x40"), Screen());
        // No OK button shows until an offer is chosen.
        Assert.DoesNotContain("txt_ok", Screen());
        Tap("StaminaStoreItem#2.Button_click");
        Assert.Contains("  txt_ok: OK", Screen());
        Tap("StaminaStoreWindow.Button_OK");
        // 10 + 5 = 15 stamina and 100 − 40 = 60 diamonds, checked on screen and then on the
        // server.
        Assert.True(Shows("  content_Text: You got 5 stamina") && Shows("  StaminaValue: 15") && Shows("  diamondText: 60"), Screen());
        Assert.Equal(60, Diamonds("st1"));
        // Lets the result message go away before the next purchase.
        Wait(4);
        Tap("StaminaStoreItem#4.Button_click");
        Tap("StaminaStoreWindow.Button_OK");
        // The fourth offer costs more than the 60 left, so both stamina and diamonds stay
        // unchanged.
        Assert.True(Shows("  content_Text: Not enough diamonds"), Screen());
        Wait(1);
        Assert.Contains("  StaminaValue: 15", Screen());
        Assert.Equal(60, Diamonds("st1"));
        Tap("StaminaStoreWindow.Button_Back");
        Assert.True(StepUntil(() => !Screen().Contains("StaminaStoreWindow")), Screen());
    }

    [Fact]
    public void DiamondStoreListsThePacksAndAnUnpaidPurchaseIsCancelled()
    {
        InLobby("st2");
        Tap("ShowPlayModelWindow.Button_DiamondShop");
        Assert.True(Shows("  T_goodsNum: +60\n  T_price: CNY 6\n"), Screen());
        Assert.Contains("  T_goodsNum: +1280\n  T_price: CNY 128\n", Screen());
        Tap("DiamondShopItem#1.Button_choose");
        Assert.True(Shows("  contentText: Paying..."), Screen());
        // Without Paid set, the payment stub ends in a cancellation.
        Assert.True(Shows("  content_Text: Purchase cancelled"), Screen());
        Wait(2);
        // A cancelled purchase leaves the starting 100 diamonds untouched.
        Assert.Contains("  diamondText: 100", Screen());
        Assert.Equal(100, Diamonds("st2"));
    }

    [Fact]
    public void PaidPurchaseIsCheckedByTheServerAndShownAfterThePoll()
    {
        InLobby("st3");
        // With Paid set, the purchase is reported as paid and the server credits the pack, taking
        // the account from 100 to 400.
        UnityPlayerActivity.Paid = true;
        Tap("ShowPlayModelWindow.Button_DiamondShop");
        Wait(0.5f);
        Tap("DiamondShopItem#2.Button_choose");
        Assert.True(StepUntil(() => Diamonds("st3") == 400));
        // The screen catches up only after a later poll, hence the 20 s limit.
        Assert.True(Shows("  diamondText: 400", 20), Screen());
    }

    [Fact]
    public void StartingAGameSpendsStaminaKeptAcrossStartsAndNoneLeftRefuses()
    {
        InLobby("st4");
        Tap("ShowPlayModelWindow.Button_levelGameModel");
        // Waits for the camera fade to end before the play tap.
        Assert.True(Shows("GameLevelChooseWindow") && StepUntil(() => !CameraFade.Instance.isFading), Screen());
        Tap("GameLevelChooseWindow.Button_play");
        // Starting a level takes the stamina from 10 to 9.
        Assert.True(StepUntil(() => UserData.Stamina == 9), Screen());
        Restart();
        InLobby("st4");
        // After Restart the stamina is still 9, so the spent point was saved.
        Assert.True(Shows("  StaminaValue: 9"), Screen());
        Stamina.SetStaminaNum(0);
        Tap("ShowPlayModelWindow.Button_levelGameModel");
        Assert.True(Shows("GameLevelChooseWindow") && StepUntil(() => !CameraFade.Instance.isFading), Screen());
        Tap("GameLevelChooseWindow.Button_play");
        Assert.True(Shows("  content_Text: Not enough stamina"), Screen());
        // With no stamina, play is refused and the count stays at 0.
        Assert.Equal(0, UserData.Stamina);
    }

    [Fact]
    public void StaminaRecoversOnePointAPeriodAcrossRestartsWithTheTimer()
    {
        // Seven points saved 2.5 periods ago: two whole periods add 2, giving 9, and half a period
        // is already used toward the next point.
        Saved(7, 2.5);
        InLobby("st5");
        Assert.Equal(9, UserData.Stamina);
        Wait(1.5f);
        Assert.Matches(new Regex("  staminaTimer: 02:[0-3][0-9]\n"), Screen()); // 2.5 periods ago: 150 s left, less the start
        Assert.Contains("  StaminaValue: 9", Screen());
        Wait(Stamina.LeftRecoverSeconds() + 1);
        Assert.Equal(10, UserData.Stamina);
        // At 10 the timer text is empty, since no recovery is pending.
        Assert.Contains("  StaminaValue: 10\n  staminaTimer: \n", Screen());
        Wait(Stamina.RecoverSeconds + 1); // recovery stops at the maximum
        Assert.Equal(Stamina.MaxStamina, UserData.Stamina);
    }
}
