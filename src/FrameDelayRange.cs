/*
 * Picks a random integer frame delay from two serialized bounds.
 */
using UnityEngine;

[System.Serializable]
public class FrameDelayRange
{
	public int minFrame;
	public int maxFrame;

	public int delay
	{
		get
		{
			// Each read draws anew; integer Random.Range never returns maxFrame unless both bounds
			// match.
			return Random.Range(minFrame, maxFrame);
		}
	}

	public int GetRandomDelay()
	{
		return Random.Range(minFrame, maxFrame);
	}
}
