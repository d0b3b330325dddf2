// Stand-in for the engine's analytics service (UnityEngine.Analytics): custom events are recorded
// in Analytics.Recorded and logged.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static List<string> Recorded = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Recorded.Add(customEventName);
            Debug.Log("Analytics.CustomEvent " + customEventName + (eventData != null ? " (" + eventData.Count + " values)" : ""));
            return AnalyticsResult.Ok;
        }
    }
}
