/// <summary>
/// Loads an initial bundle; its DoPostAction only calls the base version.
/// </summary>
public class LoadSettingsBundleTask : LoadInitialBundleTask
{
	public LoadSettingsBundleTask(string bundleName) : base(bundleName)
	{
	}

	public override void DoPostAction()
	{
		base.DoPostAction();
	}
}
