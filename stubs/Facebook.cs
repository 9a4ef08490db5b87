// Stand-in for the Facebook SDK (Facebook.Unity), used here for app-event analytics: nothing is sent;
// the SDK initializes at once and each app event and app activation is written to the log
// (Debug.Log). Written for this project from the game's calls.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            StringBuilder line = new StringBuilder("[Facebook] LogAppEvent ").Append(logEvent);
            if (valueToSum.HasValue)
            {
                line.Append(' ').Append(valueToSum.Value);
            }
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    line.Append(' ').Append(parameter.Key).Append('=').Append(parameter.Value);
                }
            }
            Debug.Log(line.ToString());
        }
    }
}
