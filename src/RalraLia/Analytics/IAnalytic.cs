using System.Collections.Generic;

namespace RalraLia.Analytics
{
    /// <summary>
    /// One analytics provider, as TrackingManager feeds it.
    /// </summary>
    public interface IAnalytic
    {
        void Init();
        void ApplicationOnPause(bool Paused);
        void TrackEvent(string eventName);
        void TrackEvent(string eventName, Dictionary<string, object> parameters);
    }
}
