/*
 * Drives whole fights through GameRun. Menu taps lead into a versus battle. Key presses, host
 * waits and direct edits of the fighters then check movement, damage, HUD bars, guarding,
 * countering, power-ups, AI choices and the end of a fight. The helpers at the bottom do four
 * jobs. P and N look up the scene's PlayerControl and NpcControl anew on each access. Fight builds
 * a standing battle. Face pins the NPC in one state at a set gap. Until and Watch step game time
 * one frame at a time, either until a condition holds or while recording the player's states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void BattleFromTheMenusIsFoughtWithKeysUntilOneSideFalls()
    {
        var run = new GameRun();
        // Start, go with the default mode, confirm P1, pick the first enemy, confirm P2. This is
        // the same path Fight takes before its final OnNext.
        run.Do("tap OnStartGame", "tap OnGo", "tap OnP1ChooseDone", "click BTN_CHOOSE 0", "tap OnP2ChooseDone");
        Assert.Contains("[view PrepareFightView]", run.Do("tap OnNext"));
        // Until checks every frame, so this passes as soon as READY shows, provided that happens
        // within four seconds.
        Assert.True(Until(run, 4f, () => run.Host.Screen().Contains("TXT: READY")));
        Assert.Contains("NPC_VEGETA: HP 600 KI 50", run.Host.Screen());
        Assert.True(Until(run, 3f, () => run.Host.Screen().Contains("TXT: FIGHT")));
        // Input is only sent once the player stands idle, so the hold below is not swallowed by
        // the intro.
        Assert.True(Until(run, 2f, () => P.currentState == P.idleState));

        float start = P.transform.position.x;
        run.Host.Do("hold D");
        // Walking stops either when the fighters are within 100 units or when the AI lands a hit
        // first. Either way the player must have moved right.
        Assert.True(Until(run, 2f, () => Gap() < 100 || P.HP < 600));
        run.Host.Do("release D");
        Assert.True(P.transform.position.x > start);
        // Attack presses J on every idle frame and always returns true, so this waits only for the
        // NPC's HP to drop.
        Assert.True(Until(run, 60f, () => Attack(run) && N.HP < 600));
        // The bar fill is HP over 600. For example, 570 HP gives 0.95, compared to three decimal
        // places.
        Assert.Equal(N.HP / 600f, InGameGUI.I.p2Hub.IMG_HP.fillAmount, 3);
        Assert.True(Until(run, 60f, () => P.HP < 600));
        Assert.Equal(P.HP / 600f, InGameGUI.I.p1Hub.IMG_HP.fillAmount, 3);

        // Up to 300 seconds of repeated attacks, until either fighter dies.
        Assert.True(Until(run, 300f, () => Attack(run) && (P.isDead || N.isDead)));
        bool won = N.isDead;
        // Exactly one side is down: the loser is at or below zero and the winner is above it.
        Assert.True(won ? N.HP <= 0 && P.HP > 0 : P.HP <= 0 && N.HP > 0);
        // The result text shows after the first wait, and the RewardView title after the second.
        Assert.Contains(won ? "TXT: YOU WIN" : "TXT: YOU LOSE", run.Do("wait 4"));
        string screen = run.Do("wait 4");
        Assert.Contains("[view RewardView]", screen);
        Assert.Contains(won ? "YOU WIN" : "DEFEAT", screen);
        Assert.Equal(won, GameManager.I.isWin);
    }

    [Fact]
    public void TrainingSkipsTheBoostersAndNoHpFalls()
    {
        var run = new GameRun();
        run.Do("tap OnStartGame", "tap OnSelectMode 3", "tap OnGo", "tap OnP1ChooseDone");
        // Mode 3 goes from the P2 pick straight on, with no booster dialog and no OnNext tap.
        Assert.DoesNotContain("BoosterDialog", run.Do("tap OnP2ChooseDone"));
        Assert.True(Until(run, 8f, () => P != null && P.currentState == P.idleState));

        Face(run, N.idleState);
        // In training a landed hit still puts the NPC into its hit reaction, but its HP stays at
        // 600.
        run.Do("press J");
        Assert.Equal(600, (int)N.HP);
        Assert.Equal(N.hitNormalState.ID, N.stateID);
        Face(run, N.atkComboState[0]);
        // The 0.2 seconds let the NPC's first combo swing reach the player.
        run.Host.Wait(0.2f);
        Assert.Equal(600, (int)P.HP);
        Assert.Equal(P.hitNormalState.ID, P.stateID);
    }

    [Fact]
    public void ComboChainsOnlyOnALandedSwing()
    {
        GameRun run = Fight();
        Face(run, N.idleState);
        // Each pass presses J once. The player must already be in swing i before any time passes,
        // and the swing must cost the NPC HP within 0.1 seconds. A landed swing is what lets the
        // next press chain.
        for (int i = 0; i < GameConfig.MAX_ATK_COMBO; i++)
        {
            int hp = N.HP;
            run.Host.Do("press J");
            Assert.Same(P.atkComboState[i], P.currentState);
            run.Host.Wait(0.1f);
            Assert.True(N.HP < hp);
        }
        // Past the last swing there is nothing to chain to.
        run.Host.Do("press J");
        // After the last swing only atkComboState[3] or idle may appear over 0.6 seconds, so the
        // extra press starts nothing new.
        Assert.All(Watch(run, 0.6f), s => Assert.Contains(s, new BasicState[] { P.atkComboState[3], P.idleState }));
        Assert.Same(P.idleState, P.currentState);

        // A swing that misses, or meets a guard, does not chain.
        int left = N.HP;
        // 500 units puts the disabled NPC far out of reach, so the first swing misses.
        N.transform.position += new Vector3(500, 0, 0);
        run.Host.Do("press J");
        // The second press is the one that would chain, had the first swing landed.
        run.Host.Do("press J");
        Assert.DoesNotContain(P.atkComboState[1], Watch(run, 0.6f));
        Face(run, N.blockState);
        run.Host.Do("press J");
        run.Host.Do("press J");
        Assert.DoesNotContain(P.atkComboState[1], Watch(run, 0.6f));
        Assert.Equal(left, (int)N.HP);
    }

    [Fact]
    public void BlockAndCounterStopTheHitOnBothSides()
    {
        GameRun run = Fight();
        // The player's COUNTER damage is the expected loss for whichever side gets countered, in
        // both directions below.
        int counter = P.GetHitData(HitDataIndexName.COUNTER).dame;

        // The AI guards: no damage. It counters a counterable swing: the swinger takes the counter.
        Face(run, N.blockState);
        run.Do("press J");
        Assert.Equal(600, (int)N.HP);
        Assert.Same(N.blockState, N.currentState);
        Face(run, N.counterState);
        run.Host.Do("press J");
        run.Host.Wait(0.1f);
        Assert.Equal(600, (int)N.HP);
        // The swinger loses the counter damage. If that figure were 30, the player would drop from
        // 600 to 570.
        Assert.Equal(600 - counter, (int)P.HP);
        Assert.Same(P.hitHardState, P.currentState);
        // A ki shot cannot be countered.
        Face(run, N.counterState, 200);
        run.Do("press K");
        // The shot lands through the counter stance. The expected loss comes from the NPC's
        // COUNTER_ATK entry.
        Assert.Equal(600 - N.GetHitData(HitDataIndexName.COUNTER_ATK).dame, (int)N.HP);

        // The player guards while the key is held, and counters the AI's swing.
        int playerHP = P.HP, npcHP = N.HP;
        Face(run, N.idleState);
        run.Host.Do("hold I");
        N.ChangeState(N.atkComboState[0]);
        run.Host.Wait(0.2f);
        Assert.Equal(playerHP, (int)P.HP);
        Assert.Same(P.blockState, P.currentState);
        run.Do("release I");
        Face(run, N.idleState);
        // H is pressed before the forced swing starts, so the counter is ready when it arrives.
        run.Host.Do("press H");
        N.ChangeState(N.atkComboState[0]);
        run.Host.Wait(0.1f);
        Assert.Equal(playerHP, (int)P.HP);
        Assert.Equal(npcHP - counter, (int)N.HP);
        Assert.Same(N.hitHardState, N.currentState);

        // The super move breaks a guard.
        Face(run, N.blockState);
        run.Do("press N");
        // The NPC ends below its HP after the earlier counter, so the super move got past the
        // guard.
        Assert.True(N.HP < npcHP - counter);
    }

    [Fact]
    public void FullKiBelowTheTopLevelPowersUpKeepingTheDamageTaken()
    {
        GameRun run = Fight();
        // A disabled NPC cannot interrupt the charge.
        N.enabled = false;
        P.HP = 500;
        run.Host.Do("hold U");
        Assert.True(Until(run, 3f, () => P.isMaxPowerLevel));
        run.Host.Wait(1f);
        run.Host.Do("release U");
        // HP rises from 500 to 700, so the 100 points lost before the power-up stay lost at the
        // new level.
        Assert.Equal(700, (int)P.HP);
        Assert.Equal(100, (float)P.KI);

        // With the player at the top level, an AI at full KI chooses to power up, and does.
        N.enabled = true;
        N.HP = 500;
        N.KI = 100;
        // ForceStopTask clears the current task, so the first IdleStateThinking call picks a new
        // one and the second call carries it out.
        N.aiControl.ForceStopTask();
        N.aiControl.IdleStateThinking();
        Assert.Equal(TaskIndex.WantToTransform, N.aiControl.currentTask);
        N.aiControl.IdleStateThinking();
        Assert.Same(N.chargeEnergyState, N.currentState);
        Assert.True(Until(run, 1f, () => N.isMaxPowerLevel));
        Assert.Equal(700, (int)N.HP);
    }

    [Fact]
    public void AiChargesWhenLowOnKiOnlyOutOfMeleeRange()
    {
        GameRun run = Fight();
        // The choice rolls dice, so each rule must hold on every roll.
        Func<float, TaskIndex> choose = gap =>
        {
            // Each roll starts from the same low KI, with the NPC placed gap units to the player's
            // right.
            N.KI = 10;
            N.transform.position = P.transform.position + new Vector3(gap, 0, 0);
            N.aiControl.ForceStopTask();
            N.aiControl.IdleStateThinking();
            return N.aiControl.currentTask;
        };
        // Twenty rolls per distance: at 120 units charging is never chosen, and at 400 it is
        // chosen every time.
        for (int i = 0; i < 20; i++)
        {
            Assert.NotEqual(TaskIndex.WantToChargeEnergy, choose(120));
            Assert.Equal(TaskIndex.WantToChargeEnergy, choose(400));
        }
        // The task left over from the 400-unit roll is charging, so thinking again enters the
        // charge state.
        N.aiControl.IdleStateThinking();
        Assert.Same(N.chargeEnergyState, N.currentState);
        run.Host.Wait(1f);
        Assert.True(N.KI > 10);
    }

    [Fact]
    public void AiAnswersSomeUltimatesWithADash()
    {
        GameRun run = Fight();
        bool dashed = false;
        // The dash is only some of the answers, so up to 40 ultimates are tried and one dash is
        // enough.
        for (int i = 0; i < 40 && !dashed; i++)
        {
            Assert.True(Until(run, 10f, () => P.currentState == P.idleState));
            P.HP = N.HP = 600;
            // Full KI lets O fire the ultimate. The NPC is reset to a moving state with its task
            // cleared before each try.
            P.KI = P.currentPowerData.maxKI;
            N.KI = 50;
            N.aiControl.ForceStopTask();
            N.ChangeState(N.moveState);
            run.Host.Do("press O");
            dashed = Until(run, 0.5f, () => N.currentState == N.dashState);
        }
        Assert.True(dashed);
    }

    [Fact]
    public void ZeroHpEndsTheFightWithTheRightWinner()
    {
        GameRun run = Fight();
        Face(run, N.idleState);
        // At 1 HP a single landed swing kills, which ends the fight at once.
        N.HP = 1;
        run.Do("press J");
        Assert.True(N.isDead);
        Assert.Same(P.winState, P.currentState);
        Assert.True(GameManager.I.isWin);
        // The first wait shows the fight's result text, and the second shows the reward screen's
        // title.
        Assert.Contains("TXT: YOU WIN", run.Do("wait 3"));
        Assert.Contains("LBL_TITLE: YOU WIN", run.Do("wait 3"));

        run = Fight();
        Face(run, N.idleState);
        // The reverse case: the NPC's forced swing kills the player, and isWin turns false.
        P.HP = 1;
        N.ChangeState(N.atkComboState[0]);
        run.Host.Wait(0.1f);
        Assert.True(P.isDead);
        Assert.Same(N.winState, N.currentState);
        Assert.False(GameManager.I.isWin);
        Assert.Contains("TXT: YOU LOSE", run.Do("wait 3"));
        Assert.Contains("LBL_TITLE: DEFEAT", run.Do("wait 3"));
    }

    /// <summary>
    /// These are found again on every use, so they follow the fighters of whatever scene is
    /// current.
    /// </summary>
    static PlayerControl P { get { return UnityEngine.Object.FindObjectOfType<PlayerControl>(); } }
    static NpcControl N { get { return UnityEngine.Object.FindObjectOfType<NpcControl>(); } }

    static float Gap()
    {
        // Horizontal distance only. Face's default leaves it at 80.
        return Mathf.Abs(N.transform.position.x - P.transform.position.x);
    }

    /// <summary>A versus fight from the menus, with both fighters standing.</summary>
    static GameRun Fight()
    {
        var run = new GameRun();
        run.Do("tap OnStartGame", "tap OnGo", "tap OnP1ChooseDone", "click BTN_CHOOSE 0", "tap OnP2ChooseDone", "tap OnNext");
        // Up to 8 seconds for READY and FIGHT to pass, until the player stands idle.
        Assert.True(Until(run, 8f, () => P != null && P.currentState == P.idleState));
        return run;
    }

    /// <summary>
    /// Takes the AI's randomness out: the NPC stops thinking and stands in the given state (its
    /// attack box and hit reactions still work), with the player the given gap to its left.
    /// </summary>
    static void Face(GameRun run, BasicState npcState, float gap = 80)
    {
        // The player must be idle, or a running action could carry over into the staged scene.
        Assert.True(Until(run, 2f, () => P.currentState == P.idleState));
        N.enabled = false;
        N.ChangeState(npcState);
        P.transform.position = N.transform.position - new Vector3(gap, 0, 0);
        N.UpdateFacingEnemy();
        // One frame lets the new state, position and facing take effect before the test acts.
        run.Host.Wait(GameHost.FrameTime);
    }

    /// <summary>Presses attack when the player stands idle; true to go on checking.</summary>
    static bool Attack(GameRun run)
    {
        if (P.currentState == P.idleState) run.Host.Do("press J");
        return true;
    }

    static bool Until(GameRun run, float seconds, Func<bool> done)
    {
        // The condition is checked before each frame step. Time adds up in steps of FrameTime.
        for (float t = 0; t < seconds; t += GameHost.FrameTime)
        {
            if (done()) return true;
            run.Host.Wait(GameHost.FrameTime);
        }
        // A final check catches a condition that became true on the last frame. With zero seconds
        // this is the only check.
        return done();
    }

    static List<BasicState> Watch(GameRun run, float seconds)
    {
        var seen = new List<BasicState>();
        // Each entry is recorded after its frame has run, so the list shows the states that
        // followed the last action.
        for (float t = 0; t < seconds; t += GameHost.FrameTime)
        {
            run.Host.Wait(GameHost.FrameTime);
            seen.Add(P.currentState);
        }
        return seen;
    }
}
