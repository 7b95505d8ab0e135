/// <summary>
/// Unloads the bundle if it is loaded and completes within the same Do call, so it never waits on
/// loading.
/// </summary>
public class UnloadLocationAssetTask : BaseLocationBundleAssetTask
{
	public UnloadLocationAssetTask(string bundleName) : base(bundleName)
	{
	}

	public override void Do()
	{
		if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(this.BundleName))
		{
			AssetBundlesLoader.Instance.UnloadAssetBundle(this.BundleName, false, true);
		}
		base.IsCompleted = true;
	}
}
