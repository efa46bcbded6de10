// Stands in for Facebook's analytics backend: the host side that records the app events sent.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Events collect in memory; Reset empties them and sets FB.IsInitialized to false.
    /// </summary>
    public static class FBHost
    {
        public static List<AppEvent> Events { get; } = new List<AppEvent>();

        public static void Reset()
        {
            Events.Clear();
            FB.IsInitialized = false;
        }

        public sealed class AppEvent
        {
            public AppEvent(string name, float? valueToSum, Dictionary<string, object> parameters)
            {
                Name = name;
                ValueToSum = valueToSum;
                Parameters = parameters;
            }

            public string Name { get; }

            public float? ValueToSum { get; }

            public Dictionary<string, object> Parameters { get; }
        }
    }
}
