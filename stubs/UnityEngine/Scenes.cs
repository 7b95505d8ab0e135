// Stand-in for the game engine (Unity): UnityEngine.SceneManagement (scenes the host registers by name).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        static Scene s_active;
        static int s_handles;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => s_active;

        // The scene loads at the end of the frame, as in the engine.
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !Builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            World.PendingScene = sceneName;
        }

        internal static void Load(string sceneName)
        {
            var previous = s_active;
            World.UnloadScene();
            Build(sceneName, Builders[sceneName]);
            activeSceneChanged?.Invoke(previous, s_active);
        }

        // Objects built here get their fields first; Awake/OnEnable run once the build has returned.
        internal static void Build(string sceneName, Action build)
        {
            s_active = new Scene { handle = ++s_handles, name = sceneName };
            World.Suspend();
            try { build?.Invoke(); }
            finally { World.Resume(); }
        }

        internal static void Reset()
        {
            Builders.Clear();
            s_active = default;
            activeSceneChanged = null;
        }
    }
}
