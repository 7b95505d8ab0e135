/// <summary>
/// Base for a step tied to one bundle name; subclasses set IsCompleted from Do and may ask for a
/// loading screen.
/// </summary>
public abstract class BaseBundleAssetTask
{
	public string BundleName { get; private set; }

	public bool IsCompleted { get; protected set; }

	public BaseBundleAssetTask(string bundleName)
	{
		this.BundleName = bundleName;
	}

	public abstract void Do();

	public virtual bool IsLoadingScreenRequeired()
	{
		return false;
	}

	public virtual void DoPostAction()
	{
	}
}
