using UnityEngine;
using Xunit;

public class CasinoTests
{
    [Fact]
    public void SpinsPayAfterTheWheelStopsAndObeyTheirCosts()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnCasino", "tap FreeSpin");
        Assert.Contains("zeni 0  diamond 40", screen);
        Assert.DoesNotContain("Congratulations", screen);
        run.Host.Wait(6f);
        screen = run.Host.Screen();
        Assert.Contains("Congratulations! You get", screen);
        Assert.Matches(@"FreeText: 0?2:59:\d\d", screen);
        int zeni = run.Data.zeni, diamond = run.Data.diamond;
        Assert.True(zeni + diamond > 40);

        screen = run.Do("tap OnBack", "tap FreeSpin");
        Assert.Single(Engine.log.FindAll(line => line.Contains("CASINO currency=")));

        screen = run.Do("tap BuySpin");
        Assert.Equal(diamond - 10, run.Data.diamond);
        run.Host.Wait(7f);
        Assert.Contains("Watch ads to x2 your reward", run.Host.Screen());
        int before = run.Data.zeni + run.Data.diamond;
        run.Do("click optionButton");
        Assert.Contains("Congratulations! You get", run.Host.Screen());
        Assert.Equal(1, run.Data.saveData.totalAdsWatched);
        Assert.True(run.Data.zeni + run.Data.diamond > before);

        run.Do("tap OnBack", "tap AdsSpin");
        run.Host.Wait(7f);
        Assert.Contains("Watch ads to x2 your reward", run.Host.Screen());
        Assert.Equal(2, run.Data.saveData.totalAdsWatched);
        Assert.Equal(3, run.Data.GetDailyMission(4).number);

        run.Do("tap OnBack", "tap OnBack");
        run.Data.saveData.diamond = 5;
        Assert.Contains("You don't have enough resources to spin!!", run.Do("tap BuySpin"));
    }

    [Fact]
    public void LockedFighterIsOnTheWheelUntilWon()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnCasino");
        Assert.DoesNotContain("RewardTexts_0:", screen);
        Assert.Contains("RewardTexts_1: 30", screen);
        screen = run.Do("tap GetCasinoReward FIGHTER 1");
        Assert.Contains("Congratulations! You unlock BUU!!", screen);
        Assert.True(run.Data.IsUnlockCharacter("BUU"));
        Assert.DoesNotContain("RewardTexts_0:", screen);
        run.Data.saveData.UnlockNewCharacter("VEGETA_SSJ1");
        run.Data.saveData.UnlockNewCharacter("FRIEZA");
        screen = run.Do("tap OnBack", "tap GetCasinoReward FIGHTER 1");
        Assert.Contains("RewardTexts_2: 100", screen);
        Assert.Contains("RewardTexts_0: 5", screen);
    }
}
