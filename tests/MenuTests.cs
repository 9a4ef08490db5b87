/*
 * Drives the menu through GameRun scripts of taps, clicks, key presses and quits, then checks the
 * screen text each Do returns, the save data and the engine log. Every test starts its own run,
 * and the settings test starts a second run on the first run's SaveDir to check what the save
 * keeps. IAP pack taps leave the purse and the purchase record untouched unless
 * OpenIAB.PayNextPurchase is called first.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using OnePF;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void DailyLoginPaysOnceADayThenCountsDown()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnDailyLoginReward");
        Assert.Contains("zeni 15", screen);
        Assert.Contains("[dialog DailyLoginDialog", screen);
        // Closing the reward dialog must leave no dialog open, or the second tap's screen could
        // still show the old one.
        run.Do("tap OnOK");
        Assert.Null(DialogManager.CurrentDialog());
        // A second claim on the same day keeps zeni at 15 and shows a countdown in hh:mm:ss
        // instead of the dialog.
        screen = run.Do("tap OnDailyLoginReward");
        Assert.Contains("zeni 15", screen);
        Assert.DoesNotContain("[dialog DailyLoginDialog", screen);
        Assert.Matches(@"LBL_DAILY_LOGIN_TIME: \d\d:\d\d:\d\d", screen);
    }

    [Fact]
    public void SettingsAreKeptAndSilenceTheAudio()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnSetting", "tap OnSoundChange", "tap OnMusicChange");
        Assert.Contains("LBL_SOUND: OFF", screen);
        Assert.Contains("LBL_MUSIC: OFF", screen);
        Assert.Contains("[view CreditView]", run.Do("tap OnCredit"));
        Assert.Contains("[view SettingView]", run.Do("tap OnClose"));
        // Quitting ends the run so the settings are written to SaveDir before the restart reads
        // them.
        run.Do("tap OnClose", "quit");

        var again = new GameRun(run.SaveDir);
        AudioManager audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
        // With sound and music both saved as off, no AudioSource on the AudioManager plays after
        // the restart, and turning music back on starts at least one.
        Assert.DoesNotContain(audio.GetComponents<AudioSource>(), source => source.isPlaying);
        screen = again.Do("tap OnSetting");
        Assert.Contains("LBL_SOUND: OFF", screen);
        Assert.Contains("LBL_MUSIC: OFF", screen);
        again.Do("tap OnMusicChange", "tap OnClose");
        Assert.Contains(audio.GetComponents<AudioSource>(), source => source.isPlaying);
    }

    [Fact]
    public void TutorialShowsOnePageAndWrapsBothWays()
    {
        var run = new GameRun();
        Assert.Contains("page: Tutorial page 1", run.Do("tap OnHowToPlay"));
        // Going back from page 1 lands on page 3, so paging wraps over a three-page tutorial.
        Assert.Contains("page: Tutorial page 3", run.Do("tap OnPre"));
        string screen = run.Do("tap OnNext");
        Assert.Contains("page: Tutorial page 1", screen);
        Assert.DoesNotContain("page: Tutorial page 3", screen);
        Assert.Contains("[view MenuView]", run.Do("tap OnBack"));
    }

    [Fact]
    public void ShopUnlocksAffordableFightersAndSendsStoreFightersToTheStore()
    {
        var run = new GameRun();
        // The fighter at unlock index 2, GOGETA, costs more than a fresh purse holds, so
        // confirming fails and it stays locked.
        string screen = run.Do("tap OnShop", "click BTN_UNLOCK 2", "tap OnYes");
        Assert.Contains("You don't have enough resources to unlock!!", screen);
        Assert.False(run.Data.IsUnlockCharacter("GOGETA"));
        screen = run.Do("tap OnBack", "click BTN_UNLOCK 4");
        Assert.Contains("Are you sure you want to buy PERFECT_CELL?", screen);
        screen = run.Do("tap OnYes");
        Assert.Contains("You have unlocked a new warrior!!", screen);
        // A fresh purse holds 40 diamonds, so buying PERFECT_CELL for 30 leaves 10.
        Assert.Contains("zeni 0  diamond 10", screen);
        // The newline keeps a longer price such as x300 from matching; the x30 label must be gone
        // once the fighter is owned.
        Assert.DoesNotContain("LBL_PRICE: x30" + System.Environment.NewLine, screen);
        Assert.True(run.Data.IsUnlockCharacter("PERFECT_CELL"));
        Assert.Contains("[view IAPShopView]", run.Do("tap OnBack", "click OBJ_GOTOSTORE 0"));
    }

    [Fact]
    public void AdFighterUnlocksFromWatchedAds()
    {
        var run = new GameRun();
        run.Host.Wait(12f);
        // The DoubleReward tap must show a reward of x100.
        string screen = run.Do("tap OnDailyMission", "tap DoubleReward");
        Assert.Contains("LBL_REWARD: x100", screen);
        for (int i = 0; i < 2; i++)
        {
            // Two rewarded ad views are enough to unlock FRIEZA, and the unlock message is read
            // from the host screen because no Do call follows.
            run.Data.ViewRewaredAds();
        }
        Assert.True(run.Data.IsUnlockCharacter("FRIEZA"));
        Assert.Contains("You have unlocked a new warrior through view Ads!!", run.Host.Screen());
    }

    [Fact]
    public void IapShopTradesDiamondsForZeniAndThePackStaysUnpaid()
    {
        var run = new GameRun();
        // OnBuyZeni0 trades all 40 starting diamonds for 100 zeni; OnBuyZenie1 with 0 diamonds
        // only opens a message and the purse stays the same.
        string screen = run.Do("tap OnShop", "tap OnIAP", "tap OnBuyZeni0");
        Assert.Contains("zeni 100  diamond 0", screen);
        Assert.Contains("[dialog BuyZeniDialog", screen);
        screen = run.Do("tap OnOK", "tap OnBuyZenie1");
        Assert.Contains("zeni 100  diamond 0", screen);
        Assert.Contains("[dialog MessageDialog", screen);
        // Without PayNextPurchase the pack tap changes neither the purse nor iapPurchased.
        screen = run.Do("tap OnBack", "tap OnBuyIAPPack 0");
        Assert.Contains("zeni 100  diamond 0", screen);
        Assert.Empty(run.Data.saveData.iapPurchased);
    }

    [Fact]
    public void PaidPurchaseIsAppliedOnceWithFirstPurchaseBonus()
    {
        var run = new GameRun();
        run.Do("tap OnShop", "tap OnIAP");
        OpenIAB.PayNextPurchase();
        string screen = run.Do("tap OnBuyIAPPack 0");
        // The first paid pack raises 40 diamonds to 100, a gain of 60.
        Assert.Contains("zeni 0  diamond 100", screen);
        Assert.Contains("[dialog BuyDiamondDialog", screen);
        Assert.Equal(1, run.Data.saveData.iapPurchased[ShopManager.AGame_DiamondPack_1]);
        Assert.Contains(Engine.log, line => line.Contains("LogAppEvent BUY_IAP"));
        OpenIAB.PayNextPurchase();
        // A later paid pack adds only 40, from 100 to 140, so the first-purchase gain is 20
        // higher. The counter reaches 2, not 3, so just one of these two taps is paid.
        screen = run.Do("tap OnOK", "tap OnBuyIAPPack 0", "tap OnOK", "tap OnBuyIAPPack 0");
        Assert.Contains("zeni 0  diamond 140", screen);
        Assert.Equal(2, run.Data.saveData.iapPurchased[ShopManager.AGame_DiamondPack_1]);
    }

    [Fact]
    public void StarterPackShowsItsLimitAndGoesToTheStore()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnStarterPack");
        Assert.Contains("[dialog BuyStarterPackDialog", screen);
        // The hour field may have more than two digits.
        Assert.Matches(@"LBL_LIMIT: Limit times: \d+:\d\d:\d\d", screen);
        screen = run.Do("tap OnBuyIAPPack");
        Assert.DoesNotContain("[dialog BuyStarterPackDialog", screen);
        Assert.Contains(Engine.log, line => line.Contains("CLICK_IAP package=" + ShopManager.AGame_StarterPack_1));
        // Tapping buy sends the pack to the store and logs the click, but it unlocks no fighter.
        Assert.False(run.Data.IsUnlockCharacter("VEGETA_SSJ1"));
    }

    [Fact]
    public void AchievementShowsWatchedAdsOutOfAHundred()
    {
        var run = new GameRun();
        Assert.Contains("CurrentAdsWatched: 0/100", run.Do("tap OnAdsAchievement"));
        Assert.DoesNotContain("[dialog AchievementDialog", run.Do("tap OnBack"));
    }

    [Fact]
    public void BackKeyOpensExitDialogThatCancelsOrQuits()
    {
        var run = new GameRun();
        // Both a hold-and-release and a press of Escape open the exit dialog. Cancel closes it,
        // and OK quits the host.
        Assert.Contains("[dialog ExitGameDialog", run.Do("hold Escape", "release Escape"));
        Assert.DoesNotContain("[dialog ExitGameDialog", run.Do("tap OnCancel"));
        run.Do("press Escape", "tap OnOK");
        Assert.True(run.Host.Quit);
    }

    [Fact]
    public void InjectionShowsTheCheatMask()
    {
        var run = new GameRun();
        Assert.False(GlobalGUI.I.cheatMask.activeSelf);
        InjectionDetector.ReportInjection();
        Assert.True(GlobalGUI.I.cheatMask.activeSelf);
    }
}
