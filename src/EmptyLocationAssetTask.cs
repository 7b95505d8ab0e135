/// <summary>
/// Task with no work; its first Do call marks it complete.
/// </summary>
public class EmptyLocationAssetTask : BaseLocationBundleAssetTask
{
	public EmptyLocationAssetTask(string bundleName) : base(bundleName)
	{
	}

	public override void Do()
	{
		base.IsCompleted = true;
	}
}
