// Stands in for UnityEngine.Coroutine and the engine's coroutine scheduler (what each kind of yield waits for).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal MonoBehaviour Owner { get; }
        internal IEnumerator Routine { get; }
        internal bool Done { get; set; }
        internal int ResumeFrame { get; set; }
        internal bool AtEndOfFrame { get; set; }
        internal Func<bool> Ready { get; set; }
        internal Coroutine OwnedChild { get; set; }
    }

    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public static void Stop(Coroutine coroutine)
        {
            coroutine.Done = true;
            if (coroutine.OwnedChild != null)
            {
                Stop(coroutine.OwnedChild);
            }
        }

        public static void StopAll(Behaviour owner)
        {
            foreach (var coroutine in Running)
            {
                if (coroutine.Owner == owner)
                {
                    coroutine.Done = true;
                }
            }
        }

        public static void Clear()
        {
            Running.Clear();
        }

        public static void Tick(bool endOfFrame)
        {
            var advanced = new HashSet<Coroutine>();
            bool progress = true;
            while (progress)
            {
                progress = false;
                foreach (var coroutine in Running.ToArray())
                {
                    if (coroutine.Done || advanced.Contains(coroutine) || coroutine.AtEndOfFrame != endOfFrame
                        || Time.frameCount < coroutine.ResumeFrame || (coroutine.Ready != null && !coroutine.Ready()))
                    {
                        continue;
                    }
                    advanced.Add(coroutine);
                    Advance(coroutine);
                    progress = true;
                }
            }
            Running.RemoveAll(c => c.Done);
        }

        private static void Advance(Coroutine coroutine)
        {
            object current;
            try
            {
                if (!coroutine.Routine.MoveNext())
                {
                    coroutine.Done = true;
                    return;
                }
                current = coroutine.Routine.Current;
            }
            catch (Exception e)
            {
                coroutine.Done = true;
                Debug.LogException(e);
                return;
            }
            coroutine.Ready = null;
            coroutine.AtEndOfFrame = false;
            coroutine.OwnedChild = null;
            coroutine.ResumeFrame = Time.frameCount + 1;
            switch (current)
            {
                case WaitForSeconds wait:
                    float until = Time.time + wait.Seconds;
                    coroutine.Ready = () => Time.time >= until;
                    break;
                case WaitForEndOfFrame _:
                    coroutine.AtEndOfFrame = true;
                    if (EngineHost.InFrame && !EngineHost.InEndOfFrame)
                    {
                        coroutine.ResumeFrame = Time.frameCount;
                    }
                    break;
                case Coroutine other:
                    coroutine.Ready = () => other.Done;
                    break;
                case AsyncOperation operation:
                    coroutine.Ready = () => operation.isDone;
                    break;
                case IEnumerator nested:
                    var child = Start(coroutine.Owner, nested);
                    coroutine.OwnedChild = child;
                    coroutine.Ready = () => child.Done;
                    break;
            }
        }
    }
}
