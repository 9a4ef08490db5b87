/*
 * Moves a pooled projectile along its right axis each frame, raycasting over the step before
 * taking it. A hit on another ki blast destroys both, a hitbox hit applies the owner's
 * counter-attack data, and either despawns it. Spawning schedules a despawn after lifeTime, and
 * despawning shows the hit effect only after a hit.
 */
using UnityEngine;

public class CounterKi : BaseSkill {
	public float moveSpeed = 500;
	public float lifeTime = 5;
	private Transform cachedTransform;
	private bool isHit = false;
	private HitData hitData;

	public override void StartSkill (BaseCharacter owner_)
	{
		base.StartSkill(owner_);
		
		hitData = owner.GetHitData(HitDataIndexName.COUNTER_ATK); 
	}

	private void CheckHit(Vector2 moveDelta)
	{
		// Casting the full step length first catches targets the shot would otherwise jump past at
		// high speed.
		RaycastHit2D hit = Physics2D.Raycast(cachedTransform.position,cachedTransform.right,moveDelta.magnitude,targetMask);
		if(hit)
		{
			isHit = true;

			if(hit.collider.CompareTag("KI_BLAST"))
			{
				hit.collider.GetComponent<BaseSkill>().GetDestroy();
				owner.effectSpam.DespawnPrefab(cachedTransform);
				return;
			}
			HitboxArea br = hit.collider.GetComponent<HitboxArea>();
			if(br != null)
			{
				br.parent.OnGetHit(hitData, cachedTransform.position);
			}
			
			owner.effectSpam.DespawnPrefab(cachedTransform);
		}
	}

	// Use this for initialization
	private void Start ()
	{
		cachedTransform = transform;
	}
	
	// Update is called once per frame
	private void Update ()
	{	
		Vector3 moveTemp = cachedTransform.right * moveSpeed * Time.deltaTime;
		CheckHit(moveTemp);
		
		cachedTransform.position += moveTemp;
	}

	public override void GetDestroy ()
	{
		owner.effectSpam.DespawnPrefab(transform);
	}

	private void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		isHit = false;
		pool.Despawn(transform,lifeTime);
	}

	private void OnDespawned(PathologicalGames.SpawnPool pool)
	{
		if(isHit == true)
		{
			Transform tr = owner.effectSpam.SpawnPrefab(hitData.hitFx);
			tr.position = cachedTransform.position;
		}
	}
}
