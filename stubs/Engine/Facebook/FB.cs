// Stands in for the Facebook SDK (Facebook.Unity.FB): Init completes on the main loop; app events are recorded in FBHost.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        /// <summary>
        /// Reads no app id or settings, unlike the SDK; initialization finishes only when
        /// EngineHost.Post runs the callback.
        /// </summary>
        public static void Init(Action onInitComplete)
        {
            EngineHost.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            }
            FBHost.Events.Add(new FBHost.AppEvent(logEvent, valueToSum, parameters));
        }
    }

    public static class AppEventName
    {
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
    }
}
