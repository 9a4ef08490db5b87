/*
 * Keeps an orthographic camera framing two tracked transforms, zooming out when they spread apart,
 * clamping the view to the map's bounds and passing shakes to a child CameraShake. SetP must run
 * first, because it gathers the camera, map info and shake component and switches on the per-frame
 * update. ShowP1, ShowP2 and ResetShow choose whether p1 alone, p2 alone or both are framed.
 */
using DG.Tweening;
using UnityEngine;


public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
	private Camera cam;



	private CameraShake cameraShake;
	private Transform camTransform;
	private Transform p1;
	private Transform p2;
	private float size = 180f;
	private float mHeight;
	private MapInfo info;
	private Vector3 target;
	private float targetSize;
	private bool isP1Follow;
	private bool showTarget;
	private bool showBullet;

	public void ResetShow()
	{
		isP1Follow = false;
		showBullet = false;
	}

	private void UpdateUsePos()
	{
		Vector3 pos1 = p1.position;
		Vector3 pos2 = p2.position;
		// Following p1 is checked first, so if both flags are set the view collapses onto p1.
		if (isP1Follow)
		{
			pos2 = pos1;
		}
		else if (showBullet)
		{
			pos1 = pos2;
		}

		float distY = Mathf.Abs(pos1.y - pos2.y);
		float distX = Mathf.Abs(pos1.x - pos2.x);
		// mHeight is size scaled by the screen's aspect, so 180 on a 1920x1080 screen gives
		// 101.25, and the zoom-out to 175 triggers at the same relative spread on either axis.
		if (distY > mHeight || distX > size)
		{
			targetSize = 175f;
		}
		else
		{
			targetSize = 130f;
		}

		float viewHeight = cam.orthographicSize * 2f;
		float viewWidth = viewHeight * Screen.width / Screen.height;
		Vector3 center = (pos1 + pos2) / 2f;

		// If pos2 has left the current view horizontally, pos1 is kept 5 units inside the view
		// edge nearest it and the view extends toward pos2.
		if (Mathf.Abs(pos2.x - camTransform.position.x) > viewWidth / 2f)
		{
			if (pos1.x > pos2.x)
			{
				center.x = pos1.x - viewWidth / 2f + 5f;
			}
			else
			{
				center.x = pos1.x + viewWidth / 2f - 5f;
			}
		}

		if (Mathf.Abs(pos2.y - camTransform.position.y) > viewHeight / 2f)
		{
			if (pos1.y > pos2.y)
			{
				center.y = pos1.y - viewHeight / 2f + 20f;
			}
			else
			{
				center.y = pos1.y + viewHeight / 2f - 20f;
			}
		}

		// The bottom is clamped before the top and the left before the right, so when the view is
		// larger than the map range, the top and right limits win.
		float overflow = center.y - viewHeight / 2f - (info.ground - 60f);
		if (overflow < 0f)
		{
			center.y -= overflow;
		}
		overflow = center.y + viewHeight / 2f - (info.sky + 20f);
		if (overflow > 0f)
		{
			center.y -= overflow;
		}
		overflow = center.x - viewWidth / 2f - (info.left - 20f);
		if (overflow < 0f)
		{
			center.x -= overflow;
		}
		overflow = center.x + viewWidth / 2f - (info.right + 20f);
		if (overflow > 0f)
		{
			center.x -= overflow;
		}

		center.z = -30f;
		target = center;
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, targetSize, Time.deltaTime * 7f);
		camTransform.position = Vector3.MoveTowards(camTransform.position, target, 10f);
	}

	private void Update()
	{
		if (showTarget)
		{
			UpdateUsePos();
		}
	}

	public void ShakeShort()
	{
		cameraShake.ShakeShort();
	}

	public void ShowP1()
	{
		isP1Follow = true;
		showBullet = false;
	}

	public void ShowP2()
	{
		isP1Follow = false;
		showBullet = true;
	}

	public void ShakeNormal()
	{
		cameraShake.Shake();
	}

	public void SetP(Transform p1_, Transform p2_)
	{
		info = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		camTransform = transform;
		target = transform.position;
		targetSize = 130f;
		cam = Camera.main;
		cameraShake = (CameraShake) GetComponentInChildren(typeof(CameraShake));
		mHeight = size * Screen.height / Screen.width;
		p1 = p1_;
		p2 = p2_;
		isP1Follow = false;
		showBullet = false;
		showTarget = true;
	}
}
