/*
 * Sends analytics events to the Facebook SDK and logs an app activation at startup and on resume,
 * initializing the SDK first if needed.
 */
using UnityEngine;

namespace RalraLia.Analytics
{
    using System.Collections.Generic;
    using Facebook.Unity;

    public class FacebookAnalytics : IAnalytic
    {
        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName);
        }
        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            // The null argument leaves the event's value-to-sum unset.
            FB.LogAppEvent(eventName, null, parameters);
        }

		public void Init()
		{
			if(FB.IsInitialized)
			FB.ActivateApp();
			else
			FB.Init(delegate()
			{
				FB.ActivateApp();
			});
		}

		public void ApplicationOnPause(bool Paused)
		{
			// Only resuming (Paused false) logs activation; pausing does nothing.
			if(!Paused)
			if(FB.IsInitialized)
				FB.ActivateApp();
			else
				FB.Init(delegate()
				{
					FB.ActivateApp();
				});  
		}
    }
}
