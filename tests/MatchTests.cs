/*
 * Plays matches of each mode through the menus. It checks the mode and difficulty screen, fighter
 * and stage picks, boosters, win and loss rewards, revivals, survival enemy chains, pausing, and
 * the zeni reward table. EnterFight is the shared path into a fight. Player and Npc look up the
 * current fighters on each use.
 */
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// From the menu into a fight of the given mode with the first free fighter; returns at FIGHT.
    /// </summary>
    static void EnterFight(GameRun run, int mode, params string[] boosters)
    {
        run.Do("tap OnStartGame", "tap OnSelectMode " + mode, "tap OnGo");
        // Single and survival pick the fighter on one screen and go with OnFight. Other modes
        // confirm P1, pick the first enemy and confirm P2.
        if (mode == (int)GameMode.SINGLE || mode == (int)GameMode.SURVIVAL)
            run.Do("tap OnFight");
        else
            run.Do("tap OnP1ChooseDone", "click BTN_CHOOSE 0", "tap OnP2ChooseDone");
        // Training has no booster screen. Other modes tap the given boosters and then OnNext.
        if (mode != (int)GameMode.TRANING)
        {
            run.Do(boosters);
            run.Do("tap OnNext");
        }
        // Nine seconds cover the intro up to FIGHT.
        run.Host.Wait(9f);
    }

    static PlayerControl Player { get { return Object.FindObjectOfType<PlayerControl>(); } }
    static NpcControl Npc { get { return Object.FindObjectOfType<NpcControl>(); } }

    [Fact]
    public void ModeChoiceShowsRuleRewardAndKeepsTheDifficulty()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnStartGame");
        Assert.Contains("LBL_MODE_NAME: VERSUS MODE", screen);
        Assert.Contains("LBL_REWARD: x 50", screen);
        Assert.Contains("LBL_DIFFICULT: DIFFICULTY: EASY", screen);
        screen = run.Do("tap OnSelectMode 2");
        Assert.Contains("LBL_MODE_NAME: SURVIVAL MODE", screen);
        Assert.Contains("LBL_REWARD: x???", screen);
        // Mode 0 on medium difficulty shows a reward of 200.
        screen = run.Do("tap OnSelectMode 0", "tap OnDifficultChange");
        Assert.Contains("LBL_DIFFICULT: DIFFICULTY: MEDIUM", screen);
        Assert.Contains("LBL_REWARD: x 200", screen);
        Assert.Contains("[view ArcadeView]", run.Do("tap OnGo"));
        run.Do("quit");

        // After a relaunch on the same save folder, the difficulty is kept but the mode is back to
        // versus, whose Go opens VersusView.
        var again = new GameRun(run.SaveDir);
        Assert.Contains("LBL_DIFFICULT: DIFFICULTY: MEDIUM", again.Do("tap OnStartGame"));
        Assert.Contains("[view VersusView]", again.Do("tap OnGo"));
    }

    [Fact]
    public void PicksTakeUnlockedFightersLockedOnesSendToTheShopAndStagesCycle()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnStartGame", "tap OnSelectMode 0", "tap OnGo");
        Assert.Contains("stageName: DESERT", screen);
        Assert.Contains("stageName: CITY", run.Do("tap OnChangeStage"));
        // Two more taps return to DESERT, so the stages cycle in threes.
        Assert.Contains("stageName: DESERT", run.Do("tap OnChangeStage", "tap OnChangeStage"));
        // Each visit starts on the first stage.
        run.Do("tap OnChangeStage", "tap OnBack");
        Assert.Contains("stageName: DESERT", run.Do("tap OnGo"));
        Assert.Contains("stageName: CITY", run.Do("tap OnChangeStage"));
        run.Do("click BTN_CHOOSE 1", "tap OnFight");
        // The fighter in slot 1 becomes the player's pick.
        Assert.Equal(1, GameManager.I.player);
        screen = run.Do("tap OnBack", "click BTN_CHOOSE 4");
        Assert.Contains("This warrior hasn't unlocked!!", screen);
        Assert.Contains("[view ShopView]", run.Do("click optionButton"));

        // In VERSUS the enemy picked as P2 is the one fought.
        screen = run.Do("tap OnBack", "tap OnStartGame", "tap OnSelectMode 1", "tap OnGo", "click BTN_CHOOSE 0", "tap OnP1ChooseDone", "click BTN_CHOOSE 3");
        Assert.Contains("This warrior hasn't unlocked!!", screen);
        run.Do("tap OnBack", "click BTN_CHOOSE 1", "tap OnP2ChooseDone", "tap OnNext");
        run.Host.Wait(9f);
        Assert.Equal(0, GameManager.I.player);
        Assert.Equal("NPC_ANDROID_18", Npc.name);
    }

    [Fact]
    public void BoostersUseStockOrRefillByAdAndApplyInTheFight()
    {
        var run = new GameRun();
        string screen = run.Do("tap OnStartGame", "tap OnGo", "tap OnP1ChooseDone", "click BTN_CHOOSE 0", "tap OnP2ChooseDone", "tap AdsBoost 1");
        Assert.Contains("Watch ads to boost 50% HP for 3 matchs!!", screen);
        Assert.Contains("Ads not available! Please come back later!", run.Do("click optionButton"));
        run.Do("tap OnBack");
        run.Host.Wait(10f);
        // After ten seconds an ad is ready, and watching it stocks three HP boosts.
        screen = run.Do("tap AdsBoost 1", "click optionButton");
        Assert.Contains("BoosterRemainText_1: Remain: 3", screen);
        Assert.Contains("BoosterUseText_1: USE", screen);
        run.Data.saveData.boostPower = 1;
        run.Data.saveData.boostKi = 1;
        Assert.Contains("BoosterUseText_1: USED", run.Do("tap AdsBoost 0", "tap AdsBoost 1", "tap AdsBoost 2"));
        run.Do("tap OnNext");
        run.Host.Wait(9f);
        // One of the three HP boosts is spent by this fight.
        Assert.Equal(2, run.Data.saveData.boostHp);
        // The 50% HP boost takes 600 HP to 900.
        Assert.Equal(900, (int)Player.HP);
        Assert.Equal(Player.currentPowerData.maxKI, (float)Player.KI);
        int hp = Npc.HP;
        Npc.OnGetHit(new HitData { hitType = HitType.Broken, dame = 100 }, Vector3.zero);
        // A 100-damage hit costs the NPC 130 when the power booster is active.
        Assert.Equal(hp - 130, (int)Npc.HP);
    }

    [Fact]
    public void WonFightPaysTheModeRewardOnClaimDoubledByAnAd()
    {
        var run = new GameRun();
        EnterFight(run, (int)GameMode.VERSUS);
        Npc.HP = 0;
        run.Host.Wait(8f);
        string screen = run.Host.Screen();
        Assert.Contains("LBL_TITLE: YOU WIN", screen);
        Assert.Contains("LBL_REWARD: x50", screen);
        Assert.Contains("LBL_BONUS: x5", screen);
        // The doubled claim is 110, twice the 50 reward plus the 5 bonus.
        Assert.Contains("Watch ads to x2 your reward (110 Zeni)!!", run.Do("click BTN_CLAIM"));
        run.Do("click optionButton");
        run.Host.Wait(2f);
        screen = run.Host.Screen();
        Assert.Contains("zeni 110", screen);
        Assert.Contains("[view SelectModeView]", screen);
        Assert.Equal(1, run.Data.GetDailyMission(1).number);
    }

    [Fact]
    public void LostFightOffersRevivalThreeTimesThenReplayOrMenu()
    {
        var run = new GameRun();
        EnterFight(run, (int)GameMode.SINGLE);
        Player.HP = 0;
        run.Host.Wait(8f);
        Assert.Contains("LBL_TITLE: DEFEAT", run.Host.Screen());
        run.Do("click BTN_REBORN_DIAMOND");
        // A diamond revival costs 5 of the starting 40 and brings the player back at half maximum
        // HP.
        Assert.Equal(35, run.Data.diamond);
        Assert.Equal(Player.currentPowerData.maxHP / 2, (int)Player.HP);
        run.Host.Wait(1f);
        Assert.Contains("TXT: READY", run.Host.Screen());
        run.Host.Wait(3f);
        Assert.False(Player.isDead);

        run.Data.saveData.diamond = 4;
        Player.HP = 0;
        run.Host.Wait(8f);
        Assert.Contains("Don't have enought diamond!!", run.Do("click BTN_REBORN_DIAMOND"));
        run.Do("tap OnBack");
        FyberPlugin.Ad.SkipNextVideo();
        // The first ad revival's video is skipped, so the defeat screen stays. The second click
        // revives and counts one ad.
        Assert.Contains("LBL_TITLE: DEFEAT", run.Do("click BTN_REBORN"));
        run.Do("click BTN_REBORN");
        Assert.Equal(1, run.Data.saveData.totalAdsWatched);
        run.Host.Wait(4f);
        Player.HP = 0;
        run.Host.Wait(8f);
        run.Do("click BTN_REBORN");
        Assert.Equal(3, InGameManager.I.RebornCounter);
        run.Host.Wait(4f);
        Player.HP = 0;
        run.Host.Wait(8f);
        Assert.Contains("LBL_TITLE: DEFEAT", run.Host.Screen());
        // After three revivals both revive buttons are refused.
        Assert.NotNull(run.Host.Do("click BTN_REBORN"));
        Assert.NotNull(run.Host.Do("click BTN_REBORN_DIAMOND"));

        // Normal difficulty scales the player's HP in each battle, never the shared level asset.
        run.Data.saveData.gameDifficult = GameDifficult.Normal;
        run.Do("tap OnReplay");
        run.Host.Wait(2f);
        Assert.Contains("[view PrepareFightView]", run.Host.Screen());
        run.Host.Wait(9f);
        // On Normal difficulty, the fight's maximum HP is 1.2 times the one loaded from the asset.
        Assert.Equal((int)(1.2f * Resources.Load<CharacterInfo>("CharacterInfo/VEGETA_0").maxHP), Player.currentPowerData.maxHP);
        Player.HP = 0;
        run.Host.Wait(8f);
        run.Do("click BTN_MAIN_MENU");
        run.Host.Wait(2f);
        Assert.Contains("[view SelectModeView]", run.Host.Screen());
        Assert.Equal(5, run.Data.GetDailyMission(2).number);
    }

    [Fact]
    public void SurvivalBringsANewEnemyForEachOneBeatenAndPaysByTheCount()
    {
        var run = new GameRun();
        EnterFight(run, (int)GameMode.SURVIVAL);
        var seen = new System.Collections.Generic.List<string>();
        for (int beaten = 0; beaten < 4; beaten++)
        {
            seen.Add(Npc.name);
            Npc.HP = 0;
            for (int second = 0; second < 10; second++)
            {
                // The player is kept standing while the next enemy comes in.
                Player.HP = Player.currentPowerData.maxHP;
                run.Host.Wait(1f);
            }
            Assert.DoesNotContain(Npc.name, seen);
            // No RewardView appears between enemies; the result comes only after the player falls.
            Assert.Null(Object.FindObjectOfType<RewardView>());
        }
        Player.HP = 0;
        run.Host.Wait(8f);
        string screen = run.Host.Screen();
        Assert.Contains("LBL_TITLE: RESULT", screen);
        Assert.Contains("LBL_REWARD: x600", screen);
    }

    [Fact]
    public void PauseStopsTimeHelpOpensAndExitGoesToTheMenu()
    {
        var run = new GameRun();
        EnterFight(run, (int)GameMode.TRANING);
        Assert.Null(Object.FindObjectOfType<BoosterDialog>());
        string screen = run.Do("tap OnPause");
        Assert.Contains("[view PauseView]", screen);
        // A time scale of 0 freezes the fight: a J press moves nothing and changes no state.
        Assert.Equal(0f, Time.timeScale);
        Vector3 npcAt = Npc.transform.position;
        BasicState playerState = Player.currentState;
        run.Do("press J");
        Assert.Equal(npcAt, Npc.transform.position);
        Assert.Same(playerState, Player.currentState);
        Assert.Contains("[view HelpView]", run.Do("tap OnHelp"));
        Assert.Contains("[view PauseView]", run.Do("tap OnClose"));
        run.Do("tap OnResume");
        Assert.Equal(1f, Time.timeScale);
        run.Do("tap OnPause", "tap OnExit");
        run.Host.Wait(2f);
        Assert.Contains("[view SelectModeView]", run.Host.Screen());
        // Exiting from pause restores the time scale of 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ZeniRewardFollowsModeDifficultyAndSurvivalCount()
    {
        var run = new GameRun();
        GameManager game = GameManager.I;
        game.gameDifficult = GameDifficult.HARD;
        game.gameMode = GameMode.VERSUS;
        Assert.Equal(150, game.GetZenieReward());
        game.gameMode = GameMode.SURVIVAL;
        // ResetNewMatch sets the survival count to zero, which pays nothing.
        game.ResetNewMatch();
        Assert.Equal(0, game.GetZenieReward());
        int[] expected = { 150, 600, 1200, 1800 };
        foreach (int reward in expected)
        {
            // On HARD each beaten enemy raises the reward: 1 pays 150, 2 pays 600, 3 pays 1200,
            // and 4 pays 1800.
            game.NextEnemy();
            Assert.Equal(reward, game.GetZenieReward());
        }
        // After four enemies the survival run reports its end.
        Assert.True(game.CheckEndSurvivalMode());
    }
}
