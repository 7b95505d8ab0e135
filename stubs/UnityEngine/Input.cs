// Stand-in for the game engine (Unity): keyboard Input; the host presses keys (down for the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, F12 = 293 }

    public static class Input
    {
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_next = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

        internal static void Press(KeyCode key) => s_next.Add(key);
        internal static void NextFrame() { s_down = s_next; s_next = new HashSet<KeyCode>(); }
        internal static void Reset() { s_down.Clear(); s_next.Clear(); }
    }
}
