/*
 * Runs one battle scene: on start it loads the configured map and both fighters, links them as
 * opponents, aims the camera at them and plays a timed intro before both start fighting. Player
 * level data is copied and gets extra HP on Normal difficulty. Later calls swap in a new AI enemy,
 * revive the player and replay the intro, or report the result. Pause and resume reach both
 * fighters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class InGameManager : SingletonMono<InGameManager>
{
    private MapInfo mapInfo;
    private BaseCharacter aiCharacter;
    private BaseCharacter playerCharacter;
    [HideInInspector]
    public bool isMute; 
    [HideInInspector]
    public int RebornCounter;
    public static int sMaxReborn = 3;

    public void CreateNewNpcEnemy()
    {
        // GameManager advances its enemy choice first, so the coroutine's LoadAiHero reads the new
        // npc index.
        GameManager.I.NextEnemy();
        StartCoroutine(Co_LoadNextEnemy());
    }

    void Awake()
    {
        GameObject effectPool = new GameObject("InGameEffectPool");
        effectPool.transform.localPosition = Vector3.zero;
        effectPool.transform.localScale = Vector3.one;
        effectPool.AddComponent<SpawnPool>();

        isMute = !DataManager.I.isSoundOn;
    }
    void Start()
    {
        // Must run before ReadyFight, which plays animations on both fighters before its first
        // yield, so they must already exist.
        LoadInGameStuffs();

        StartCoroutine(ReadyFight());

        ConfigFighterRecord npcInfo = ConfigDataManager.configFighter.records[GameManager.I.npc];
        ConfigFighterRecord playerInfo = ConfigDataManager.configFighter.records[GameManager.I.player];
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["fighter"] = playerInfo.name;
        TrackingManager.I.TrackEvent("PLAY_BATTLE", data);
    }


    public void ChangeScene()
    {
        GlobalGUI.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }

    void LoadPlayerHero()
    {
        ConfigFighterRecord config = ConfigDataManager.configFighter.records[GameManager.I.player];

        GameObject obj = GameObject.Instantiate(Resources.Load("Characters/PLAYER") as GameObject);
        playerCharacter = obj.GetComponent<BaseCharacter>();

        string[] lvInfos = config.GetLevelData();
        int leng = lvInfos.Length;
        CharacterInfo[] listLvInfo = new CharacterInfo[leng];
        for (int i = 0; i < leng; i++)
        {
            string info = string.Format("CharacterInfo/{0}", lvInfos[i]);
            // A copy, so the scaling below never reaches the shared asset of a later battle.
            listLvInfo[i] = Object.Instantiate(Resources.Load(info) as CharacterInfo);
            if (DataManager.I.saveData.gameDifficult == GameDifficult.Normal)
            {
                // Normal difficulty raises the copy's HP by a fifth, truncated: 100 becomes 120,
                // 101 becomes 121.
                listLvInfo[i].maxHP = (int)(1.2f * listLvInfo[i].maxHP);
            }
        }

        InGameGUI.I.p1Hub.SetAvatar(config.image);
        playerCharacter.InitFighter(listLvInfo);
        obj.transform.position = mapInfo.p1SpawmPoint.position;
    }

    void LoadAiHero()
    {
        ConfigFighterRecord config = ConfigDataManager.configFighter.records[GameManager.I.npc];

        GameObject obj = GameObject.Instantiate(Resources.Load("Characters/AI") as GameObject);
        aiCharacter = obj.GetComponent<BaseCharacter>();
        string[] lvInfos = config.GetLevelData();
        int leng = lvInfos.Length;
        CharacterInfo[] listLvInfo = new CharacterInfo[leng];
        for (int i = 0; i < leng; i++)
        {
            string info = string.Format("CharacterInfo/{0}", lvInfos[i]);
            // The AI uses the loaded assets directly, with no copy and no difficulty scaling.
            listLvInfo[i] = Resources.Load(info) as CharacterInfo;
        }
        InGameGUI.I.p2Hub.SetAvatar(config.image);
        aiCharacter.InitFighter(listLvInfo);
        obj.transform.position = mapInfo.p2SpawmPoint.position;
    }

    public void OnPause()
    {
        playerCharacter.OnPause();
        aiCharacter.OnPause();
    }

    IEnumerator Co_LoadNextEnemy()
    {
        yield return null;

        // The old AI stays alive until the end of the coroutine so its position can seed the new
        // one and the handover can play out.
        BaseCharacter lastAI = aiCharacter;

        LoadAiHero();
        // The new AI is placed 30 units above where the old one stands, instead of at the map
        // spawn point that LoadAiHero set.
        aiCharacter.transform.position = new Vector3(lastAI.transform.position.x, lastAI.transform.position.y + 30.0f, lastAI.transform.position.z);

        // Both fighters must target the new AI before the old one is destroyed.
        playerCharacter._oppenent = aiCharacter;
        aiCharacter._oppenent = playerCharacter;
        yield return null;

        aiCharacter.PlaySound(SoundIndex.TELEPORT);
        aiCharacter.PlayAnimation("Tranform_2_2");
        yield return new WaitForSeconds(3f);

        aiCharacter.StartFight();
        CameraFxHandle.I.SetP(playerCharacter.transform, aiCharacter.transform);
        yield return new WaitForSeconds(3f);

        // Destroyed six seconds after the swap began, once the new fighter is already fighting and
        // framed by the camera.
        GameObject.DestroyImmediate(lastAI.gameObject);
    }

    IEnumerator ReadyFight()
    {
        // Runs immediately when started, up to the first wait; the whole sequence takes 3.5
        // seconds (0.5 + 1 + 1.2 + 0.8) before both fighters start.
        playerCharacter.PlayAnimation("Tranform_2_2");
        aiCharacter.PlayAnimation("Tranform_2_2");
        yield return new WaitForSeconds(0.5f);

        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.BATTLE);
        GlobalGUI.I.loadBattle.HideLoadBattle();

        yield return new WaitForSeconds(1f);
        InGameGUI.I.ExcuteReadyFX();
        playerCharacter.PlayAnimation("Tranform_2_2");
        aiCharacter.PlayAnimation("Tranform_2_2");

        yield return new WaitForSeconds(1.2f);
        InGameGUI.I.ExcuteFightFX();
        yield return new WaitForSeconds(0.8f);
        InGameGUI.I.menuBtn.SetActive(true);
        playerCharacter.StartFight();
        aiCharacter.StartFight();
    }

    void LoadInGameStuffs()
    {
        string mapName2Load = ConfigDataManager.configBattleMap.records[GameManager.I.map].prefab;
        GameObject mapObj = Instantiate(Resources.Load(string.Format("Map/{0}", mapName2Load))) as GameObject;

        mapObj.transform.position = Vector3.zero;
        mapInfo = mapObj.GetComponent<MapInfo>();

        // The map is loaded first because both hero loaders place fighters at its spawn points.
        LoadPlayerHero();
        LoadAiHero();

        playerCharacter._oppenent = aiCharacter;
        aiCharacter._oppenent = playerCharacter;

        CameraFxHandle.I.SetP(playerCharacter.transform, aiCharacter.transform);
    }

    public void Reborn()
    {
        RebornCounter++;
        playerCharacter.Reborn();
        CameraFxHandle.I.ResetShow();
        // The whole intro replays after a revive, so both fighters restart together 3.5 seconds
        // later.
        StartCoroutine(ReadyFight());
    }


    public void BattleEnd(bool isWin)
    {
        // GameManager records the result before the matching win or lose effects play.
        if (isWin)
        {
            GameManager.I.PlayerWin();
            InGameGUI.I.ExcuteWinFX();
        }
        else
        {
            GameManager.I.PlayerLose();
            InGameGUI.I.ExcuteLoseFX();
        }
    }

    #region Pause

    public void OnResume()
    {
        playerCharacter.OnResume();
        aiCharacter.OnResume();
    }
    #endregion
}
