/*
 * Spawns a fighter's effects (jump, move, smoke, block, ki-charge aura and transform aura) from
 * the shared "InGameEffect" pool and places them relative to the fighter's first child transform.
 * Init must run before anything else: it caches that child, its "SPRITE" child and the audio
 * handle, creates a movable spawn point under the child, and registers the pooled prefabs. Offsets
 * become world positions by moving that spawn point, so they follow the child's rotation and
 * scale. Aura pieces from both aura methods share one list, so a single hide call despawns them
 * all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FighterEffectSpam : MonoBehaviour
{
    #region REF
    [Header("Shost Prefabs Object")]
    public Transform ghostPrefab;
    [Header("Aura Prefabs Object")]
    public FighterEffectItem auraPrefab;
    public FighterEffectItem chargeKiGround1Prefab;
    public FighterEffectItem chargeKiGround2Prefab;
    [Header("Tranform Aura Prefabs Object")]
    public FighterEffectItem tranformAuraPrefab;
    [Header("Super Aura Object")]
    public FighterEffectItem superAuraFx;
    [Header("Move Prefabs Object")]
    public FighterEffectItem jumpFXPrefab;
    public FighterEffectItem moveFXPrefab;
    public FighterEffectItem smokeFXPrefab;
    [Header("Hit Prefabs Object")]
    public FighterEffectItem groundSmash;
    public FighterEffectItem blockFxPrefab;

    /// <summary>
    /// Looked up by name in Init and null until then, so every spawn and despawn call needs Init
    /// first.
    /// </summary>
    private PathologicalGames.SpawnPool spawnPool;

    /// <summary>
    /// Live aura, transform-aura and ground-charge instances, filled by ShowAura and
    /// ShowAuraTranform and emptied when either one hides.
    /// </summary>
    private List<Transform> auraList;

    /// <summary>
    /// First child of this object, used as the anchor for positions, rotation and parenting of
    /// effects.
    /// </summary>
    private Transform transform_prefab;
    private Transform triggerSprite;
    /// <summary>
    /// Helper child of transform_prefab whose local position is overwritten by
    /// CalculatorSpawnPosition, so it keeps the last offset used.
    /// </summary>
    private Transform spawnPoint;

    private AudioHandle audioHandle;
    #endregion

    /// <summary>
    /// Multiplied component-wise into aura scales; at (1,1,1) the prefab's own scale is used
    /// unchanged.
    /// </summary>
    private Vector3 bodySize = Vector3.one;

    #region METHOD
    public Transform SpawnPrefab(Transform prefab)
    {
        return spawnPool.Spawn(prefab);
    }

    public void Despawn(Transform prefab, float time)
    {
        spawnPool.Despawn(prefab, time);
    }
    /// <summary>
    /// Despawns each listed instance at once but leaves the list itself untouched, so the caller
    /// still holds the old references.
    /// </summary>
    public void DespawnPrefabs(List<Transform> prefabs)
    {
        int count = prefabs.Count;
        for (int i = 0; i < count; i++)
        {
            spawnPool.Despawn(prefabs[i]);
        }
    }

    public void SpawnJumpFX()
    {
        audioHandle.PlaySound(SoundIndex.JUMP);
        Transform t = spawnPool.Spawn(jumpFXPrefab.prefab);
        t.position = CalculatorSpawnPosition(jumpFXPrefab.offset);
    }

    public void DespawnPrefab(Transform prefab)
    {
        spawnPool.Despawn(prefab);
    }

    public void SetBodySize(Vector3 body)
    {
    }

    public void AddNewPrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        CreatePrefab(prefab, preloadAmount, limitAmount);
    }

    public void ShowAuraTranform(bool isShow, Color auraColor)
    {
        if (isShow)
        {
            Transform t = spawnPool.Spawn(tranformAuraPrefab.prefab);
            t.GetComponent<SpriteRenderer>().color = auraColor;
            t.position = triggerSprite.position;
            t.localRotation = transform_prefab.localRotation;
            t.localScale = Vector3.Scale(tranformAuraPrefab.prefab.localScale, bodySize);
            auraList.Add(t);
        }
        else
        {
            // Hiding clears the shared list, so it also despawns any ki aura and ground effects
            // spawned by ShowAura.
            int count = auraList.Count;
            for (int i = 0; i < count; i++)
            {
                spawnPool.Despawn(auraList[i]);
            }
            auraList.Clear();
        }
    }

    public void SpawnMoveFX(bool isFlip)
    {
        Transform aura = spawnPool.Spawn(moveFXPrefab.prefab);
        aura.position = CalculatorSpawnPosition(moveFXPrefab.offset);
        // Mirrors the sprite horizontally when the caller passes true.
        aura.GetComponent<SpriteRenderer>().flipX = isFlip;
    }
    #endregion

    #region PRIVATE METHOD
    void CreatePrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        // Pools are keyed by prefab name, so a prefab already registered, or another with the same
        // name, is skipped and keeps its first preload settings.
        if (!spawnPool.prefabPools.ContainsKey(prefab.name))
        {
            PathologicalGames.PrefabPool prefabPool = new PathologicalGames.PrefabPool(prefab);

            prefabPool.preloadAmount = preloadAmount;
            // Despawned instances are kept rather than culled, so the pool does not shrink back
            // after a burst.
            prefabPool.cullDespawned = false;

            spawnPool.CreatePrefabPool(prefabPool);
        }
    }
    #endregion

    public void SpawnSmokeFX()
    {
        Transform t = spawnPool.Spawn(smokeFXPrefab.prefab);
        t.position = CalculatorSpawnPosition(smokeFXPrefab.offset);
    }

    public void Init()
    {
        auraList = new List<Transform>();
        audioHandle = GetComponent<AudioHandle>();
        // The first child is the anchor for every effect; GetChild throws if this object has no
        // child.
        transform_prefab = transform.GetChild(0);
        triggerSprite = transform_prefab.Find("SPRITE");

        // Starts at the child's origin with unit scale, so its world position equals the child's
        // until an offset is applied.
        var point = new GameObject("SpamEffPoint");
        point.transform.SetParent(transform_prefab);
        point.transform.localPosition = Vector3.zero;
        point.transform.localScale = new Vector3(1f, 1f, 1f);
        spawnPoint = point.transform;

        #region POOL
        spawnPool = PathologicalGames.PoolManager.Pools["InGameEffect"];

        // The ghost prefab gets ten preloaded instances; the others start with one.
        CreatePrefab(ghostPrefab, 10, 30);

        CreatePrefab(auraPrefab.prefab, 1, 1);
        CreatePrefab(tranformAuraPrefab.prefab, 1, 1);
        CreatePrefab(chargeKiGround1Prefab.prefab, 1, 1);
        CreatePrefab(chargeKiGround2Prefab.prefab, 1, 1);

        CreatePrefab(jumpFXPrefab.prefab, 1, 5);
        CreatePrefab(smokeFXPrefab.prefab, 1, 20);
        CreatePrefab(moveFXPrefab.prefab, 1, 20);

        CreatePrefab(groundSmash.prefab, 1, 1);

        CreatePrefab(blockFxPrefab.prefab, 1, 10);
        #endregion
    }

    public void ActiveSuperAuraFX()
    {
        // Created with Instantiate instead of the pool, so this class never despawns it.
        GameObject go = Instantiate(superAuraFx.prefab.gameObject) as GameObject;
        // This call moves spawnPoint to superAuraFx.offset, and the next line reads spawnPoint
        // directly, so it must come first.
        var pos_character = CalculatorSpawnPosition(superAuraFx.offset);

        go.transform.position = spawnPoint.position;
        go.transform.rotation = spawnPoint.rotation;
        go.transform.localScale = Vector3.Scale(go.transform.localScale, bodySize);
        // SetParent keeps the world position by default, so the aura stays where it was placed and
        // then follows the fighter.
        go.transform.SetParent(transform_prefab);
    }

    public Vector3 CalculatorSpawnPosition2(Vector3 offset)
    {
        // Adds the offset in world space and ignores the child's rotation and scale, unlike
        // CalculatorSpawnPosition.
        return transform_prefab.position + offset * 1;
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // The offset is applied in the child's local space: with the child at (2,0,0) and scale
        // (-1,1,1), offset (1,0,0) gives world (1,0,0).
        spawnPoint.localPosition = offset;
        return spawnPoint.position;
    }

    #region BLOCK EFFECT
    public void SpawnGroundSmashFX()
    {

    }

    public void SpawnBlockFX(Vector3 position)
    {
        Transform t = spawnPool.Spawn(blockFxPrefab.prefab);
        t.position = position;
    }

    public void ShowAura(bool isShow, bool isOnGround, Color auraColor)
    {
        if (isShow)
        {
            // Start and loop sounds play together; only the loop is stopped when hiding.
            audioHandle.PlaySound(SoundIndex.KI_CHARGE_START);
            audioHandle.PlaySound(SoundIndex.KI_CHARGE_LOOP);

            // Calling this twice with isShow true adds a second set of instances to the list;
            // hiding despawns both sets.
            Transform t = spawnPool.Spawn(auraPrefab.prefab);
            t.GetComponent<SpriteRenderer>().color = auraColor;
            t.position = triggerSprite.position;
            t.localRotation = transform_prefab.localRotation;
            t.localScale = Vector3.Scale(auraPrefab.prefab.localScale, bodySize);
            auraList.Add(t);

            // Ground effects go into the same list so the hide branch removes them along with the
            // aura.
            if (isOnGround)
            {
                Transform groundTransform = spawnPool.Spawn(chargeKiGround1Prefab.prefab);
                groundTransform.position = CalculatorSpawnPosition(chargeKiGround1Prefab.offset);
                auraList.Add(groundTransform);

                Transform groundTransform2 = spawnPool.Spawn(chargeKiGround2Prefab.prefab);
                groundTransform2.position = CalculatorSpawnPosition(chargeKiGround2Prefab.offset);
                auraList.Add(groundTransform2);
            }
        }
        else
        {
            audioHandle.StopSoundSmooth(SoundIndex.KI_CHARGE_LOOP);
            int count = auraList.Count;
            for (int i = 0; i < count; i++)
            {
                spawnPool.Despawn(auraList[i]);
            }
            auraList.Clear();
        }
    }
    #endregion
}
