// Stand-in for the Unity engine's Input: a device; it reports only the keys the start hands on.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, Return, Space
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Stand-in only: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }
}
