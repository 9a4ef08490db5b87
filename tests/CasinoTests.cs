/*
 * Exercises the casino wheel through the menus: free, bought and ad spins, the pay-out after the
 * wheel stops, ad doubling, the cost check, the fighter prize slot and the spread of prizes over
 * many spins. Each test starts a fresh GameRun and reads both the screen text and the saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CasinoTests
{
    [Fact]
    public void SpinsPayAfterTheWheelStopsAndObeyTheirCosts()
    {
        var run = new GameRun();
        // A new save starts at 0 zeni and 40 diamonds. Nothing is paid while the wheel is still
        // turning.
        string screen = run.Do("tap OnCasino", "tap FreeSpin");
        Assert.Contains("zeni 0  diamond 40", screen);
        Assert.DoesNotContain("Congratulations", screen);
        run.Host.Wait(6f);
        screen = run.Host.Screen();
        Assert.Contains("Congratulations! You get", screen);
        // The free spin's countdown restarts at just under three hours.
        Assert.Matches(@"FreeText: 0?2:59:\d\d", screen);
        int zeni = run.Data.zeni, diamond = run.Data.diamond;
        Assert.True(zeni + diamond > 40);

        screen = run.Do("tap OnBack", "tap FreeSpin");
        // A second free tap during the countdown adds no second currency log line.
        Assert.Single(Engine.log.FindAll(line => line.Contains("CASINO currency=")));

        // A bought spin takes 10 diamonds at once, before the wheel stops.
        screen = run.Do("tap BuySpin");
        Assert.Equal(diamond - 10, run.Data.diamond);
        run.Host.Wait(7f);
        Assert.Contains("Watch ads to x2 your reward", run.Host.Screen());
        int before = run.Data.zeni + run.Data.diamond;
        run.Do("click optionButton");
        Assert.Contains("Congratulations! You get", run.Host.Screen());
        Assert.Equal(1, run.Data.saveData.totalAdsWatched);
        Assert.True(run.Data.zeni + run.Data.diamond > before);

        run.Do("tap OnBack");
        FyberPlugin.Ad.SkipNextVideo();
        // The video for the first tap is skipped, so only the second tap's ad counts, taking the
        // total to 2.
        run.Do("tap AdsSpin", "tap AdsSpin");
        run.Host.Wait(7f);
        Assert.Contains("Watch ads to x2 your reward", run.Host.Screen());
        Assert.Equal(2, run.Data.saveData.totalAdsWatched);
        Assert.Equal(3, run.Data.GetDailyMission(4).number);

        run.Do("tap OnBack", "tap OnBack");
        // Five diamonds is below the 10-diamond cost, so the bought spin is refused with a
        // message.
        run.Data.saveData.diamond = 5;
        Assert.Contains("You don't have enough resources to spin!!", run.Do("tap BuySpin"));
    }

    [Fact]
    public void LockedFighterIsOnTheWheelUntilWon()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnCasino");
        Assert.DoesNotContain("RewardTexts_0:", screen);
        // Slot 0 shows no amount while it holds a locked fighter.
        Assert.Contains("RewardTexts_1: 30", screen);
        screen = run.Do("tap GetCasinoReward FIGHTER 1");
        Assert.Contains("Congratulations! You unlock BUU!!", screen);
        Assert.True(run.Data.IsUnlockCharacter("BUU"));
        Assert.DoesNotContain("RewardTexts_0:", screen);
        run.Data.saveData.UnlockNewCharacter("VEGETA_SSJ1");
        run.Data.saveData.UnlockNewCharacter("FRIEZA");
        screen = run.Do("tap OnBack", "tap OnBack", "tap OnCasino");
        Assert.Contains("RewardTexts_2: 100", screen);
        // With BUU won and the other two unlocked by hand, slot 0 shows an amount again.
        Assert.Contains("RewardTexts_0: 5", screen);
    }

    [Fact]
    public void PrizesFollowTheirWeights()
    {
        var run = new GameRun();
        run.Do("tap OnCasino");
        run.Data.saveData.diamond = 100000;
        var prizes = new Dictionary<string, int>();
        for (int spin = 0; spin < 150; spin++)
        {
            run.Host.Do("tap BuySpin");
            run.Host.Wait(6.2f);
            // Ad-double offers are closed until the plain pay-out message is on screen.
            while (DialogManager.CurrentDialog() is MessageWithOptionDialog)
            {
                run.Host.Do("tap OnBack");
            }
            var prize = System.Text.RegularExpressions.Regex.Match(run.Host.Screen(), @"You get (\d+ \w+) from casino");
            prizes[prize.Groups[1].Value] = prizes.GetValueOrDefault(prize.Groups[1].Value) + 1;
            run.Host.Do("tap OnBack");
        }
        // Chances of 50000, 20000 and 15000 in 100000 for 10 zeni, 5 diamond and 20 zeni.
        Assert.InRange(prizes.GetValueOrDefault("10 Zeni"), 55, 95);
        Assert.InRange(prizes.GetValueOrDefault("5 Diamond"), 15, 45);
        Assert.InRange(prizes.GetValueOrDefault("20 Zeni"), 10, 35);
        Assert.True(prizes.GetValueOrDefault("100 Zeni") < 10);
    }
}
