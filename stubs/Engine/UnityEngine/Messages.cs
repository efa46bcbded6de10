// Stands in for Unity's message dispatch: finds Awake, Update, OnTriggerStay... by name, private or public, on the class or its bases.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> NoArgCache = new ConcurrentDictionary<(Type, string), MethodInfo>();

        public static bool Has(object target, string name)
        {
            return FindNoArg(target.GetType(), name) != null;
        }

        public static void Call(object target, string name)
        {
            var method = FindNoArg(target.GetType(), name);
            if (method != null)
            {
                Invoke(target, method, null);
            }
        }

        public static bool Send(MonoBehaviour target, string name, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(Flags))
                {
                    if (method.Name != name)
                    {
                        continue;
                    }
                    var parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        Invoke(target, method, null);
                        return true;
                    }
                    if (parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        Invoke(target, method, new[] { value });
                        return true;
                    }
                }
            }
            return false;
        }

        private static MethodInfo FindNoArg(Type type, string name)
        {
            return NoArgCache.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null; t = t.BaseType)
                {
                    var method = t.GetMethod(key.Item2, Flags, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        return method;
                    }
                }
                return null;
            });
        }

        private static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                var result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator is started as a coroutine here, while
                // Unity does this only for some messages, such as Start, and not for Awake or
                // Update.
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
