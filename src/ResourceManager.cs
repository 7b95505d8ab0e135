/*
 * Wraps Resources.Load in a static cache: generic assets are keyed by type name plus path, and
 * audio clips are kept separately by path. Failed loads are logged, return null and are not
 * cached, so a later call retries. The named getters wrap fixed paths. ClearCache empties both
 * caches, unloads the clips' audio data and asks Unity to unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourceManager
{ 
    private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
    private static readonly Dictionary<string, AudioClip> _cachedClips = new Dictionary<string, AudioClip>();

    public static SpriteList GetPlanetSprites() => GetResource<SpriteList>("PlanetSprites");
    /// <summary>
    /// Throws NullReferenceException if DebugSettings can't be loaded, because the getter then
    /// returns null.
    /// </summary>
    public static bool DebugSettingsDebugMode => GetDebugSettings().DebugMode;

    public static TextAsset GetLanguageFile(string loc) {
        return null;
    }

    public static GeneralSettings GetGeneralSettings()
    {
        return GetResource<GeneralSettings>("GeneralSettings");
    }

    public static DebugSettings GetDebugSettings()
    {
        return GetResource<DebugSettings>("DebugSettings");
    }

    public static GameSettings GetGameSettings()
    {
        return GetResource<GameSettings>("GameSettings");
    }

    public static GameSettings GetAnimationSettings()
    {
        // Loads a GameSettings asset from a different path, so it gets its own cache entry apart
        // from GetGameSettings.
        return GetResource<GameSettings>("AnimationSettings");
    }

    public static GameObject GetMainCanvas()
    {
        return GetResource<GameObject>("UI/Canvas/Canvas");
    }

    public static AudioClip GetAudioClip(string path)
    {
        if (!_cachedClips.ContainsKey(path))
        {
            // A missing clip is not cached, so every request for that path retries the load and
            // logs again.
            var clip = Resources.Load<AudioClip>(path);
            if (clip != null)
            {
                _cachedClips.Add(path, clip);
            }
            else
            {
                Debug.LogErrorFormat("Cant load AudioClip at path: {0}", path);
                return null;
            }
        }

        return _cachedClips[path];
    }

    public static T GetResource<T>(string path)
        where T : Object
    {
        // Putting the type's full name in front of the path lets one path be cached separately for
        // each requested type.
        var key = typeof(T).ToString() + path;
        if (!_cache.ContainsKey(key))
        {
            var loaded = Resources.Load<T>(path);
            if (loaded != null)
            {
                _cache.Add(key, loaded);
            }
            else
            {
                Debug.LogErrorFormat("Cant load resource at path: {0}", path);
                return null;
            }
        }

        // The type prefix keeps keys apart, so this as-cast matches the type the entry was stored
        // under.
        return _cache[key] as T;
    }

    public static T GetAssetByReference<T>(string reference)
        where T : Object
    {
        // Goes through GetResource, so the AssetReference is cached while the asset it points to
        // is not cached separately.
        var assetReference = GetResource<AssetReference>($"AssetReferences/{reference}");
        if (assetReference == null || assetReference.asset == null)
        {
            Debug.LogError("asset is null " + reference);
            return null;
        }

        // A direct cast, so an asset of the wrong type throws InvalidCastException.
        return (T) assetReference.asset;
    }

    public static void ClearCache()
    {
        _cache.Clear();

        foreach (var pair in _cachedClips)
        {
            // Audio data is unloaded before the entries are dropped; a clip that is loaded again
            // has to reload its data.
            pair.Value.UnloadAudioData();
        }
        _cachedClips.Clear();

        Resources.UnloadUnusedAssets();
    }
}
