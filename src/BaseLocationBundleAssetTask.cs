/// <summary>
/// Shared base for the location tasks; it adds nothing to BaseBundleAssetTask.
/// </summary>
public abstract class BaseLocationBundleAssetTask : BaseBundleAssetTask
{
	public BaseLocationBundleAssetTask(string bundleName) : base(bundleName)
	{
	}
}
