/*
 * Jitters this transform's local position and z rotation around the position it had when enabled,
 * for a short, fading time set by Shake or ShakeShort.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private Transform myTransform;
	private float shakeTime;
	private float shakeAmount;
	private Vector3 startPos;

	public float maxShakeAmount = 0.7f;

	// Use this for initialization
	private void Awake()
	{
		myTransform = (Transform) GetComponent(typeof(Transform));
	}

	private void OnEnable()
	{
		startPos = myTransform.localPosition;
	}

	// Update is called once per frame
	private void Update()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		if (shakeTime > 0)
		{
			myTransform.localPosition = startPos + Random.insideUnitSphere*shakeAmount;
			var tempVector = Vector3.zero;
			tempVector.z = Random.value*shakeAmount;
			myTransform.localEulerAngles = tempVector;
			shakeTime -= Time.deltaTime;
			// The amount fades by 2 per second, so with the default 0.7, Shake goes from 0.7 to
			// about 0.1 over 0.3 seconds and ShakeShort goes from 0.35 to about 0.05.
			shakeAmount -= Time.deltaTime*2;
		}
		else
		{
			shakeTime = 0f;
			myTransform.localPosition = startPos;
			myTransform.localEulerAngles = Vector3.zero;
		}
	}

	public void Shake()
	{
		shakeAmount = maxShakeAmount;
		shakeTime = 0.3f;
	}

	public void ShakeShort()
	{
		shakeAmount = maxShakeAmount/2;
		shakeTime = 0.15f;
	}
}
