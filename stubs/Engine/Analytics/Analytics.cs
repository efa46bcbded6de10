// Stands in for UnityEngine.Analytics (Unity Analytics): custom events are recorded in AnalyticsHost.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Always Ok here; Unity Analytics can also return error results.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            AnalyticsHost.Events.Add(new AnalyticsHost.CustomEvent(customEventName, eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult FlushEvents()
        {
            AnalyticsHost.Flushes++;
            return AnalyticsResult.Ok;
        }
    }

    public enum AnalyticsResult
    {
        Ok
    }
}
