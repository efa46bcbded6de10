// Stands in for UnityEngine.Input (keys, mouse, touches), filled by EngineHost for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> PendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> PendingMouseButtons = new HashSet<int>();
        internal static readonly List<Touch> PendingTouches = new List<Touch>();
        internal static Vector3 PendingMousePosition;

        private static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        private static readonly HashSet<int> MouseButtons = new HashSet<int>();
        private static readonly List<Touch> Touches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => Touches.Count;

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return MouseButtons.Contains(button);
        }

        internal static void BeginFrame()
        {
            Keys.UnionWith(PendingKeys);
            MouseButtons.UnionWith(PendingMouseButtons);
            Touches.AddRange(PendingTouches);
            mousePosition = PendingMousePosition;
            PendingKeys.Clear();
            PendingMouseButtons.Clear();
            PendingTouches.Clear();
        }

        internal static void EndFrame()
        {
            Keys.Clear();
            MouseButtons.Clear();
            Touches.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            PendingKeys.Clear();
            PendingMouseButtons.Clear();
            PendingTouches.Clear();
            PendingMousePosition = Vector3.zero;
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        /// <summary>
        /// Stationary is 1 here, while Unity's TouchPhase numbers it 2.
        /// </summary>
        Stationary
    }
}
