// Stand-in for the Unity engine's Input: a device; it reports only the keys the start hands on.
// There is no pointer and no touch screen: the mouse stays at the screen's corner and no finger touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, Return, Space
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>Stand-in only: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }
}
