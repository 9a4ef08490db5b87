/*
 * Ties this hitbox to the BaseCharacter on its own GameObject or its nearest ancestor, looked up
 * in Awake.
 */
using UnityEngine;

public class HitboxArea : MonoBehaviour
{
	[HideInInspector]
	public BaseCharacter parent;

	private void Awake()
	{
		parent = GetComponentInParent<BaseCharacter>();
	}

	private void FindParent()
	{
		parent = GetComponentInParent<BaseCharacter>();
	}
}
