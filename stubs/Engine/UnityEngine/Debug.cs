// Stands in for UnityEngine.Debug: writes to the console and into EngineHost.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// This is always true here, while Unity gives false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(null, string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        private static void Write(string level, object message)
        {
            string text = message?.ToString() ?? "Null";
            string line = level == null ? text : level + ": " + text;
            lock (EngineHost.Log)
            {
                EngineHost.Log.Add(line);
                Console.WriteLine(line);
            }
        }
    }
}
