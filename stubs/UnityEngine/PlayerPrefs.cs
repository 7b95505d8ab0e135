// Stand-in for the game engine (Unity): PlayerPrefs, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static void DeleteAll() => Values.Clear();
    }
}
