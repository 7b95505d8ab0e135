/// <summary>
/// Loads one bundle and asks for a loading screen only when that bundle is not cached. Do completes
/// only when it is called after the bundle has loaded; otherwise it starts the load.
/// </summary>
public class LoadInitialBundleTask : BaseBundleAssetTask
{
	public LoadInitialBundleTask(string bundleName) : base(bundleName)
	{
	}

	public override bool IsLoadingScreenRequeired()
	{
		return !AssetBundlesLoader.Instance.IsBundleCached(this.BundleName);
	}

	public override void Do()
	{
		if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(this.BundleName))
		{
			base.IsCompleted = true;
		}
		else
		{
			AssetBundlesLoader.Instance.LoadAssetBundle(this.BundleName, true);
		}
	}
}
