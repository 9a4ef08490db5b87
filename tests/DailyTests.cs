/*
 * Checks daily tasks and daily rewards. Spins count toward a task, a finished task pays once, the
 * doubling and refresh options need an ad or a tap, a new day resets progress and pays the diamond
 * bonus, and the offer wall pays once an ad is ready.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyTests
{
    [Fact]
    public void TasksCountPlayPayOnceAndNeedAdsForDoubleAndRefresh()
    {
        var run = new GameRun();
        // No ad is ready right after launch, so the double option is refused.
        Assert.Contains("Ads not available! Please come back later!", run.Do("tap OnDailyMission", "click BTN_DAILY_TASK_X2"));
        run.Do("tap OnBack", "tap OnCasino");
        for (int spin = 0; spin < 3; spin++)
        {
            run.Do("tap BuySpin");
            run.Host.Wait(7f);
            // Any reward dialog is closed so the next spin can start.
            while (run.Host.Screen().Contains("[dialog "))
            {
                run.Do("tap OnBack");
            }
        }
        int diamond = run.Data.diamond;
        string screen = run.Do("tap OnBack");
        Assert.Contains("PROGRESS: 3/3", screen);
        // Rejected clicks come back as a message rather than null, which is why Host.Do is called
        // directly here.
        Assert.Equal("button BTN_CLAIM 0 is not interactable", run.Host.Do("click BTN_CLAIM 0"));
        screen = run.Do("click BTN_CLAIM 3");
        Assert.Equal(diamond + 10, run.Data.diamond);
        Assert.Contains("LBL_CLAIM: CLAIMED", screen);
        Assert.Contains("PROGRESS: 1/4", screen);
        // A second claim on the same task is refused, and the balance stays where the first claim
        // left it.
        Assert.NotNull(run.Host.Do("click BTN_CLAIM 3"));
        Assert.Equal(diamond + 10, run.Data.diamond);

        screen = run.Do("tap OnDailyMission", "click BTN_DAILY_TASK_X2");
        Assert.Contains("LBL_REWARD: x100", screen);
        Assert.True(run.Data.saveData.doubleDailyTaskReward);
        // The refresh button cannot be clicked; the refresh goes through the RefreshTask tap
        // instead.
        Assert.Equal("button BTN_DAILY_TASK_REFRESH 0 is not interactable", run.Host.Do("click BTN_DAILY_TASK_REFRESH"));
        screen = run.Do("tap RefreshTask");
        Assert.DoesNotContain("CLAIMED", screen);
        Assert.Contains("PROGRESS: 0/3", screen);
        Assert.True(run.Data.saveData.refreshDailyTaskReward);
    }

    [Fact]
    public void NewDayResetsTasksAndPaysTheDailyDiamondBonus()
    {
        var run = new GameRun();
        run.Data.UpdateDailyMission(1, 2);
        run.Data.saveData.dailyDiamondRemain = 3;
        // Backdating the last login a day and saving it makes the next launch on this folder count
        // as a new day.
        run.Data.saveData.lastLogin = DateTime.Now.AddDays(-1);
        run.Data.SaveGameData();
        run.Do("quit");

        var next = new GameRun(run.SaveDir);
        string screen = next.Host.Screen();
        // 40 starting diamonds plus the 25-diamond bonus gives 65. The bonus counter drops from 3
        // to 2.
        Assert.Contains("zeni 0  diamond 65", screen);
        Assert.Contains("You earned 25 diamond! Bonus remmains 2 days!", screen);
        Assert.DoesNotContain("PROGRESS: 2/3", screen);
        Assert.Equal(DateTime.Today, next.Data.saveData.lastLogin.Date);
    }

    [Fact]
    public void OfferWallPaysFromItsCurrencyAnswerOnceAnAdIsThere()
    {
        var run = new GameRun();
        Assert.Contains("Ads not available! Please come back later!", run.Do("tap ShowOfferWall"));
        run.Do("tap OnBack");
        // 40 seconds of waiting makes an ad available.
        run.Host.Wait(40f);
        string screen = run.Do("tap ShowOfferWall");
        Assert.Contains("You get 5 diamond from free diamond!!", screen);
        // 40 plus the 5 from the offer wall gives 45.
        Assert.Contains("zeni 0  diamond 45", screen);
    }
}
