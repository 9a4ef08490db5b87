using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
namespace RalraLia.Analytics
{
    public class FacebookAnalytics2
    {
        public void Init()
        {
            // Activation is skipped if FB is not yet initialized, and nothing here retries it.
            if(FB.IsInitialized)
                // mark app as active
                FB.ActivateApp();
        }

        /// <summary>
        /// Paused false means the app is back in the foreground, so each resume reports activation
        /// again.
        /// </summary>
        public void ApplicationOnPause(bool Paused)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!Paused)
            {
                //app resume
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
            }
        }

        static InitDelegate OnInitComplete = () => FB.ActivateApp();
        
        public void TrackEvent(string eventName,Dictionary<string,object> parameters)
        {
            FB.LogAppEvent(eventName, parameters: parameters);
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName, parameters: null);
        }
    }
}
