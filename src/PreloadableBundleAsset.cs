/*
 * Base for a component that holds one asset of type T from an asset bundle and applies it to its
 * object. Preload fetches the asset once through AssetBundlesLoader, Restore applies it, Store
 * captures it back from the object, and Unload drops the reference.
 */
using System;
using UnityEngine;

public abstract class PreloadableBundleAsset<T> : MonoBehaviour, IPreloadable where T : UnityEngine.Object
{
	public abstract void Store();
	public abstract void Restore();
	public virtual bool IsLoaded()
	{
		return this._asset != null;
	}
	public virtual bool CanLoad()
	{
		// Both the path and the bundle name are required, even though a variant load looks the
		// asset up by _assetName.
		return !string.IsNullOrEmpty(this._assetPath) && !string.IsNullOrEmpty(this._bundleName);
	}
	public virtual bool Preload(bool restore)
	{
		if (this._asset == null)
		{
			// A variant load uses the variant bundle name with _assetName; otherwise _bundleName
			// is used with _assetPath. The method returns true even if no asset was found.
			this._asset = ((!this._loadAssetVariant) ? AssetBundlesLoader.Instance.GetBundleAsset<T>(this._bundleName, this._assetPath, true) : AssetBundlesLoader.Instance.GetBundleAssetByName<T>(AssetBundleVariants.GetBundleVariantName(this._bundleName), this._assetName, true));
		}
		if (restore)
		{
			this.Restore();
		}
		return true;
	}
	public virtual void Unload()
	{
		this._asset = null;
	}
	[SerializeField]
	protected string _bundleName;
	[SerializeField]
	protected string _assetPath;
	[SerializeField]
	protected string _assetName;
	[SerializeField]
	protected bool _loadAssetVariant;
	protected T _asset;
}
