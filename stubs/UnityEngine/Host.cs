// The HOST API: not part of the game engine (Unity) and not one of its stand-ins. It lets the example program and
// the tests drive the engine stand-in: advance frames, build scenes and prefabs, register resources, press keys,
// set folders, and reset the world between tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Each frame, after Time advanced, before FixedUpdate/Update.
        public static event Action FrameStarted;
        // Each frame, after LateUpdate and end-of-frame coroutines (before deferred destroys and scene loads).
        public static event Action FrameEnded;
        // Raised by Reset(): stand-ins clear their static state.
        public static event Action WorldReset;

        static readonly string s_base = AppContext.BaseDirectory;
        public static string ResourcesPath { get; set; } = Path.Combine(s_base, "Resources");
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(s_base, "StreamingAssets");
        public static string Version { get; set; } = "1.0";
        public static bool QuitRequested { get; set; }
        // Exceptions thrown by messages and coroutines (the engine logs them and goes on), and every log line.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<(LogType type, string message)> Logs = new List<(LogType, string)>();

        // Destroys every object, clears scenes, resources, time, input, physics and logs; then raises WorldReset.
        public static void Reset()
        {
            World.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Values.Clear();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Application.Reset();
            Debug.Reset();
            QuitRequested = false;
            Errors.Clear();
            Logs.Clear();
            WorldReset?.Invoke();
        }

        // One frame of dt seconds (see World.Step for the order of the frame).
        public static void Step(float dt)
        {
            Input.NextFrame();
            World.Step(dt);
        }

        // Frames of dt seconds until `seconds` of unscaled time have passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
            for (int i = 0; i < frames; i++) Step(dt);
        }

        // What SceneManager.LoadScene(name) builds.
        public static void RegisterScene(string name, Action build) => SceneManager.Builders[name] = build;

        // Builds the boot scene now: objects built inside get Awake/OnEnable after build returns, Start on the next frame.
        public static void BuildScene(string name, Action build)
        {
            if (build != null && !SceneManager.Builders.ContainsKey(name)) SceneManager.Builders[name] = build;
            SceneManager.Build(name, build ?? SceneManager.Builders[name]);
        }

        public static void BuildScene(Action build) => BuildScene("Boot", build);

        // A prefab: an asset object that never gets a message, is in no scene and lives only through its copies.
        public static GameObject MakePrefab(Func<GameObject> build)
        {
            World.BeginPrefab();
            try { return build(); }
            finally { World.EndPrefab(); }
        }

        // Turns an object built at run time (and its children) into a prefab asset.
        public static GameObject Prefab(GameObject go)
        {
            World.MarkAsset(go);
            return go;
        }

        public static void RegisterResource(string path, Object asset) => Resources.Registered[path.Replace('\\', '/').Trim('/')] = asset;

        // The key reads as down (Input.GetKeyDown) during the next frame.
        public static void PressKey(KeyCode key) => Input.Press(key);

        internal static void RaiseFrameStarted() => FrameStarted?.Invoke();
        internal static void RaiseFrameEnded() => FrameEnded?.Invoke();
    }
}
