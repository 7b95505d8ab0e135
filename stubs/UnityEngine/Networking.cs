// Stand-in for the game engine (Unity): asset bundles, the bundle cache, WWW and UnityWebRequest over local files.
// Bundle rule: a bundle is a zip archive (read with System.IO.Compression); each entry is one asset, found by its entry
// path or by its file name with or without extension (case-insensitive). Its type follows the extension: .png/.jpg →
// Sprite (with its Texture2D as a sub-asset), .mat → Material, .anim → AnimationClip, .wav/.mp3/.ogg → AudioClip,
// .prefab → GameObject (a blank prefab), anything else → TextAsset holding the entry's bytes. Asking for another type
// gives a blank object of that type (a component on a blank prefab for component types); a ScriptableObject or any
// other object asked from a .json entry gets its fields from the JSON. Each asset is made once per bundle and type,
// named after the entry's file name without extension. Async loads finish at the start of the next frame.
// Web: file:// addresses and plain local paths are read from disk at once; any other address fails at once with a
// network error (there is no server here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, Type> s_byExt = new Dictionary<string, Type>
        {
            [".png"] = typeof(Sprite), [".jpg"] = typeof(Sprite), [".jpeg"] = typeof(Sprite), [".mat"] = typeof(Material),
            [".anim"] = typeof(AnimationClip), [".wav"] = typeof(AudioClip), [".mp3"] = typeof(AudioClip), [".ogg"] = typeof(AudioClip),
            [".prefab"] = typeof(GameObject),
        };
        readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<(string, Type), Object> _made = new Dictionary<(string, Type), Object>();
        bool _unloaded;

        internal static string LocalPath(string url) => url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            var file = LocalPath(path ?? "");
            if (!File.Exists(file)) { Debug.LogError($"Unable to open archive file: {path}"); return null; }
            return FromBytes(File.ReadAllBytes(file), Path.GetFileName(file));
        }

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            try
            {
                var b = new AssetBundle { name = name };
                using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                    foreach (var e in zip.Entries.Where(e => e.Name.Length > 0))
                        using (var s = e.Open()) { var ms = new MemoryStream(); s.CopyTo(ms); b._entries[e.FullName] = ms.ToArray(); }
                return b;
            }
            catch (InvalidDataException) { Debug.LogError($"Failed to decompress data for the AssetBundle '{name}'."); return null; }
        }

        string Find(string name)
        {
            if (_unloaded) { Debug.LogError($"AssetBundle '{this.name}' was unloaded."); return null; }
            if (string.IsNullOrEmpty(name)) return null;
            name = name.Replace('\\', '/');
            if (_entries.ContainsKey(name)) return name;
            var key = _entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase));
            return key ?? _entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.ChangeExtension(k, null), name, StringComparison.OrdinalIgnoreCase));
        }

        Object Load(string name, Type type)
        {
            var entry = Find(name);
            if (entry == null) return null;
            s_byExt.TryGetValue(Path.GetExtension(entry).ToLowerInvariant(), out var natural);
            natural ??= typeof(TextAsset);
            if (natural == typeof(Sprite) && !type.IsAssignableFrom(natural) && type.IsAssignableFrom(typeof(Texture2D)))
                return ((Sprite)Load(name, typeof(Sprite))).texture; // an image's texture is a sub-asset of its sprite
            var t = type.IsAssignableFrom(natural) ? natural : type;
            if (t.IsAbstract || t.IsInterface) return null;
            if (_made.TryGetValue((entry, t), out var done) && Alive(done)) return done;
            return _made[(entry, t)] = Make(entry, t);
        }

        Object Make(string entry, Type t)
        {
            var bytes = _entries[entry];
            var name = Path.GetFileNameWithoutExtension(entry);
            bool json = entry.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
            Object o;
            if (t == typeof(TextAsset)) o = new TextAsset(bytes);
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var so = ScriptableObject.CreateRaw(t);
                if (json) JsonUtility.Overwrite(System.Text.Encoding.UTF8.GetString(bytes), so, true);
                so.name = name; so.Wake(); o = so;
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = Host.MakePrefab(() => { var g = new GameObject(name); if (t != typeof(GameObject)) g.AddComponent(t); return g; });
                o = t == typeof(GameObject) ? go : go.GetComponent(t);
            }
            else
            {
                o = (Object)Activator.CreateInstance(t, true);
                if (json) JsonUtility.Overwrite(System.Text.Encoding.UTF8.GetString(bytes), o, true);
                if (o is Sprite sp) sp.texture = new Texture2D { name = name };
            }
            o.name = name;
            return o;
        }

        public Object LoadAsset(string name) => Load(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => Load(name, typeof(T)) as T;
        public Object[] LoadAssetWithSubAssets(string name) => SubAssets(Load(name, typeof(Object)));
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object => SubAssets(Load(name, typeof(T))).OfType<T>().ToArray();
        static Object[] SubAssets(Object main) => main == null ? new Object[0] : main is Sprite s && s.texture != null ? new Object[] { s, s.texture } : new[] { main };

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(LoadAsset(name), null);
        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name) { var all = LoadAssetWithSubAssets(name); return new AssetBundleRequest(all.FirstOrDefault(), all); }

        // Unload(true) also destroys every asset loaded from the bundle; either way no more assets load from it.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in _made.Values.ToList())
                {
                    if (o is Sprite s && s.texture != null) DestroyImmediate(s.texture, true);
                    if (Alive(o)) DestroyImmediate(o is Component c ? c.gameObject : o, true);
                }
            _made.Clear(); _entries.Clear(); _unloaded = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        static readonly List<AssetBundleRequest> s_pending = new List<AssetBundleRequest>();
        static AssetBundleRequest()
        {
            Host.FrameStarted += () => { var now = s_pending.ToArray(); s_pending.Clear(); foreach (var r in now) r.SetDone(); };
            Host.WorldReset += () => s_pending.Clear();
        }
        readonly Object _asset;
        readonly Object[] _all;
        internal AssetBundleRequest(Object asset, Object[] all) { _asset = asset; _all = all; s_pending.Add(this); }
        public Object asset => isDone ? _asset : null;
        public Object[] allAssets => isDone ? _all ?? (_asset != null ? new[] { _asset } : new Object[0]) : null;
    }

    // The bundle cache of versioned downloads.
    public static class Caching
    {
        static readonly HashSet<(string, int)> s_cached = new HashSet<(string, int)>();
        static Caching() => Host.WorldReset += () => { s_cached.Clear(); expirationDelay = 150 * 24 * 3600; };
        public static bool ready => true;
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
        public static bool IsVersionCached(string url, int version) => s_cached.Contains((url, version));
        public static bool ClearCache() { s_cached.Clear(); return true; }
        internal static void Add(string url, int version) => s_cached.Add((url, version));
    }

    // Reads a local file (file:// or a plain path) at once; isDone is true as soon as it is made.
    public class WWW
    {
        public WWW(string url) { if (!Web.TryRead(url, out _bytes, out _error)) _bytes = new byte[0]; }
        readonly byte[] _bytes;
        readonly string _error;
        public bool isDone => true;
        public byte[] bytes => _bytes;
        public string error => _error;
    }

    static class Web
    {
        internal static bool TryRead(string url, out byte[] data, out string error)
        {
            data = null; error = null;
            bool local = url != null && (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !url.Contains("://"));
            if (!local) { error = "Cannot resolve destination host"; return false; }
            var path = AssetBundle.LocalPath(url);
            if (!File.Exists(path)) { error = "Cannot connect to destination host"; return false; }
            data = File.ReadAllBytes(path);
            return true;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] data;
        internal virtual string Received(string url) => null;
        public void Dispose() { }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly uint _version;
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) => _version = version;
        public AssetBundle assetBundle { get; private set; }
        internal override string Received(string url)
        {
            assetBundle = AssetBundle.FromBytes(data, Path.GetFileName(AssetBundle.LocalPath(url)));
            if (assetBundle == null) return "Failed to decompress data for the AssetBundle";
            if (_version != 0) Caching.Add(url, (int)_version);
            return null;
        }
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }

    // The whole request runs inside SendWebRequest: a local file is read, any other address is a network error.
    public class UnityWebRequest : IDisposable
    {
        readonly string _url;
        UnityWebRequestAsyncOperation _op;
        internal UnityWebRequest(string url, DownloadHandler handler) { _url = url; downloadHandler = handler; }
        public DownloadHandler downloadHandler { get; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_op != null) return _op;
            _op = new UnityWebRequestAsyncOperation();
            if (!isDone)
            {
                if (!Web.TryRead(_url, out var bytes, out var err)) { error = err; isNetworkError = true; }
                else
                {
                    responseCode = 200;
                    if (downloadHandler != null) { downloadHandler.data = bytes; error = downloadHandler.Received(_url); }
                }
                isDone = true;
            }
            _op.SetDone();
            return _op;
        }

        public void Abort()
        {
            if (isDone) return;
            error = "Request aborted"; isNetworkError = isDone = true;
            _op?.SetDone();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
            => new UnityWebRequest(uri, new DownloadHandlerAssetBundle(uri, version, crc));
    }
}
