/*
 * Always requests a loading screen; CreateLanguagesTasks registers one such task for the
 * settings_text bundle.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadLanguagesTask : LoadInitialBundleTask
{
	public LoadLanguagesTask(string bundleName) : base(bundleName)
	{
	}

	public override bool IsLoadingScreenRequeired()
	{
		return true;
	}

	public static void CreateLanguagesTasks(Dictionary<string, BaseBundleAssetTask> tasks)
	{
		Language.CurrentLanguage();
		// Dictionary.Add throws if settings_text is already a key.
		tasks.Add("settings_text", new LoadLanguagesTask("settings_text"));
	}
}
