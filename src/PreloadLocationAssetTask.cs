/// <summary>
/// Do completes at once, while DoPostAction starts loading the bundle, passing false where the
/// other tasks pass true, and only when the bundle is neither loaded nor cached.
/// </summary>
public class PreloadLocationAssetTask : BaseLocationBundleAssetTask
{
	public PreloadLocationAssetTask(string bundleName) : base(bundleName)
	{
	}

	public override void Do()
	{
		base.IsCompleted = true;
	}

	public override void DoPostAction()
	{
		AssetBundlesLoader instance = AssetBundlesLoader.Instance;
		if (!instance.IsAssetBundleLoaded(this.BundleName) && !instance.IsBundleCached(this.BundleName))
		{
			instance.LoadAssetBundle(this.BundleName, false);
		}
	}
}
