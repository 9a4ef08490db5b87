/*
 * Keeps the current match setup (player, opponent, map, difficulty, mode) across scene loads and
 * draws opponents, AI levels and maps at random from the config tables. OnPlay, NextEnemy and
 * ResetNewMatch pick an opponent through PickAnoEnemy, which then calls RandomEnemyAI. The reset
 * methods clear the list of fought opponents and set defaultViewIndex. OnSceneLoaded reads
 * defaultViewIndex each time the main scene loads to choose the view to open. GetZenieReward reads
 * the fought count to scale survival rewards.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game manager.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    [HideInInspector]
    public int player;
    [HideInInspector]
    public int npc;
    [HideInInspector]
    public int map;
    [HideInInspector]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalBonus = 0;
    [HideInInspector]
    public int currentHP;
    [HideInInspector]
    public bool isWin;
    [HideInInspector]
    public bool isPrefectWin;
    [HideInInspector]
    public GameMode gameMode;
    [HideInInspector]
    public GameDifficult gameDifficult;
    [HideInInspector]
    public ViewIndex defaultViewIndex;
    [HideInInspector]
    public bool BoostPower = false;
    public bool BoostHp=false;
    public bool BoostKi=false;
    private int enemyAIID;
    private List<int> enemyHasFighted;
    private void Awake()
    {
        enemyHasFighted = new List<int>();
        // The handler runs on every scene load, so the view choice in OnSceneLoaded follows
        // whatever defaultViewIndex holds at that moment.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    public void Init(Action _callback){
        defaultViewIndex = ViewIndex.MenuView;
        if (_callback != null) {
            _callback ();
        }
    }
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == SceneIndex.MainScene)
        {
            // The background is hidden only in the callback, after the view switch finishes.
            ViewManager.SwitchView(defaultViewIndex, () => {
                GlobalGUI.I.loadMainMenu.HideBackground();
            });

        }
    }
    /// <summary>
    /// player win
    /// </summary>
    public void PlayerWin(){
        isWin = true;
        // A perfect win depends on the full-HP flag of the first PlayerControl found in the loaded
        // scene.
        isPrefectWin = FindObjectOfType<PlayerControl>().isFullHP;
    }
    /// <summary>
    /// player lose
    /// </summary>
    public void PlayerLose(){
        isWin = false;
        isPrefectWin = false;
    }
    /// <summary>
    /// Nexts the enemy.
    /// </summary>
    public void NextEnemy(){
        // The current opponent is recorded before the next pick, so PickAnoEnemy cannot choose
        // them again.
        enemyHasFighted.Add (npc);

        // get next npc
        PickAnoEnemy();
        RandomMap ();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    private void PickAnoEnemy(){
        var count = ConfigDataManager.configFighter.records.Count;
        List<int> listTemp = new List<int>();
        // Candidates are indexes into the fighter records, minus the player's own index and every
        // opponent already fought. For example, with 6 records, player 0 and fought {2, 3}, the
        // candidates are {1, 4, 5}.
        for (var i = 0; i < count; i++) {
            if (i == player) {
                continue;
            }
            if (enemyHasFighted.Contains(i)) {
                continue;
            }
            listTemp.Add (i);
        }
        // The integer Range excludes its upper bound, so the result is 0 to Count-1. The two
        // clamps below keep the index within those bounds.
        var randomId = UnityEngine.Random.Range (0, listTemp.Count);
        if (randomId >= listTemp.Count) {
            randomId = listTemp.Count-1;
        }
        if (randomId < 0) {
            randomId = 0;
        }
        npc = listTemp [randomId];

        RandomEnemyAI ();
    }

    /// <summary>
    /// Randoms the enemy AI level.
    /// </summary>
    private void RandomEnemyAI(){
        //random ai level
        var listItm = ConfigDataManager.configAI.GetAiLevel ((int)gameDifficult);
        // A random entry is chosen from the AI levels that match the current difficulty.
        int rId=UnityEngine.Random.Range (0, listItm.Count);
        enemyAIID = listItm[rId].id;
    }

    /// <summary>
    /// Resets the versus match.
    /// </summary>
    public void ResetVernusMatch(){
        currentHP = 0;
        enemyHasFighted.Clear ();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }
    /// <summary>
    /// has win all
    /// </summary>
    public bool CheckEndSurvivalMode(){
        // Survival ends once four opponents are in the fought list.
        if (enemyHasFighted.Count == 4) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Gets the enemy AI.
    /// </summary>
    public int GetEnemyAILevel(){
        return enemyAIID;
    }
    public void OnPlay(){
        if (gameMode == GameMode.SINGLE) {
            PickAnoEnemy();
        } else if (gameMode == GameMode.VERSUS) {
            RandomEnemyAI ();
        }else if (gameMode == GameMode.SURVIVAL) {
            PickAnoEnemy();
        } else if (gameMode == GameMode.TRANING) {
        }
        ViewManager.SwitchView (ViewIndex.PrepareFightView);
    }
    /// <summary>
    /// Gets the zenie reward.
    /// </summary>
    /// <returns>The zenie reward.</returns>
    public int GetZenieReward(){
        var _mode = (int)gameMode;
        var _difficult = (int)gameDifficult;
        // Each difficulty owns four consecutive records, one per mode. For example, difficulty 1
        // with mode 2 reads record 6.
        var index = _difficult*4 + _mode;
        var config = ConfigDataManager.configGameMode.GetRecord(index);
        if(gameMode == GameMode.SURVIVAL){
            int earn = 0;
            int countDead = enemyHasFighted.Count;
            // With reward 100: 3 fought gives (6-2)*100 = 400, 2 gives 200, 1 gives 50 (integer
            // division) and 0 gives 0.
            if(countDead>2){
                earn = (2*countDead - 2)*config.reward;
            }
            else if(countDead==2){
                earn = config.reward*2;
            }
            else if(countDead==1){
                earn = config.reward/2;
            }
            return earn;
        }
        return config.reward;
    }
    /// <summary>
    /// Randoms the map.
    /// </summary>
    public void RandomMap(){
        map = UnityEngine.Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
    }

    public void ClearToMenu(){
        currentHP = 0;
        // Only this reset clears totalBonus; ResetNewMatch and ResetVernusMatch keep it.
        totalBonus = 0;
        enemyHasFighted.Clear();
        defaultViewIndex = ViewIndex.SelectModeView;
    }
    /// <summary>
    /// Resets for a new match.
    /// </summary>
    public void ResetNewMatch(){
        currentHP = 0;
        enemyHasFighted.Clear();
        // The fought list is cleared first, so any fighter except the player can be drawn.
        PickAnoEnemy();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }
}
