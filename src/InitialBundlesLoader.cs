/*
 * Runs the start-up set of bundle tasks and reports when all of them have completed.
 * LoadInitialBundles builds tasks keyed by bundle name, shows the loading screen if any task asks
 * for it, and runs each task once. After that it reruns the matching task whenever
 * AssetBundlesLoader reports a bundle loaded. Once every task is complete, their post actions run,
 * the subscription is removed and the queued OnLoaded callbacks fire once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class InitialBundlesLoader
{
	Dictionary<string, BaseBundleAssetTask> _tasksDict = new Dictionary<string, BaseBundleAssetTask>();

	private bool _bundlesLoading;

	private string currentLanguage = "";
	private string buildVersion = "";
	private string majorBundleVersion = "";
	private string environment = "";
	private int startTime; 
	private int endTime;

	private event Action m_OnLoaded;

	/// <summary>
	/// A handler added when no load is running is invoked at once instead of being stored, so
	/// subscribers never miss completion.
	/// </summary>
	public event Action OnLoaded
	{
		add
		{
			if (AllBundlesLoaded())
			{
				value();
			}
			else
			{
				m_OnLoaded += value;
			}
		}
		remove
		{
			m_OnLoaded -= value;
		}
	}

	public void LoadInitialBundles(Action assetsStartLoadCallback, Action assetsLoadCallback)
	{
		startTime = DateTimeUtils.GetCurrentTime();
		currentLanguage = Language.CurrentLanguage().ToString();
		buildVersion = UnityEngine.Application.version;
		majorBundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersion.ToString();
		environment = ResourceManager.GetGeneralSettings().Environment.ToString();

		// The values above are refreshed even when a load is already running and this call returns
		// early.
		if (_bundlesLoading)
		{
			return;
		}
		
		if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
		{
			MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
		}

		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;

		// Must be set before the callback is subscribed; otherwise OnLoaded would call it
		// immediately.
		_bundlesLoading = true;
		
		OnLoaded += assetsLoadCallback;

		CreateTasks();
		
		//если есть что грузить с P_Screen то показываем его
		if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
		{
			// Called directly, so it must not be null when a task needs the loading screen;
			// UpdateBundles uses SafeCall instead.
			assetsStartLoadCallback();
		}
		
		DoTasks();
	}

	public bool AllBundlesLoaded()
	{
		return !_bundlesLoading;
	}

	public bool InLoadingBundles()
	{
		return _bundlesLoading;
	}

	public bool HasTasks()
	{
		return _tasksDict.Count > 0;
	}

	public void UpdateBundles(Action assetsStartLoadCallback, Action assetsLoadCallback)
	{
		if (_bundlesLoading)
		{
			return;
		}
		// Unlike LoadInitialBundles, this expects AssetBundlesLoader to exist already.
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		
		_bundlesLoading = true;
		
		OnLoaded += assetsLoadCallback;

		// UpdateTasks adds nothing, so whatever tasks remain are run; after a finished load the
		// dictionary is empty and DoTasks completes at once.
		UpdateTasks();
		
		//если есть что грузить с P_Screen то показываем его
		if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
		{
			EventHelper.SafeCall(assetsStartLoadCallback);
		}

		DoTasks();
	}

	/// <summary>
	/// Averages per-bundle progress over all tasks: two tasks at 1 and 0.5 give 0.75, and no tasks
	/// give 1.
	/// </summary>
	public float GetProgressValue()
	{
		int totalLengthOfBundles = 0;
		float loadingProgress = 0;

		foreach (BaseBundleAssetTask task in _tasksDict.Values)
		{
			totalLengthOfBundles++;
			loadingProgress += MonoSingleton<AssetBundlesLoader>.Instance.GetBundleLoadingProgress(task.BundleName);
		}

		if (totalLengthOfBundles <= 0)
		{
			return 1;
		}
		
		return loadingProgress / totalLengthOfBundles;
	}

	/// <summary>
	/// Returns the number of tasks, not a byte size.
	/// </summary>
	public int GetBundlesTotalSize()
	{
		int totalLengthOfBundles = 0;
		
		foreach (BaseBundleAssetTask task in _tasksDict.Values)
		{
			totalLengthOfBundles++;
		}

		return totalLengthOfBundles;
	}

	private void CreateTasks()
	{
		_tasksDict.Clear();
		
		_tasksDict.Add("commonresources", new LoadInitialBundleTask("commonresources"));
		
		_tasksDict.Add("settings", new LoadSettingsBundleTask("settings"));
		_tasksDict.Add("audio", new LoadInitialBundleTask("audio"));
		_tasksDict.Add("settings_levels", new LoadInitialBundleTask("settings_levels"));
		
		LoadLanguagesTask.CreateLanguagesTasks(_tasksDict);

		LocationBundlesController.CreateTasks(ref _tasksDict);

	}

	private void UpdateTasks()
	{
	}

	private void CheckAllBundlesLoaded()
	{
		if (!_bundlesLoading)
			return;
		
		// All is true for an empty dictionary, so a load with no tasks completes immediately.
		if (_tasksDict.Values.All(x => x.IsCompleted))
		{
			foreach (BaseBundleAssetTask task in _tasksDict.Values)
			{
				task.DoPostAction();
			}

			_tasksDict.Clear();
			_bundlesLoading = false;
			MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;

			EventHelper.SafeCall(m_OnLoaded);
			// Cleared so the callbacks run only once per load.
			m_OnLoaded = null;
		}
	}
	
	private void DoTasks()
	{
		foreach (BaseBundleAssetTask task in _tasksDict.Values)
		{
			task.Do();
		}
		
		CheckAllBundlesLoaded();
	}

	/// <summary>
	/// Only the task for the reported bundle is advanced, but every report rechecks completion.
	/// </summary>
	private void OnAssetBundleLoad(string bundleName)
	{
		if (_tasksDict.ContainsKey(bundleName))
		{
			if (!_tasksDict[bundleName].IsCompleted)
			{
				_tasksDict[bundleName].Do();
			}
		}
		
		CheckAllBundlesLoaded();
	}
}
