/*
 * Checks that a fresh save opens on the menu holding 0 zeni and 40 diamonds, and that changes to
 * the save are still there after the run quits and restarts on the same SaveDir.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshStartShowsMenuWithNewSavePurse()
    {
        var run = new GameRun();
        string screen = run.Host.Screen();
        Assert.Contains("[view MenuView]", screen);
        Assert.Contains("zeni 0  diamond 40", screen);
    }

    [Fact]
    public void ChangedSaveOutlivesTheRun()
    {
        var first = new GameRun();
        string screen = first.Do("tap OnDailyLoginReward");
        Assert.Contains("zeni 15", screen);
        // The 15 zeni from the daily login stay, and the 30-diamond purchase leaves 10 diamonds.
        first.Do("tap OnOK", "tap OnShop", "click BTN_UNLOCK 4", "tap OnYes", "quit");

        var second = new GameRun(first.SaveDir);
        Assert.Contains("zeni 15  diamond 10", second.Host.Screen());
        Assert.True(second.Data.IsUnlockCharacter("PERFECT_CELL"));
    }
}
