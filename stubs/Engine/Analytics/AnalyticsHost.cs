// Stands in for the analytics service: the host side that records custom events and flushes.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class AnalyticsHost
    {
        public static List<CustomEvent> Events { get; } = new List<CustomEvent>();

        public static int Flushes { get; set; }

        public static void Reset()
        {
            Events.Clear();
            Flushes = 0;
        }

        public sealed class CustomEvent
        {
            public CustomEvent(string name, IDictionary<string, object> data)
            {
                Name = name;
                Data = data;
            }

            public string Name { get; }

            public IDictionary<string, object> Data { get; }
        }
    }
}
