/*
 * Base class for the screens ViewManager spawns and swaps; its virtual hooks do nothing by
 * default, and its walk times default to zero seconds.
 */
using UnityEngine;

public class View : MonoBehaviour
{
	public virtual void Setup(ViewParams viewParams)
	{
	}

	public virtual void Refresh()
	{
	}

	public void SwitchingView()
	{
	}

	public virtual bool PreWalkIn()
	{
		return true;
	}

	public virtual bool PreWalkOut()
	{
		return true;
	}

	public virtual void WalkedIn()
	{
	}

	public virtual void WalkedOut()
	{
	}

	/// <summary>
	/// ViewManager waits this many seconds before calling WalkedIn.
	/// </summary>
	public virtual float WalkIn()
	{
		return 0f;
	}

	public virtual float WalkOut()
	{
		return 0f;
	}

	public void EmptyHook()
	{
	}

	public ViewIndex viewID;

	public Texture2D[] texturesUnloadWhenDestroy;
}
