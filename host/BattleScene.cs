// Host: builds what the battle scene (3) would hold, and the fighter, map, skill and effect prefabs
// the battle loads through Resources.
using System.Collections.Generic;
using LitJson;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class BattleScene
{
    // Each side's hitbox is on its own layer; its attack box, skills and beams look for the other's.
    // Skills share a layer, so shots and beams of both sides meet each other.
    public const int PlayerLayer = 8;
    public const int AILayer = 9;
    public const int SkillLayer = 10;

    static readonly Vector2 BodySize = new Vector2(50, 100);

    // The effect prefabs of this registration by name: both fighters share each one, as the
    // effect pool keeps one prefab pool per name.
    static Dictionary<string, GameObject> effects;

    /// <summary>
    /// Registers every prefab the battle loads: both fighters, each map of ConfigBattleMap, the
    /// skills and the effects the CharacterInfo assets name. Resources.root must be set.
    /// </summary>
    public static void RegisterPrefabs()
    {
        effects = new Dictionary<string, GameObject>();
        Resources.Register("Characters/PLAYER", Fighter<PlayerControl>("PLAYER", PlayerLayer, AILayer));
        GameObject ai = Fighter<NpcControl>("AI", AILayer, PlayerLayer);
        ai.AddComponent<AIControl>();
        Resources.Register("Characters/AI", ai);

        string maps = Resources.Load<TextAsset>("Config/ConfigBattleMap").text;
        foreach (ConfigBattleMapRecord record in JsonMapper.ToObject<ConfigBattleMap>(maps).records)
        {
            Resources.Register("Map/" + record.prefab, Map(record.prefab));
        }

        Resources.Register("Skills/KiBlast", KiBlast());
        Resources.Register("Skills/Kameha", Kameha());
        Resources.Register("Skills/FingerBeam", FingerBeam());
        foreach (string name in new[] { "Hit", "KiFx" })
        {
            Resources.Register("Effects/" + name, Effect(name, true));
        }
        Resources.Register("Effects/Aura", Effect("Aura", false));
    }

    /// <summary>
    /// The battle scene's objects: the manager, the battle GUI and the main camera.
    /// </summary>
    public static void Build()
    {
        GameObject manager = Engine.NewPrefab("InGameManager");
        manager.AddComponent<InGameManager>();

        GameObject gui = Engine.NewPrefab("InGameGUI");
        gui.AddComponent<RectTransform>();
        InGameGUI inGameGUI = gui.AddComponent<InGameGUI>();
        Placeholders.Fill(inGameGUI);
        Label(inGameGUI.readyImg, "READY", true);
        // The READY banner grows in from nothing when the countdown shows it.
        inGameGUI.readyImg.localScale = Vector3.zero;
        Label(inGameGUI.fightImg, "FIGHT", false);
        Label(inGameGUI.koImg, "K.O.", false);
        Label(inGameGUI.winImg, "YOU WIN", false);
        Label(inGameGUI.loseImg, "YOU LOSE", false);
        Label(inGameGUI.menuBtn.transform, "MENU", false);
        Label(inGameGUI.pushBtn.transform, "PUSH", false);

        GameObject cam = Engine.NewPrefab("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -30);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFxHandle>();
        Placeholders.Child<CameraShake>(cam, "CameraShake");

        Object.Instantiate(cam).name = "Main Camera";
        Object.Instantiate(gui).name = "InGameGUI";
        Object.Instantiate(manager).name = "InGameManager";
    }

    static void Label(Transform banner, string text, bool active)
    {
        Placeholders.Child<Text>(banner.gameObject, "TXT").text = text;
        banner.gameObject.SetActive(active);
    }

    /// <summary>
    /// A fighter: BODY (child 0, the body box) holding SPRITE (skeleton and ghost trail), SHADOW and
    /// the attack box, which stays off until an attack state switches it on; the hitbox on the
    /// fighter's own layer.
    /// </summary>
    static GameObject Fighter<T>(string name, int layer, int opLayer) where T : BaseCharacter
    {
        GameObject go = Engine.NewPrefab(name);
        go.AddComponent<T>().opMask = 1 << opLayer;

        BoxCollider2D body = Placeholders.Child<BoxCollider2D>(go, "BODY");
        body.size = BodySize;
        SpriteRenderer sprite = Placeholders.Child<SpriteRenderer>(body.gameObject, "SPRITE");
        SkeletonAnimation skeleton = sprite.gameObject.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        GhostEffect ghost = sprite.gameObject.AddComponent<GhostEffect>();
        ghost.spriteRenderer = sprite;
        ghost.ghostPrefabs = Effect("Ghost", false).transform;
        Placeholders.Child<Transform>(body.gameObject, "SHADOW");
        BoxCollider2D atk = Placeholders.Child<BoxCollider2D>(body.gameObject, "ATK");
        atk.transform.localPosition = new Vector3(45, 0, 0);
        atk.size = new Vector2(60, 60);
        atk.gameObject.AddComponent<CheckAtkCollider>().opMask = 1 << opLayer;
        atk.gameObject.SetActive(false);

        BoxCollider2D hitbox = Placeholders.Child<BoxCollider2D>(go, "HITBOX");
        hitbox.size = BodySize;
        hitbox.gameObject.layer = layer;
        hitbox.gameObject.AddComponent<HitboxArea>();

        FighterEffectSpam effects = go.AddComponent<FighterEffectSpam>();
        effects.ghostPrefab = ghost.ghostPrefabs;
        effects.auraPrefab = Item("ChargeAura", false);
        effects.chargeKiGround1Prefab = Item("ChargeGround1", false);
        effects.chargeKiGround2Prefab = Item("ChargeGround2", false);
        effects.tranformAuraPrefab = Item("TransformAura", false);
        effects.superAuraFx = Item("SuperAura", false);
        effects.jumpFXPrefab = Item("JumpFx", true);
        effects.moveFXPrefab = Item("MoveFx", true);
        effects.smokeFXPrefab = Item("SmokeFx", true);
        effects.groundSmash = Item("GroundSmash", true);
        effects.blockFxPrefab = Item("BlockFx", true);
        go.AddComponent<AudioHandle>();
        go.AddComponent<SpineAnimator>().skeletonAnimation = skeleton;
        FighterMoveController2D move = go.AddComponent<FighterMoveController2D>();
        move.colliderSize = BodySize;
        move.EnemyMask = 1 << opLayer;
        return go;
    }

    static FighterEffectItem Item(string name, bool autoDespawn)
    {
        return new FighterEffectItem { prefab = Effect(name, autoDespawn).transform };
    }

    /// <summary>
    /// A blank effect, made once a registration; one that ends by itself despawns a second after
    /// each spawn, as its particles would.
    /// </summary>
    static GameObject Effect(string name, bool autoDespawn)
    {
        GameObject go;
        if (!effects.TryGetValue(name, out go))
        {
            go = Engine.NewPrefab(name);
            go.AddComponent<SpriteRenderer>();
            if (autoDespawn)
            {
                go.AddComponent<AutoDespawn>();
            }
            effects[name] = go;
        }
        return go;
    }

    static GameObject Map(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "MAP";
        MapInfo map = go.AddComponent<MapInfo>();
        map.left = -1500;
        map.right = 1500;
        map.ground = 0;
        map.sky = 500;
        map.p1SpawmPoint = Placeholders.Child<Transform>(go, "P1");
        map.p1SpawmPoint.localPosition = new Vector3(-150, BodySize.y / 2, 0);
        map.p2SpawmPoint = Placeholders.Child<Transform>(go, "P2");
        map.p2SpawmPoint.localPosition = new Vector3(150, BodySize.y / 2, 0);
        return go;
    }

    /// <summary>
    /// The ki shot. Its box sits behind its origin, so the shot's own forward ray does not meet it,
    /// while beams and the other side's shots do.
    /// </summary>
    static GameObject KiBlast()
    {
        GameObject go = Skill("KiBlast", "KI_BLAST");
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(-12, 0);
        box.size = new Vector2(8, 8);
        go.AddComponent<CounterKi>();
        return go;
    }

    static GameObject Kameha()
    {
        GameObject go = Skill("Kameha", "KI_BEAM");
        go.AddComponent<BoxCollider2D>();
        Kameha beam = go.AddComponent<Kameha>();
        beam.moveSpeed = 400;
        beam.height = 40;
        // The beam reads its parts' widths as a quarter of their sprites' pixel widths.
        beam.startPoint = BeamPart(go, "START", 40);
        beam.midPoint = BeamPart(go, "MIDDLE", 40);
        beam.endPoint = BeamPart(go, "END", 40);
        return go;
    }

    static GameObject FingerBeam()
    {
        GameObject go = Skill("FingerBeam", "Untagged");
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<AutoDespawn>();
        FingerBeam beam = go.AddComponent<FingerBeam>();
        beam.moveSpeed = 800;
        beam.height = 10;
        beam.startPoint = BeamPart(go, "START", 10);
        beam.midPoint = BeamPart(go, "MIDDLE", 10);
        beam.endPoint = BeamPart(go, "END", 10);
        return go;
    }

    static GameObject Skill(string name, string tag)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = tag;
        go.layer = SkillLayer;
        return go;
    }

    static Transform BeamPart(GameObject beam, string name, int width)
    {
        SpriteRenderer part = Placeholders.Child<SpriteRenderer>(beam, name);
        part.sprite = Sprite.Create(new Texture2D(width, 16), new Rect(0, 0, width, 16), new Vector2(0, 0.5f));
        part.sharedMaterial = new Material();
        return part.transform;
    }
}

/// <summary>
/// Stands in for a particle effect that ends by itself: the pool takes it back a second after each
/// spawn.
/// </summary>
public class AutoDespawn : MonoBehaviour
{
    public float lifeTime = 1f;

    void OnSpawned(SpawnPool pool)
    {
        pool.Despawn(transform, lifeTime);
    }
}
