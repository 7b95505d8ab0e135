// Stand-in for the game engine (Unity): Resources (assets loaded by path from the resources folder) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) => _bytes = Encoding.UTF8.GetBytes(text ?? "");
        internal TextAsset(byte[] bytes) => _bytes = bytes;
        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();
        static readonly string[] s_textExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Registered assets first; then files: a ScriptableObject from <path>.json, a TextAsset from a text file,
        // any other asset as a blank placeholder (its fields filled from the file when it is JSON). Null when missing.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = (path ?? "").Replace('\\', '/').Trim('/');
            if (Registered.TryGetValue(path, out var reg) && Object.Alive(reg))
            {
                if (type.IsInstanceOfType(reg)) return reg;
                if (reg is GameObject rg && typeof(Component).IsAssignableFrom(type)) return rg.GetComponent(type);
                return null;
            }
            if (s_loaded.TryGetValue((path, type), out var cached) && Object.Alive(cached)) return cached;
            var file = FindFile(path);
            if (file == null) return null;
            var name = Path.GetFileNameWithoutExtension(file);
            var ext = Path.GetExtension(file).ToLowerInvariant();
            Object result = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (ext != ".json" || type.IsAbstract) return null;
                var so = ScriptableObject.CreateRaw(type);
                JsonUtility.Overwrite(File.ReadAllText(file), so, true);
                so.name = name;
                so.Wake();
                result = so;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)) && s_textExt.Contains(ext)) result = new TextAsset(File.ReadAllBytes(file));
            else if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            else
            {
                result = (Object)Activator.CreateInstance(type, true);
                if (ext == ".json") JsonUtility.Overwrite(File.ReadAllText(file), result, true);
            }
            result.name = name;
            return s_loaded[(path, type)] = result;
        }

        static string FindFile(string path)
        {
            var full = Path.Combine(Host.ResourcesPath, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => f).FirstOrDefault();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This stub only drops the asset from its cache, so a later Load reads the file again;
            // Unity frees the asset's memory.
            foreach (var k in s_loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) s_loaded.Remove(k);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the operation is finished at once, unlike Unity, which frees
            // unreferenced assets over later frames.
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        internal static void Reset() { Registered.Clear(); s_loaded.Clear(); }
    }
}
