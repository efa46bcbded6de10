/*
 * Sends Unity Analytics custom events and logs what each send returned. DebugEvent builds an empty
 * or one-pair dictionary and forwards it only in debug builds, so release builds drop those
 * events. ForceSend flushes the queued events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SailShips
{
    public class Analytics
    {
        public void Event(string name, Dictionary<string, object> data)
        {
            var result = global::UnityEngine.Analytics.Analytics.CustomEvent(name, data);
            // The result is logged whether or not the event was accepted.
            Debug.Log($"Analytics: {name} -> {result}");
        }

        public void DebugEvent(string name)
        {
            DebugEvent(name, new Dictionary<string, object>());
        }

        public void DebugEvent(string name, string key, string value)
        {
            DebugEvent(name, new Dictionary<string, object> {{key, value}});
        }

        public void DebugEvent(string name, Dictionary<string, object> data)
        {
            if (Debug.isDebugBuild)
                Event(name, data);
        }

        public void ForceSend()
        {
            global::UnityEngine.Analytics.Analytics.FlushEvents();
        }
    }
}
