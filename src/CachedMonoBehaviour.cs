/*
 * Looks up the object's Transform on first access and stores it; transform_ and CachedTransform
 * share that cached field and return it.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
	private Transform cachedTransform;

	public Transform transform_
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = GetComponent<Transform>();
			}

			return cachedTransform;
		}
	}

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = GetComponent<Transform>();
			}

			return cachedTransform;
		}
	}
}
