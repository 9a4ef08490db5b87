/*
 * Forwards analytics calls to a list of IAnalytic trackers. Start adds a FacebookAnalytics
 * instance and calls Init on each tracker, and every later event or pause call goes to each
 * tracker in list order. Calls made before Start runs reach no tracker, because the list is empty
 * until then.
 */
using RalraLia;
using RalraLia.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : SingletonMono<TrackingManager>
{
    List<IAnalytic> trackers = new List<IAnalytic>();

    // Use this for initialization
    void Start()
    {
        trackers.Add(new FacebookAnalytics());
        foreach(IAnalytic tracker in trackers)
        {
            // Init runs once per tracker and happens before any event is forwarded after Start.
            tracker.Init();
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        foreach (IAnalytic tracker in trackers)
        {
            tracker.TrackEvent(eventName, parameters);
        }
    }

    /// <summary>
    /// Wraps one key/value pair in a new dictionary. For example, ("level_up", "level", "3")
    /// forwards the parameters {"level": "3"}.
    /// </summary>
    public void TrackEvent(string eventName, string Key, string value)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[Key] = value;
        TrackEvent(eventName, parameters);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        foreach (IAnalytic tracker in trackers)
        {
            tracker.ApplicationOnPause(pauseStatus);
        }
    }

    private void OnApplicationQuit()
    {
        Debug.LogError("TrackingManager: Add tracking OnApplicationQuit");
    }

    public void SendEvent(string eventName)
    {
        foreach (IAnalytic tracker in trackers)
        {
            tracker.TrackEvent(eventName);
        }
    }

	public void SendEventWithParameters(string eventName, Dictionary<string, object> parameters)
	{
		foreach (IAnalytic tracker in trackers)
		{
			tracker.TrackEvent(eventName, parameters);
		}
	}

    /// <summary>
    /// Builds the same single-entry dictionary as the three-string TrackEvent overload and has the
    /// same effect.
    /// </summary>
    public void TrackEventWithKey(string eventName, string Key, string value)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[Key] = value;
        TrackEvent(eventName, parameters);
    }

    public void TrackEvent(string eventName)
    {
        foreach (IAnalytic tracker in trackers)
        {
            tracker.TrackEvent(eventName);
        }
    }
}
