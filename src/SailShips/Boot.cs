/*
 * Runs coroutines and delayed callbacks on the MonoBehaviour that Bootstrapper.Awake stores in
 * Bootstrapper.Coroutine, so none of these may be called before that Awake. WaitTime calls back
 * after the given seconds of scaled time, and WaitFrames after the given number of frames.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SailShips
{
    public static class Boot
    {
        public static Localization Localization { get; set; }

        public static void WaitTime(float seconds, Action callback)
        {
            StartCoRoutine(WaitTimeRoutine(seconds, callback));
        }

        public static void WaitFrames(int frames, Action callback)
        {
            StartCoRoutine(WaitFramesRoutine(frames, callback));
        }

        public static Coroutine StartCoRoutine(IEnumerator routine)
        {
            return Bootstrapper.Coroutine.StartCoroutine(routine);
        }

        public static void StopCoRoutine(Coroutine routine)
        {
            // A null handle is ignored, so callers may stop a routine that never started.
            if (routine != null)
                Bootstrapper.Coroutine.StopCoroutine(routine);
        }

        private static IEnumerator WaitTimeRoutine(float seconds, Action callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }

        private static IEnumerator WaitFramesRoutine(int frames, Action callback)
        {
            // With frames at 0 the loop is skipped, and the callback runs on the coroutine's first
            // step, which Unity executes inside StartCoroutine.
            for (var i = 0; i < frames; i++)
                yield return null;
            callback();
        }
    }
}
