/// <summary>
/// Forces a fresh load: the constructor unloads the bundle if it is loaded, so Do starts a new load
/// and completes only on a later call once the bundle has loaded again.
/// </summary>
public class ReloadBundleAssetTask : BaseLocationBundleAssetTask
{
	public ReloadBundleAssetTask(string bundleName) : base(bundleName)
	{
		if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(bundleName))
		{
			AssetBundlesLoader.Instance.UnloadAssetBundle(bundleName, true, true);
		}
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
