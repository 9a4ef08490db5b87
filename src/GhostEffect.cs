/*
 * Tints a list of trailing ghost sprites so that older ones fade out, driven by frame counters in
 * Update while RunGhostFx has switched spawning on. Each trail part is later removed from the list
 * and despawned to the shared "InGameEffect" pool by AnimateTrailPart after a fixed frame count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhostEffect : MonoBehaviour
{
    #region REF
    public Transform ghostPrefabs;
    private Color color = new Color(255, 255, 255, 100);


    private PathologicalGames.SpawnPool ghostEffectPool;

    public SpriteRenderer spriteRenderer;

    private bool isSpawn;
    private Transform cacheTransform;
    private float byte_color;

    private List<SpriteRenderer> trailParts = new List<SpriteRenderer>();
    private int ghostDelay;
    /// <summary>
    /// AnimateTrailPart counts this in rendered frames, not seconds.
    /// </summary>
    private int ghostDelaySeconds = 15;
    #endregion

    #region METHOD

    void Start()
    {
        cacheTransform = transform;
        ghostEffectPool = PathologicalGames.PoolManager.Pools["InGameEffect"];
        byte_color = color.a;
    }

    //SHOST EFFECT
    public void RunGhostFx(Color _color)
    {
        isSpawn = true;
        color = _color;
        byte_color = color.a;
    }

    public void StopGhostFx()
    {
        isSpawn = false;
    }
    #endregion

    private float alpha;
    private float percent;

    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        else
        {
            if (isSpawn) // neu tao ao tren ghost
            {
                // ghostDelay counts 2, 1, 0, so SpawnGhost is called every third frame while
                // spawning is on.
                if (ghostDelay <= 0)
                {
                    SpawnGhost();
                    ghostDelay = 2;
                }
                else
                {
                    ghostDelay--;
                }
                #region XOA ANH
                alpha = byte_color;
                // Alpha steps down evenly from the newest part to the oldest: alpha 1 with 4 parts
                // gives 0.75, 0.5, 0.25, 0. With no parts the loop does not run.
                percent = byte_color / trailParts.Count;
                for (int i = trailParts.Count - 1; i >= 0; i--)
                {
                    alpha = alpha - (percent);
                    color.a = alpha;
                    trailParts[i].color = color;
                }
                #endregion
            }
        }
    }

    void SpawnGhost()
    {
    }

    IEnumerator AnimateTrailPart(SpriteRenderer trailPartRenderer)
    {
        int delay = ghostDelaySeconds;
        while (delay > 0)
        {
            delay--;
            yield return null;
        }

        // Removed from the list before despawning so Update no longer tints a renderer that is
        // back in the pool.
        trailParts.Remove(trailPartRenderer);
        ghostEffectPool.Despawn(trailPartRenderer.transform);
    }

    public void SetSprSortingOrder(int order)
    {
    }

}
