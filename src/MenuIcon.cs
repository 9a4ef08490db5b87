/*
 * At start, sets local x to the screen aspect ratio times 125, so 1920x1080 gives about 222.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class MenuIcon : MonoBehaviour
{
	private void Start()
	{
		float num = (float)Screen.width / (float)Screen.height;
		Vector3 vector = base.transform.localPosition;
		vector.x = num * 125f;
		base.transform.localPosition = vector;
	}
}
