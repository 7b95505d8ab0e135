/*
 * Loads Unity asset bundles by name and hands out assets from them, caching both. A bundle's
 * params come from two lists, one shipped in StreamingAssets and one saved from the server; a
 * coroutine then reads the bundle straight from disk when its URL is under StreamingAssets, or
 * otherwise downloads it through Unity's versioned cache with stall detection. Loaded bundles go
 * into a static cache and raise OnAssetBundleLoad. Asset getters look only in that cache, so a
 * bundle must finish loading before its assets are asked for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AssetBundlesLoader : MonoSingleton<AssetBundlesLoader>
{
	/// <summary>
	/// Pairs a loaded bundle with the fullVersion of the params used to load it, which
	/// IsAssetBundleLoaded reports back.
	/// </summary>
	public struct AssetBundleCached
	{
		public AssetBundle Bundle;
		public Int32 Version;
	}

	private BundlesStorage _streamingBundleStorage;
	private BundlesStorage _serverBundleStorage;

	public event Action<string> OnAssetBundleLoad;

	/// <summary>
	/// Counts in-flight entries, including those still holding a null request.
	/// </summary>
	public bool HasLoadingBundles
	{
		get
		{
			return _bundlesLoadingWWW.Count > 0;
		}
	}

	protected override void Init()
	{
		base.Init();

		// The bundle cache is static, so bundles left from an earlier instance are unloaded first;
		// the variant is set before any bundle name is looked up.
		UnloadAssetBundles();

		AssetBundleVariants.CalculateAssetBundleVariant();

		DontDestroyOnLoad(this);
		var bundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
		// Both lists are keyed by the major bundle version; the server list lives under the
		// writable persistent data path.
		_serverBundleStorage = new BundlesStorage(Application.persistentDataPath, bundleVersion);
		_streamingBundleStorage = new StreamingBundlesStorage(Application.streamingAssetsPath + "/AssetBundles", bundleVersion);
	}

	public T GetResourceAsset<T>(string bundleName, string path, string assetName, string extension, bool useAssetsCache = true) where T : UnityEngine.Object
	{
		// With path "ui", assetName "icon" and extension "png" this gives
		// "Assets/Prefabs/ResBundles/ui/icon.png".
		string fullPath = string.Format("{0}/{1}/{2}.{3}", "Assets/Prefabs/ResBundles", path, assetName, extension);
		return GetBundleAsset<T>(bundleName, fullPath, useAssetsCache);
	}

	public T GetSettingsAsset<T>(string bundleName, string path, string assetName, string extension) where T : UnityEngine.Object
	{
		string fullPath;
		// An empty path leaves out its segment, giving "Assets/SettingsBundles/name.ext" with no
		// double slash.
		if (string.IsNullOrEmpty(path))
		{
			fullPath = string.Format("{0}/{1}.{2}", "Assets/SettingsBundles", assetName, extension);
		}
		else
		{
			fullPath = string.Format("{0}/{1}/{2}.{3}", "Assets/SettingsBundles", path, assetName, extension);
		}
		return GetBundleAsset<T>(bundleName, fullPath);
	}

	public TextAsset GetSettingsXMLAsset(string path, string assetName)
	{
		return GetSettingsAsset<TextAsset>("settings", path, assetName, "xml");
	}

	public T[] GetBundleAssetWithSubAssets<T>(string bundleName, string fullPath, Boolean useAssetCache = true) where T : UnityEngine.Object
	{
		if (!_assetsWSACache.ContainsKey(bundleName))
		{
			_assetsWSACache.Add(bundleName, new Dictionary<String, UnityEngine.Object[]>());
		}

		// Keys join the type's full name to the path, so one path asked for as two types is loaded
		// and cached twice.
		string assetName = typeof(T) + fullPath;
		if (!_assetsWSACache[bundleName].ContainsKey(assetName))
		{
			T[] asset = null;
			if (!IsBundlesDisabled())
			{
				asset = LoadAssetWithSubAssetsFromBundle<T>(bundleName, fullPath);
			}

			if (!useAssetCache)
			{
				if (asset == null)
				{
					return null;
				}

				return asset;
			}

			// A null result is stored like any other and is returned until UnloadAssetBundle drops
			// this bundle's entries.
			_assetsWSACache[bundleName].Add(assetName, asset);
		}

		return _assetsWSACache[bundleName][assetName] as T[];
	}

	/// <summary>
	/// Same scheme as the sub-asset getter but with its own cache; misses are logged in debug mode,
	/// and with useAssetCache false the asset is returned without being stored.
	/// </summary>
	public T GetBundleAsset<T>(string bundleName, string fullPath, Boolean useAssetCache = true) where T : UnityEngine.Object
	{

		if (!_assetsCache.ContainsKey(bundleName))
		{
			_assetsCache.Add(bundleName, new Dictionary<String, UnityEngine.Object>());
		}

		string assetName = typeof(T) + fullPath;
		if (!_assetsCache[bundleName].ContainsKey(assetName))
		{
			T asset = default(T);
			if (!IsBundlesDisabled())
			{
				asset = LoadAssetFromBundle<T>(bundleName, fullPath);
				if(asset == null && ResourceManager.GetDebugSettings().DebugMode)
					UnityEngine.Debug.LogErrorFormat("Cant load {0} bundle asset: {1}", bundleName, fullPath);
			}

			if (!useAssetCache)
			{
				return asset;
			}

			_assetsCache[bundleName].Add(assetName, asset);
		}

		return _assetsCache[bundleName][assetName] as T;
	}

	/// <summary>
	/// Loads by the name given rather than a full path, shares _assetsCache with GetBundleAsset,
	/// and does not check IsBundlesDisabled.
	/// </summary>
	public T GetBundleAssetByName<T>(string bundleName, string assetName, Boolean useAssetCache = true) where T : UnityEngine.Object
	{

		if (!_assetsCache.ContainsKey(bundleName))
		{
			_assetsCache.Add(bundleName, new Dictionary<String, UnityEngine.Object>());
		}

		string assetTotalName = typeof(T) + assetName;
		if (!_assetsCache[bundleName].ContainsKey(assetTotalName))
		{
			T asset = default(T);
			asset = LoadAssetFromBundleByName<T>(bundleName, assetName);
			if (asset == null && ResourceManager.GetDebugSettings().DebugMode)
				UnityEngine.Debug.LogErrorFormat("Cant load bundle asset {0} from bundle {1}", assetName, bundleName);

			if (!useAssetCache)
			{
				return asset;
			}

			_assetsCache[bundleName].Add(assetTotalName, asset);
		}

		return _assetsCache[bundleName][assetTotalName] as T;
	}

	public Boolean IsAssetBundleLoaded(string bundleName)
	{
		return IsBundlesDisabled() || _bundlesCache.ContainsKey(bundleName);
	}

	public Boolean IsAssetBundleLoaded(string bundleName, out int version)
	{
		// Version is -1 when bundles are disabled, 0 when the bundle isn't loaded, otherwise the
		// stored fullVersion.
		if (IsBundlesDisabled())
		{
			version = -1;
			return true;
		}

		bool isLoaded = _bundlesCache.ContainsKey(bundleName);
		version = isLoaded ? _bundlesCache[bundleName].Version : 0;
		return isLoaded;
	}

	public AssetBundle GetLoadedAssetBundle(string bundleName)
	{
		if (!_bundlesCache.ContainsKey(bundleName))
			return null;

		return _bundlesCache[bundleName].Bundle;
	}

	/// <summary>
	/// Requests for a bundle already loaded or loading are ignored; necessaryLoad makes a failed
	/// load get recorded in _bundlesLoadFailed.
	/// </summary>
	public void LoadAssetBundle(string bundleName, Boolean necessaryLoad = true)
	{
		if (ResourceManager.GetDebugSettings().DebugMode)
			Debug.Log("Bundle name to load = " + bundleName);

		if (!_bundlesCache.ContainsKey(bundleName) && !_bundlesLoadingWWW.ContainsKey(bundleName))
		{
			StartCoroutine(LoadAssetBundleWWW(bundleName, necessaryLoad, null));
		}
	}

	public void LoadAssetBundleWithCallback(string bundleName, Boolean necessaryLoad, Action callback)
	{
		if (!_bundlesCache.ContainsKey(bundleName) && !_bundlesLoadingWWW.ContainsKey(bundleName))
		{
			StartCoroutine(LoadAssetBundleWWW(bundleName, necessaryLoad, callback));
		}
		else
		{
			// A bundle already loaded gets its callback at once, within this call.
			if (_bundlesCache.ContainsKey(bundleName))
			{
				EventHelper.SafeCall(callback);
			}
			else
			{
				// A bundle still loading calls back once its load finishes.
				Action<string> onLoad = null;
				// onLoad is declared before being assigned so the lambda can unsubscribe itself;
				// events for other bundles pass through without effect.
				onLoad = loadedBundleName =>
				{
					if (loadedBundleName != bundleName)
						return;
					OnAssetBundleLoad -= onLoad;
					EventHelper.SafeCall(callback);
				};
				OnAssetBundleLoad += onLoad;
			}
		}
	}

	public void UnloadAssetBundle(string bundleName, Boolean unloadAllLoadedObjects = false, Boolean unloadUnusedAssets = true)
	{
		// Both asset caches for the bundle are cleared first, so later getters find nothing cached
		// and go back to _bundlesCache; unloadAllLoadedObjects is passed straight to
		// AssetBundle.Unload.
		if (_bundlesCache.ContainsKey(bundleName))
		{
			_assetsCache.Remove(bundleName);
			_assetsWSACache.Remove(bundleName);
			_bundlesCache[bundleName].Bundle.Unload(unloadAllLoadedObjects);
			_bundlesCache.Remove(bundleName);

			if (unloadUnusedAssets)
				Resources.UnloadUnusedAssets();
		}
	}

	public bool IsBundleCached(string bundleName)
	{
		BundleParams bundleParams = GetBundleParams(bundleName);
		// Asks Unity's cache whether the resolved URL is stored under its fullVersion, the same
		// pair the download request uses.
		return Caching.ready && Caching.IsVersionCached(bundleParams.bundleURL, bundleParams.fullVersion);
	}

	public bool IsBundlesDisabled()
	{
		return false;
	}

	/// <summary>
	/// 1 once loaded, the request's download progress while one exists, and 0 otherwise, including
	/// while the entry still holds null.
	/// </summary>
	public float GetBundleLoadingProgress(String bundleName)
	{
		if (IsAssetBundleLoaded(bundleName))
		{
			return 1;
		}

		if (_bundlesLoadingWWW.ContainsKey(bundleName))
		{
			var www = _bundlesLoadingWWW[bundleName];
			if (www != null)
			{
				return www.downloadProgress;
			}
		}
		return 0;
	}

	public bool IsBundleFullVersionEqual(string bundleName, int fullVersion)
	{
		return GetBundleParams(bundleName).fullVersion.Equals(fullVersion);
	}

	public void AbortAssetBundle(string bundleName)
	{
		if (_bundlesLoadingWWW.ContainsKey(bundleName))
		{
			_bundlesLoadingWWW[bundleName].Abort();
		}
	}

	public bool IsServerBundleListLoaded()
	{
		return _serverBundleStorage.IsLoaded();
	}

	public bool SaveDownloadedBundleList(string bundleListStr)
	{
		// An empty list is neither saved nor parsed; otherwise the text is written to file before
		// parsing, and the parse result is returned.
		if (string.IsNullOrEmpty(bundleListStr))
		{
			return false;
		}
		_serverBundleStorage.SaveToFile(bundleListStr);
		return _serverBundleStorage.Deserialize(bundleListStr);
	}

	public bool LoadSavedBundleList(bool clearCache = false)
	{
		bool isLoaded = _serverBundleStorage.LoadFromFile();

		//очищаем  кэш unity только при первом запуске игры и если нет файла с бандлами на сервак
		if (clearCache && !isLoaded)
		{
			ClearCache();
		}
		return isLoaded;
	}

	public bool LoadStreamingBundleList()
	{
		return _streamingBundleStorage.LoadFromFile();
	}

	private void ClearCache()
	{
		Debug.Log("[AssetBundlesLoader.ClearCache]");
		Caching.ClearCache();
		Debug.Log("[AssetBundlesLoader.ClearCache finish]");
	}

	public BundleParams GetServerBundleParams(string bundleName)
	{
		return _serverBundleStorage.GetBundleParams(bundleName);
	}

	private void FixMaterialsInBundleAssets(AssetBundle bundle)
	{
	}

	private void FixMaterial(Material m)
	{
		Shader sh = Shader.Find(m.shader.name);
		if (sh != null)
			m.shader = sh;
	}

	private IEnumerator LoadAssetBundleWWW(string bundleName, Boolean necessaryLoad, Action callback)
	{
		while (!Caching.ready)
		{
			yield return null;
		}

		// Rechecked after waiting, since another load may have started or finished meanwhile; a
		// null entry marks the bundle in flight before any request exists.
		if (!_bundlesCache.ContainsKey(bundleName))
		{
			if (_bundlesLoadingWWW.ContainsKey(bundleName))
			{
				yield break;
			}

			_bundlesLoadingWWW.Add(bundleName, null);
			// Sets Unity's cache expiration delay, in seconds, before each load.
			Caching.expirationDelay = 12900000;

			BundleParams bp = GetBundleParams(bundleName);
			if (ResourceManager.GetDebugSettings().DebugBundleLoading)
				Debug.Log("Load Asset Bundle url: " + bp.bundleURL);

			// Bundles whose URL lies under StreamingAssets load synchronously with the crc check;
			// the cache entry is added before a one-frame yield, and the event and callback fire
			// after it.
			if (bp.bundleURL.StartsWith(Application.streamingAssetsPath))
			{
				var bundle = AssetBundle.LoadFromFile(bp.bundleURL, bp.crc);

				_bundlesCache.Add(bundleName, new AssetBundleCached
				{
					Bundle = bundle,
					Version = bp.fullVersion
				});
				_bundlesLoadingWWW.Remove(bundleName);

				yield return null;

				FixMaterialsInBundleAssets(bundle);
				EventHelper.SafeCall(OnAssetBundleLoad, bundleName);
				EventHelper.SafeCall(callback);

				if (ResourceManager.GetDebugSettings().DebugBundleLoading)
					Debug.Log("Finish Asset Bundle load from StreamingAssets url: " + bp.bundleURL);
			}
			else
			{
				// The fullVersion and crc go to Unity's cache, so a bundle already cached under
				// that version isn't downloaded again; the request is stored so progress and abort
				// can reach it.
				using (var www = UnityWebRequestAssetBundle.GetAssetBundle(bp.bundleURL, (uint)bp.fullVersion, bp.crc))
				{
					_bundlesLoadingWWW[bundleName] = www;
					www.SendWebRequest();

					yield return new WaitForEndOfFrame();

					string error = null;

					// When the response code equals ConstantsNetwork.CACHE_DOWNLOAD_RESPONCE_CODE
					// the polling loop is skipped and the request goes straight to the error check
					// and GetContent.
					if (www.responseCode != ConstantsNetwork.CACHE_DOWNLOAD_RESPONCE_CODE)
					{
						float loadTime = 0;
						float totalLoadTime = 0;
						float progress = 0;
						float stepProgress = 0;
						var frameCount = 0;
						// Stall detection: unscaled time accumulates in windows of
						// CHECK_TIMEOUT_TIME seconds; at each window's end, if progress has not
						// risen past the value saved at the previous window's end and more than
						// MIN_FRAME_COUNT frames ran in it, the load ends with "Timeout error".
						// For example, progress 0.40 at one window's end and still 0.40 at the
						// next gives a timeout, while 0.40 then 0.45 starts a new window.
						while (!www.isDone && !www.isNetworkError)
						{
							error = www.error;

							loadTime += Time.unscaledDeltaTime;
							totalLoadTime += Time.unscaledDeltaTime;
							progress = www.downloadProgress;
							frameCount++;

							if (loadTime >= ConstantsNetwork.CHECK_TIMEOUT_TIME)
							{
								if (progress - stepProgress <= Mathf.Epsilon && frameCount > ConstantsNetwork.MIN_FRAME_COUNT)
								{
									error = "Timeout error";
									break;
								}
								loadTime = 0.0f;
								stepProgress = progress;
								frameCount = 0;
							}
							yield return null;
						}
					}

					// Any network error, the timeout, or an error on the request counts as
					// failure; text captured in the loop is kept over the request's own error.
					if (www.isNetworkError || !string.IsNullOrEmpty(error) || !string.IsNullOrEmpty(www.error))
					{
						if (string.IsNullOrEmpty(error))
						{
							error = www.error;
						}

						if (ResourceManager.GetDebugSettings().DebugBundleLoading)
							Debug.LogFormat("Load Asset Bundle Error: {0}, error: {1}", bundleName, error);

						// Dropping the in-flight entry lets a later LoadAssetBundle retry; on
						// failure neither OnAssetBundleLoad nor the callback runs.
						_bundlesLoadingWWW.Remove(bundleName);

						if (necessaryLoad)
						{
							if (!_bundlesLoadFailed.Contains(bundleName))
							{
								_bundlesLoadFailed.Add(bundleName);
							}
							if (ResourceManager.GetDebugSettings().DebugBundleLoading)
								Debug.Log("Show LostConnection popup");
						}
						yield break;
					}

					// Cached with the params' fullVersion so IsAssetBundleLoaded can report which
					// version is in memory.
					var bundle = DownloadHandlerAssetBundle.GetContent(www);

					_bundlesCache.Add(bundleName, new AssetBundleCached
					{
						Bundle = bundle,
						Version = bp.fullVersion
					});
					_bundlesLoadingWWW.Remove(bundleName);

					FixMaterialsInBundleAssets(bundle);
				}
				// Raised after the using block has disposed the request.
				EventHelper.SafeCall(OnAssetBundleLoad, bundleName);
				EventHelper.SafeCall(callback);

				if (ResourceManager.GetDebugSettings().DebugBundleLoading)
					Debug.Log("Finished load Asset Bundle " + bundleName);
			}
		}
	}

	private IEnumerator ReloadFailedBundlesRoutine()
	{
		while (_bundlesLoadingWWW.Count > 0)
		{
			yield return null;
		}

		List<string> failedBundles = new List<string>(_bundlesLoadFailed);
		_bundlesLoadFailed.Clear();

		foreach (var bundle in failedBundles)
		{
			LoadAssetBundle(bundle);
		}
	}

	private void UnloadAssetBundles()
	{
		// Unload(false) releases bundle data but leaves objects already loaded from it in place.
		foreach (var kvp in _bundlesCache)
		{
			kvp.Value.Bundle.Unload(false);
		}

		_bundlesCache.Clear();
	}

	private T LoadAssetFromBundle<T>(string bundleName, string path) where T : UnityEngine.Object
	{
		AssetBundleCached cachedBundle;
		// Returns default, null for these object types, when the bundle hasn't been loaded; the
		// cached getters then store that null.
		if (!_bundlesCache.TryGetValue(bundleName, out cachedBundle))
		{
			if (ResourceManager.GetDebugSettings().DebugMode)
				Debug.LogError("Cant find cached bundle: " + bundleName);
			return default(T);
		}

		return cachedBundle.Bundle.LoadAsset<T>(path);
	}
	private T[] LoadAssetWithSubAssetsFromBundle<T>(string bundleName, string path) where T : UnityEngine.Object
	{
		AssetBundleCached cachedBundle;
		if (!_bundlesCache.TryGetValue(bundleName, out cachedBundle))
		{
			if (ResourceManager.GetDebugSettings().DebugMode)
				Debug.LogError("Cant find cached bundle: " + bundleName);
			return null;
		}

		return cachedBundle.Bundle.LoadAssetWithSubAssets<T>(path);
	}

	private T LoadAssetFromBundleByName<T>(string bundleName, string assetName) where T : UnityEngine.Object
	{
		AssetBundleCached cachedBundle;
		if (!_bundlesCache.TryGetValue(bundleName, out cachedBundle))
		{
			if (ResourceManager.GetDebugSettings().DebugMode)
				Debug.LogError("Cant find cached bundle: " + bundleName);
			return default(T);
		}

		return cachedBundle.Bundle.LoadAsset<T>(assetName);
	}

	private int GetBundleFullVersion(string bundleName)
	{
		if (IsBundlesDisabled())
		{
			return 0;
		}

		return GetBundleParams(bundleName).fullVersion;
	}

	private string GetBundleURL(string bundleName)
	{
		return GetBundleParams(bundleName).fileName;
	}

	/// <summary>
	/// Shipped params win unless the server list disagrees: with server crc 222 and shipped crc 111
	/// the server params are used, and with equal crcs the shipped ones are. A server crc of 0
	/// falls back to comparing the version fields. Bundles absent from the shipped list use server
	/// params, and bundles absent from the server list use the shipped ones.
	/// </summary>
	private BundleParams GetBundleParams(string bundleName)
	{
		if (_streamingBundleStorage.IsContainsBundle(bundleName))
		{
			BundleParams bundleParams = _streamingBundleStorage.GetBundleParams(bundleName);
			if (!_serverBundleStorage.IsContainsBundle(bundleName))
			{
				if (ResourceManager.GetDebugSettings().DebugMode)
					Debug.LogError("Cant find server bundle params: " + bundleName);
				return bundleParams;
			}

			BundleParams bundleServerParams = _serverBundleStorage.GetBundleParams(bundleName);
			if (bundleServerParams.crc != 0)
			{
				if (bundleServerParams.crc != bundleParams.crc)
				{
					return bundleServerParams;
				}

				return bundleParams;
			}

			if (bundleServerParams.version != bundleParams.version)
			{
				return bundleServerParams;
			}

			return bundleParams;
		}

		return _serverBundleStorage.GetBundleParams(bundleName);
	}

	public static void GetBundleList(Action callback)
	{
		if (ResourceManager.GetDebugSettings().DebugMode)
			Debug.Log("Downloading savefile from server");
		DownloadBundleList(callback);
	}

	private static void DownloadBundleList(Action callback)
	{
		// The shipped list is loaded unless DisableAssetBundlesInEditMode is set; the callback
		// runs either way, even when loading fails.
		if (!ResourceManager.GetGeneralSettings().DisableAssetBundlesInEditMode)
		{
			if (!MonoSingleton<AssetBundlesLoader>.Instance.LoadStreamingBundleList())
			{
				if (ResourceManager.GetDebugSettings().DebugMode)
					Debug.LogError("Error LoadStreamingBundleList");
			}
		}
		EventHelper.SafeCall(callback);
	}

	/// <summary>
	/// Static, so loaded bundles outlive an instance; the asset caches and in-flight map below
	/// belong to each instance.
	/// </summary>
	private static Dictionary<String, AssetBundleCached> _bundlesCache = new Dictionary<String, AssetBundleCached>();
	private Dictionary<String, Dictionary<String, UnityEngine.Object>> _assetsCache = new Dictionary<String, Dictionary<String, UnityEngine.Object>>();
	private Dictionary<String, Dictionary<String, UnityEngine.Object[]>> _assetsWSACache = new Dictionary<String, Dictionary<String, UnityEngine.Object[]>>();

	private Dictionary<String, UnityWebRequest> _bundlesLoadingWWW = new Dictionary<String, UnityWebRequest>();
	/// <summary>
	/// Names of necessaryLoad bundles whose loads failed; each name appears once.
	/// </summary>
	private List<string> _bundlesLoadFailed = new List<string>();
}
