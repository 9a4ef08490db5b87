/*
 * Draws a beam from start, stretched middle and end sprites that grows every frame and hits each
 * fighter inside it. StartSkill sets the base length through InitBeam. Each Update lengthens the
 * beam by moveSpeed per second, resizes the collider and middle sprite to match, then checks hits
 * over the new area.
 */
using UnityEngine;

using System.Collections.Generic;

public class FingerBeam : BaseSkill {
	public float height;
	public Transform startPoint;
	public Transform midPoint;
	public Transform endPoint;
	
	private float midWidth;
	private float startWidth;
	private float endWidth;

	public float moveSpeed = 1;
	private float dirX = 1;
	private Material midMaterial;
	private float beamLength;
	private BoxCollider2D boxCollider;

	private PathologicalGames.SpawnPool spawnPool;

	private List<int> hitList;

	public override void StartSkill (BaseCharacter _owner)
	{
		base.StartSkill(_owner);
		
		if(hitList == null)
		{
			hitList = new List<int>();
			midMaterial = midPoint.GetComponent<SpriteRenderer>().material;
			startWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			midWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			endWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			boxCollider = GetComponent<BoxCollider2D>();
		}
		else 
		{
			hitList.Clear ();
		}
		InitBeam();
	}

	private void InitBeam()
	{
		// Facing comes from the sign of the x scale, so a mirrored beam extends the other way
		// along the start point's right axis.
		dirX = transform.localScale.x > 0f?1:-1;
		beamLength = startWidth + midWidth + endWidth * 1;
		Vector3 beamDirTemp = startPoint.right * dirX;
		endPoint.position = startPoint.position 
			+ beamDirTemp * beamLength;
		
		Vector2 temp = boxCollider.size;
		temp.x = beamLength;
		boxCollider.size = temp;
		temp.y = 0f;
		// Offsetting by half the length puts the box's near edge at the object's origin, so it
		// covers only the span ahead.
		temp.x = (float)temp.x / 2f;
		boxCollider.offset = temp;

		Vector3 midPointTemp = midPoint.localScale;
		midPointTemp.x = 1;
		midPoint.localScale = midPointTemp;
	}

	private void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		spawnPool = pool;
	}

	// Update is called once per frame
	private void Update ()
	{
		UpdateBeam();
		CheckHit();
	}

	private void UpdateBeam()
	{
		Vector3 beamDirTemp = startPoint.right * dirX;
		beamLength += moveSpeed * Time.deltaTime;
		endPoint.position = startPoint.position 
			+ beamDirTemp * beamLength;
		
		Vector2 temp = boxCollider.size;
		temp.x = beamLength;
		boxCollider.size = temp;
		temp.y = 0f;
		temp.x = (float)temp.x / 2f;
		boxCollider.offset = temp;

		Vector3 midPointTemp = midPoint.localScale;
		// The middle scale is the length the two caps don't cover, measured in middle widths: with
		// caps of 10 and 10, a middle of 20 and a length of 60, it becomes (60 - 20) / 20 = 2.
		midPointTemp.x = (beamLength - startWidth - endWidth) / (midWidth);
		midPoint.localScale = midPointTemp;
		midMaterial.mainTextureScale = new Vector2(midPointTemp.x,1f);
	}
	
	/// <summary>
	/// Hits each fighter the beam reaches once per beam, with the ki shot's hit that CounterKi deals
	/// too; hitList keeps the ones already hit.
	/// </summary>
	private void CheckHit()
	{
		Vector3 beamDirTemp = startPoint.right * dirX;
		Vector3 midpoint = startPoint.position + beamDirTemp * (beamLength / 2f);
		// A zero-distance cast acts as an overlap test of a box centred halfway along the beam,
		// turned by the start point's z angle.
		RaycastHit2D[] hits = Physics2D.BoxCastAll(midpoint, new Vector2(beamLength, height), startPoint.eulerAngles.z, Vector2.zero, 0, (int)targetMask);
		for (int i = 0; i < hits.Length; i++)
		{
			HitboxArea target = hits[i].collider.GetComponent<HitboxArea>();
			// The ids belong to the parent fighter, so a fighter with several hitboxes still
			// counts once.
			if (target == null || hitList.Contains(target.parent.GetInstanceID()))
			{
				continue;
			}
			hitList.Add(target.parent.GetInstanceID());
			HitData hitData = owner.GetHitData(HitDataIndexName.COUNTER_ATK);
			target.parent.OnGetHit(hitData, hits[i].point);
			Transform fx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
			fx.position = hits[i].point;
		}
	}

	private void OnDrawGizmos ()
	{

	}
}
