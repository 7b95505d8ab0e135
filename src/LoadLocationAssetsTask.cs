/// <summary>
/// Handles a location bundle: Do completes at once when bundles are disabled, completes through
/// PutGameObjects when the bundle is already loaded, and otherwise starts loading it. A loading
/// screen is requested only when the bundle is uncached.
/// </summary>
public class LoadLocationAssetsTask : BaseLocationBundleAssetTask
{
	public LoadLocationAssetsTask(string bundleName) : base(bundleName)
	{
	}

	public override bool IsLoadingScreenRequeired()
	{
		return !AssetBundlesLoader.Instance.IsBundleCached(this.BundleName);
	}

	public override void Do()
	{
		if (AssetBundlesLoader.Instance.IsBundlesDisabled())
		{
			base.IsCompleted = true;
		}
		else if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(this.BundleName))
		{
			this.PutGameObjects();
		}
		else
		{
			AssetBundlesLoader.Instance.LoadAssetBundle(this.BundleName, true);
		}
	}

	private void PutGameObjects()
	{
		base.IsCompleted = true;
	}
}
