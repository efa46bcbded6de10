// Stands in for Unity's player loop: the host side that resets the scene, steps frames, posts to the main loop and feeds input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();

        private static readonly ConcurrentQueue<(int Generation, Action Action)> MainQueue = new ConcurrentQueue<(int, Action)>();
        private static readonly AutoResetEvent Wake = new AutoResetEvent(false);
        private static int _background;
        private static volatile int _generation;

        public static List<string> Log { get; } = new List<string>();

        internal static int Generation => _generation;
        internal static bool InFrame { get; private set; }
        internal static bool InEndOfFrame { get; private set; }

        public static void Reset()
        {
            _generation++;
            foreach (var go in Objects)
            {
                go.IsDestroyed = true;
                go.Components.ForEach(c => c.IsDestroyed = true);
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingDestroy.Clear();
            CoroutineScheduler.Clear();
            MainQueue.Clear();
            Time.Reset();
            Input.Clear();
            lock (Log)
            {
                Log.Clear();
            }
            PlayerPrefs.Reload();
            PhotonHost.Reset();
            AdsHost.Reset();
            StoreHost.Reset();
            FBHost.Reset();
            AnalyticsHost.Reset();
        }

        /// <summary>
        /// There is no FixedUpdate, physics or rendering step in this frame, while Unity's player
        /// loop runs them.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60)
        {
            InFrame = true;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunStarts();
            CallOnStarted("Update");
            CoroutineScheduler.Tick(false);
            CallOnStarted("LateUpdate");
            InEndOfFrame = true;
            CoroutineScheduler.Tick(true);
            DestroyPending();
            DrainMainQueue();
            Input.EndFrame();
            InEndOfFrame = false;
            InFrame = false;
        }

        public static void RunFrames(int n, float dt = 1f / 60)
        {
            for (int i = 0; i < n; i++)
            {
                Step(dt);
            }
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 10000, float dt = 1f / 60)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Step(dt);
                if (MainQueue.IsEmpty && Volatile.Read(ref _background) > 0)
                {
                    Wake.WaitOne(TimeSpan.FromSeconds(dt));
                }
            }
            return done();
        }

        public static void Post(Action action)
        {
            Post(action, _generation);
        }

        internal static void Post(Action action, int generation)
        {
            MainQueue.Enqueue((generation, action));
            Wake.Set();
        }

        internal static void BeginBackground()
        {
            Interlocked.Increment(ref _background);
        }

        internal static void EndBackground()
        {
            Interlocked.Decrement(ref _background);
            Wake.Set();
        }

        public static void PressKey(KeyCode key)
        {
            Input.PendingKeys.Add(key);
        }

        public static void Click(Vector2 screenPos)
        {
            Input.PendingMouseButtons.Add(0);
            Input.PendingMousePosition = screenPos;
        }

        public static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began)
        {
            Input.PendingTouches.Add(new UnityEngine.Touch { position = position, phase = phase });
        }

        private static void RunStarts()
        {
            while (true)
            {
                var waiting = Behaviours.Where(b => !b.Started && b.isActiveAndEnabled).ToList();
                if (waiting.Count == 0)
                {
                    return;
                }
                foreach (var behaviour in waiting)
                {
                    if (!behaviour.Started && behaviour.isActiveAndEnabled)
                    {
                        behaviour.Started = true;
                        Messages.Call(behaviour, "Start");
                    }
                }
            }
        }

        private static void CallOnStarted(string message)
        {
            foreach (var behaviour in Behaviours.ToArray())
            {
                if (behaviour.Started && behaviour.isActiveAndEnabled && Messages.Has(behaviour, message))
                {
                    Messages.Call(behaviour, message);
                }
            }
        }

        private static void DestroyPending()
        {
            var pending = PendingDestroy.ToArray();
            PendingDestroy.Clear();
            foreach (var obj in pending)
            {
                if (obj.IsDestroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    go.DestroyNow();
                }
                else
                {
                    ((Component)obj).DestroyNow();
                }
            }
        }

        private static void DrainMainQueue()
        {
            int count = MainQueue.Count;
            for (int i = 0; i < count && MainQueue.TryDequeue(out var item); i++)
            {
                if (item.Generation != _generation)
                {
                    continue;
                }
                try
                {
                    item.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
