/*
 * Loads assets out of one named AssetBundle per collection, and shares one load per asset path
 * among all requests for it. Create keeps one persistent component per bundle name in a static
 * registry. LoadAsset returns an AssetLoadRequest and queues a new AssetLoadOperation. A single
 * coroutine per collection loads the bundle if needed, runs the queued operations one at a time,
 * notifies each operation's handlers, and then asks the loader to unload the bundle. Requests call
 * back into their collection through CancelAndUnload, which drops their reference; once none
 * remain, the operation is cancelled and its assets destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ABAssetCollection : MonoBehaviour
{
	/// <summary>
	/// Registry of collections keyed by bundle name, created lazily by Create; an entry whose
	/// component was destroyed counts as missing.
	/// </summary>
	public static Dictionary<string, ABAssetCollection> bundles;

	/// <summary>
	/// Operations keyed by asset path; an entry stays after loading, so later requests for that
	/// path reuse the cached result until the last request unloads it.
	/// </summary>
	private readonly Dictionary<string, AssetLoadOperation> _assetLoadOperationDict = new Dictionary<string, AssetLoadOperation>();
	private readonly Queue<AssetLoadOperation> _loadAssetQueue = new Queue<AssetLoadOperation>();

	string _bundleName;
	/// <summary>
	/// Non-null while the queue coroutine runs; LoadAsset starts the coroutine only when this is
	/// null.
	/// </summary>
	Coroutine _loadAssetQueueRoutineRef;

	public interface ILoadedAssetHandler
	{
		void HandleLoadedAssets();
	}

	/// <summary>
	/// Returns null for a null or empty name. Otherwise it returns the registered collection, or
	/// builds one on a new GameObject kept across scene loads; Unity's null check makes a destroyed
	/// entry get replaced.
	/// </summary>
	public static ABAssetCollection Create(string bundleName)
	{
		if (string.IsNullOrEmpty(bundleName))
			return null;

		if (bundles == null)
		{
			bundles = new Dictionary<string, ABAssetCollection>();
		}

		ABAssetCollection ac;

		if (!bundles.TryGetValue(bundleName, out ac) || ac == null)
		{
			var go = new GameObject("_ABAssetCollection_" + bundleName);
			ac = go.AddComponent<ABAssetCollection>();
			DontDestroyOnLoad(ac.gameObject);
			ac._bundleName = bundleName;
			if (bundles.ContainsKey(bundleName))
				bundles[bundleName] = ac;
			else
				bundles.Add(bundleName, ac);
		}

		return ac;
	}

	public AssetLoadRequest LoadAsset(string path, bool withSubAssets, bool async = true)
	{	
		AssetLoadOperation op;
		AssetLoadRequest result;
		
		// Repeat requests for the same path share one operation and add another handler reference
		// to it. An operation that has already finished tells the new request on the next frame,
		// once its caller has subscribed.
		if (_assetLoadOperationDict.TryGetValue(path, out op))
		{
		result = new AssetLoadRequest(this, op);
		op.AddLoadedAssetHandler(result);
		if (!op.IsLoading && !_loadAssetQueue.Contains(op))
			this.NextUpdateAction(result.HandleLoadedAssets);
		
		return result;
		}
		
		// Only the withSubAssets and async flags of the first request for a path are used; repeat
		// requests reuse that operation whatever flags they pass.
		op = new AssetLoadOperation(path, withSubAssets, async);
		result = new AssetLoadRequest(this, op);

		op.AddLoadedAssetHandler(result);

		_assetLoadOperationDict.Add(path, op);
		_loadAssetQueue.Enqueue(op);

		// Operations queued while the coroutine runs are picked up by its loop; one queued after
		// the coroutine has ended starts a new run.
		if (_loadAssetQueueRoutineRef == null)
			_loadAssetQueueRoutineRef = StartCoroutine(LoadAssetQueueRoutine());
		
		return result;
	}

	/// <summary>
	/// Removes one handler. When it was the last, the operation is cancelled and forgotten, so the
	/// next LoadAsset for the path starts a fresh load. Unknown paths and operations that are
	/// already empty are ignored.
	/// </summary>
	private void UnloadAsset(string path, ILoadedAssetHandler assetHandler)
	{
		if (_assetLoadOperationDict.ContainsKey(path) && !_assetLoadOperationDict[path].IsEmpty)
		{
			_assetLoadOperationDict[path].RemoveLoadedAssetHandler(assetHandler);

			if (_assetLoadOperationDict[path].IsEmpty)
			{
				_assetLoadOperationDict[path].Cancel();
				_assetLoadOperationDict.Remove(path);
			}
		}
	}

	private IEnumerator LoadAssetQueueRoutine()
	{
		// The bundle is requested and awaited only if it is not loaded yet; the wait has no
		// timeout.
		if (!MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(_bundleName))
		{
			MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(_bundleName, true);
			yield return new WaitUntil(() => MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(_bundleName));
		}

		var bundle = MonoSingleton<AssetBundlesLoader>.Instance.GetLoadedAssetBundle(_bundleName);

		// Operations run one after another, and each async load is polled once per frame before
		// its handlers are notified. An operation cancelled while still queued skips loading, and
		// its Finish only clears it.
		while (_loadAssetQueue.Count > 0)
		{
			var op = _loadAssetQueue.Dequeue();

			op.LoadFrom(bundle);

			while (op.IsLoading)
				yield return null;

			op.Finish();
		}

		// Runs after the queue drains, so a later LoadAsset has the bundle loaded again before its
		// operation runs.
		MonoSingleton<AssetBundlesLoader>.Instance.UnloadAssetBundle(_bundleName, false, false);
		_loadAssetQueueRoutineRef = null;
	}

	/// <summary>
	/// One caller's handle on a shared operation; it is the handler registered on that operation
	/// and forwards completion to OnLoaded.
	/// </summary>
	public class AssetLoadRequest : ILoadedAssetHandler
	{
		private AssetLoadOperation _op;
		private ABAssetCollection _ac;

		public System.Action<AssetLoadRequest> OnLoaded;

		public AssetLoadRequest(ABAssetCollection ac, AssetLoadOperation op)
		{
			_ac = ac;
			_op = op;
		}

		/// <summary>
		/// Called by Finish or, for a reused finished operation, by the action LoadAsset schedules;
		/// with no subscriber the notification is lost.
		/// </summary>
		public void HandleLoadedAssets()
		{
			if (OnLoaded != null)
				OnLoaded(this);
		}

		public T[] GetAllAssets<T>() where T : Object
		{
			return _op.GetAllAssets<T>();
		}

		public T GetAsset<T>() where T : Object
		{
			return _op.GetAsset<T>();
		}

		/// <summary>
		/// After this call the request no longer counts as a reference; if it was the last one, the
		/// cached assets are destroyed, including any this request returned.
		/// </summary>
		public void CancelAndUnload()
		{
			_ac.UnloadAsset(_op.AssetPath, this);
		}
	}

	public class AssetLoadOperation
	{
		private List<ILoadedAssetHandler> _assetHandlers;

		/// <summary>
		/// Counts distinct handlers added; null and duplicate handlers are not counted.
		/// </summary>
		private int _refs;
		private AssetBundleRequest _req;

		private readonly string _assetPath;
		private readonly bool _assetWithSubAssets;
		private readonly bool _async;

		private bool _canceled;
		private bool _loadingStarted;
		private bool _processingLoadedAssets;

		private Object _asset;
		private Object[] _allAssets;

		/// <summary>
		/// False before LoadFrom, for synchronous loads (which set no request), and after
		/// TryCacheAssets drops the request.
		/// </summary>
		public bool IsLoading { get { return _req == null ? false : !_req.isDone; } }
		public string AssetPath { get { return _assetPath; } }
		public bool IsEmpty
		{
			get
			{
				// A count at or below zero is treated as empty; a negative count is only logged,
				// and only in debug mode.
				if (_refs < 0 && ResourceManager.DebugSettingsDebugMode)
				{
					Debug.LogErrorFormat("Something wrong AssetLoadOperation.Refs {0} less then zero: {1}", _assetPath, _refs);
				}

				return _refs <= 0;
			}
		}

		public AssetLoadOperation(string assetPath, bool withSubAssets, bool async)
		{
			_assetPath = assetPath;
			_assetWithSubAssets = withSubAssets;
			_async = async;

			_assetHandlers = new List<ILoadedAssetHandler>();
		}

		/// <summary>
		/// Rejected while Finish is notifying handlers, so the list is not changed during its loop.
		/// </summary>
		public void AddLoadedAssetHandler(ILoadedAssetHandler handler)
		{
			if (_processingLoadedAssets)
			{
				if(ResourceManager.DebugSettingsDebugMode)
				Debug.LogError("[AssetLoadOperation] Try AddLoadedAssetHandler while processingLoadedAssets!");
				return;
			}
			
			if(handler != null && !_assetHandlers.Contains(handler))
			{
				_assetHandlers.Add(handler);
				_refs++;
			}
		}

		public void RemoveLoadedAssetHandler(ILoadedAssetHandler handler)
		{
			if (_processingLoadedAssets)
			{
				if(ResourceManager.DebugSettingsDebugMode)
					Debug.LogError("[AssetLoadOperation] Try RemoveLoadedAssetHandler while _processingLoadedAssets!");
				return;
			}

			if (handler != null && _assetHandlers.Remove(handler))
				_refs--;
		}

		/// <summary>
		/// Reads from the request on first use. Entries not of type T are filtered out, and null is
		/// returned when nothing was loaded, as with a synchronous load without sub-assets.
		/// </summary>
		public T[] GetAllAssets<T>() where T : Object 
		{
			if (_allAssets == null && _req != null)
			{
				_allAssets = _req.allAssets;
			}
			
			if(_allAssets == null)
				return null;
			return _allAssets.OfType<T>().ToArray();
		}

		/// <summary>
		/// A synchronous load with sub-assets leaves this null; the cast throws if the asset is not
		/// a T.
		/// </summary>
		public T GetAsset<T>() where T : Object 
		{
			if (_asset == null && _req != null)
			{
				_asset = _req.asset;
			}
			
			return (T)_asset;
		}

		/// <summary>
		/// Runs at most once and never after Cancel; synchronous loads complete inside this call.
		/// </summary>
		public void LoadFrom(AssetBundle bundle)
		{
			if (_canceled)
				return;

			if (_loadingStarted)
				return;

			_loadingStarted = true;
			if (_async)
			{
				_req = _assetWithSubAssets ?
					bundle.LoadAssetWithSubAssetsAsync(_assetPath) :
					bundle.LoadAssetAsync(_assetPath);
			}
			else
			{
				if (_assetWithSubAssets)
				{
					_allAssets = bundle.LoadAssetWithSubAssets(_assetPath);
				}
				else
				{
					_asset = bundle.LoadAsset(_assetPath);
				}
			}
		}

		/// <summary>
		/// If an async load is still in flight, clearing waits for Finish, which sees the flag and
		/// clears then.
		/// </summary>
		public void Cancel()
		{
			_canceled = true;
			if (!IsLoading)
				Clear();
		}

		public void Finish()
		{
			if (_canceled)
			{
				Clear();
				return;
			}

			// Results move from the request into fields before handlers run, so GetAsset and
			// GetAllAssets read cached values.
			TryCacheAssets();

			_processingLoadedAssets = true;

			for (int i = 0; i < _assetHandlers.Count; i++)
				_assetHandlers[i].HandleLoadedAssets();

			_processingLoadedAssets = false;
		}

		private void TryCacheAssets()
		{
			if (_req != null && _req.isDone)
			{
				if (_allAssets == null)
				{
					_allAssets = _req.allAssets;
				}
				
				if (_asset == null)
				{
					_asset = _req.asset;
				}
				
				_req = null;
			}
		}

		/// <summary>
		/// Destroys the loaded objects with asset destruction allowed, since they come from the
		/// bundle, and drops all handlers; skipped while handlers are being notified.
		/// </summary>
		private void Clear()
		{
			if (_processingLoadedAssets)
			{
				if(ResourceManager.DebugSettingsDebugMode)
					Debug.LogError("[AssetLoadOperation] Try Clear while _processingLoadedAssets!");
				return;
			}

			TryCacheAssets();
			_req = null;
			if(_allAssets != null)
			{
				foreach (var a in _allAssets)
				{
					Object.DestroyImmediate(a, true);
				}
				_allAssets = null;
			}
			
			if(_asset != null)
			{
				Object.DestroyImmediate(_asset, true);
				_asset = null;
			}
			
			_assetHandlers.Clear();
		}
	}
}
