/*
 * Decides which location bundles to load for a scene and tracks those loads until all complete.
 * LoadAssetsToScene builds tasks keyed by bundle name, signals the loading screen if needed, and
 * runs the tasks. It then advances a task each time AssetBundlesLoader reports that task's bundle.
 * When all tasks are complete, post actions run, the subscription is dropped and the callback
 * receives true. CreateTask uses the location number in a bundle name to choose whether to load,
 * preload or skip that bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class LocationBundlesController
{
	/// <summary>
	/// The patterns are not anchored, so a name like loc3defCommon also matches the plain default
	/// pattern.
	/// </summary>
	private static readonly Regex _locBundleDefault = new Regex(@"loc([\d]*)def");
	private static readonly Regex _locBundleRepaired = new Regex(@"loc([\d]*)rep");
	private static readonly Regex _locBundleDefaultCommon = new Regex(@"loc([\d]*)defCommon");
	private static readonly Regex _locBundleRepairedCommon = new Regex(@"loc([\d]*)repCommon");
	
	private static readonly string _locBundleDefaultFormat = "loc{0}def";
	private static readonly string _locBundleRepairedFormat = "loc{0}rep";
	
	/// <summary>
	/// Keyed by bundle name so OnAssetBundleLoad can find the task for a reported bundle.
	/// </summary>
	Dictionary<string, BaseLocationBundleAssetTask> _tasksDict = new Dictionary<string, BaseLocationBundleAssetTask>();
	
	private bool _bundlesLoading;
	/// <summary>
	/// Called directly with true on completion, so it must not be null by then.
	/// </summary>
	private Action<bool> _assetsLoadCallback;
	
	public void LoadAssetsToScene(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
	{
		if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
		{
			MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
		}
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		
		_bundlesLoading = true;
		
		_assetsLoadCallback = assetsLoadCallback;
		
		CreateTasks();
		
		//если есть что грузить с P_Screen то показываем его
		if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
		{
			assetsStartLoadCallback();
		}
		
		DoTasks();
	}
	
	public void LoadAssetsToScene(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback, int currentChapter)
	{
		if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
		{
			MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
		}
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		
		_bundlesLoading = true;
		
		_assetsLoadCallback = assetsLoadCallback;
		
		CreateTasks(currentChapter);
		
		//если есть что грузить с P_Screen то показываем его
		if (_tasksDict.Values.Any(x => x.IsLoadingScreenRequeired()))
		{
			assetsStartLoadCallback();
		}
		
		DoTasks();
	}

	/// <summary>
	/// Counts only full-load tasks, giving for example "2/5" when two of five are complete; preload
	/// and empty tasks are left out.
	/// </summary>
	public string GetProgressString()
	{
		int totalLengthOfBundles = 0;
		int loaded = 0;

		foreach (var task in _tasksDict.Values)
		{
			if (task is LoadLocationAssetsTask)
			{
				totalLengthOfBundles++;
				if (task.IsCompleted)
					loaded++;
			}
		}

		return $"{loaded}/{totalLengthOfBundles}";
	}

	/// <summary>
	/// Averages loader progress over full-load tasks only; with none it returns 1.
	/// </summary>
	public float GetProgressValue()
	{
		int totalLengthOfBundles = 0;
		float loadingProgress = 0;
		
		foreach (var task in _tasksDict.Values)
		{
			if (task is LoadLocationAssetsTask)
			{
				totalLengthOfBundles++;
				loadingProgress += MonoSingleton<AssetBundlesLoader>.Instance.GetBundleLoadingProgress(task.BundleName);
			}
		}

		if (totalLengthOfBundles <= 0)
		{
			return 1;
		}
		
		return loadingProgress / totalLengthOfBundles;
	}

	/// <summary>
	/// Counts all tasks, not bytes.
	/// </summary>
	public int GetBundlesTotalSize()
	{
		int totalLengthOfBundles = 0;
		
		foreach (BaseLocationBundleAssetTask task in _tasksDict.Values)
		{
			totalLengthOfBundles++;
		}

		return totalLengthOfBundles;
	}

	private void CreateTasks()
	{	
		_tasksDict.Clear();
	}
	
	private void CreateTasks(int currentChapter)
	{	
		_tasksDict.Clear();
	}

	private void DoTasks()
	{
		foreach (BaseLocationBundleAssetTask task in _tasksDict.Values)
		{
			task.Do();
		}
		
		CheckAllTasksCompleted();
	}

	private void CheckAllTasksCompleted()
	{
		if (!_bundlesLoading)
			return;
		
		// All is true for no items, so an empty task set completes at once.
		if (_tasksDict.Values.All(x => x.IsCompleted))
		{
			foreach (BaseLocationBundleAssetTask task in _tasksDict.Values)
			{
				task.DoPostAction();
			}

			_tasksDict.Clear();
			_bundlesLoading = false;
			MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
			_assetsLoadCallback(true);
		}
	}

	private void OnAssetBundleLoad(string bundleName)
	{
		if (_tasksDict.ContainsKey(bundleName))
		{
			if (!_tasksDict[bundleName].IsCompleted)
			{
				_tasksDict[bundleName].Do();
			}
		}
		
		CheckAllTasksCompleted();
	}


	/// <summary>
	/// With current location 2: loc1def is skipped, loc3rep preloaded, loc4rep skipped and loc2rep
	/// loaded fully; names matching no pattern also load fully.
	/// </summary>
	private BaseLocationBundleAssetTask CreateTask(string bundleName)
	{
		int index;
		
		//локации старше текущей не нужно грузить, это лишний трафик
		if (Success(bundleName, _locBundleDefault, out index) && index < GetCurrentLocationIndex())
		{
			return new EmptyLocationAssetTask(bundleName);
		}

		if (Success(bundleName, _locBundleRepaired, out index))
		{
			//локации старше на 2 и больше не нужно грузить 
			if (index > GetCurrentLocationIndex() + 1)
			{
				return new EmptyLocationAssetTask(bundleName);
			}
			//следующую локацию не выгружаем
			if (index == GetCurrentLocationIndex() + 1)
			{
				return new PreloadLocationAssetTask(bundleName);
			}
		}
		
		//локации старше текущей не нужно грузить, это лишний трафик
		if (Success(bundleName, _locBundleDefaultCommon, out index) && index < GetCurrentLocationIndex())
		{
			return new EmptyLocationAssetTask(bundleName);
		}

		if (Success(bundleName, _locBundleRepairedCommon, out index))
		{
			//локации старше на 2 и больше не нужно грузить 
			if (index > GetCurrentLocationIndex() + 1)
			{
				return new EmptyLocationAssetTask(bundleName);
			}
			//следующую локацию не выгружаем
			if (index == GetCurrentLocationIndex() + 1)
			{
				return new PreloadLocationAssetTask(bundleName);
			}
		}

		return new LoadLocationAssetsTask(bundleName);
	}
	
	/// <summary>
	/// Loads only repaired bundles whose number equals the chapter; for chapter 4, loc4rep and
	/// loc4repCommon load while loc4def and loc3rep are skipped.
	/// </summary>
	private BaseLocationBundleAssetTask CreateTask(string bundleName, int currentChapterIndex)
	{
		int index;
		
		if (Success(bundleName, _locBundleRepaired, out index) && index == currentChapterIndex)
		{
			return new LoadLocationAssetsTask(bundleName);
		}
			
		if (Success(bundleName, _locBundleRepairedCommon, out index) && index == currentChapterIndex)
		{
			return new LoadLocationAssetsTask(bundleName);
		}

		return new EmptyLocationAssetTask(bundleName);
	}
	
	public static void CreateTasks(ref Dictionary<string, BaseBundleAssetTask> dictionary)
	{
	}

	/// <summary>
	/// Reads the first digit group; empty digits, as in locdef, make int.Parse throw. Index is -1
	/// when there is no match.
	/// </summary>
	public bool Success(string bundleName, Regex regex, out int index)
	{
		Match match = regex.Match(bundleName);
		if (match.Success)
		{
			index = int.Parse(match.Groups[1].Value);
			return true;
		}

		index = -1;
		return false;
	}

	private int GetCurrentLocationIndex()
	{
		return 0;
	}
}
