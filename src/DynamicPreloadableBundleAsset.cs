/*
 * Bundle-backed preloadable component that loads and unloads itself on Unity lifecycle events
 * chosen in the inspector. Linked load types go through the base class's AssetBundlesLoader
 * lookup. Unlinked types load through an ABAssetCollection request that may finish later, and in
 * that case DelayedRestore stores the asset and calls Restore. Unload cancels any request, and
 * _destroying tells subclasses that the object is being destroyed.
 */
using System;
using UnityEngine;

public abstract class DynamicPreloadableBundleAsset<T> : PreloadableBundleAsset<T> where T : UnityEngine.Object
{
	[SerializeField]
	protected LoadTrigger _load;
	[SerializeField]
	protected UnloadTrigger _unload;
	[SerializeField]
	protected RestoreTrigger _restore;
	[SerializeField]
	protected AssetLoadType _loadType;
	/// <summary>
	/// True for both unlinked types; these bypass the base Preload and use an ABAssetCollection
	/// request that Unload can cancel.
	/// </summary>
	protected bool _unlinkLoadedAsset
	{
		get
		{
			return this._loadType == AssetLoadType.UnlinkedAsync || this._loadType == AssetLoadType.UnlinkedSync;
		}
	}
	protected bool _syncLoadAsset
	{
		get
		{
			// Only the unlinked path reads this, passing its negation to LoadAsset, so
			// UnlinkedSync passes false and UnlinkedAsync passes true; the two linked types behave
			// the same.
			return this._loadType == AssetLoadType.LinkedSync || this._loadType == AssetLoadType.UnlinkedSync;
		}
	}
	protected bool _destroying { get; private set; }
	protected void Awake()
	{
		// OnAwake fires once per object, while OnEnable fires on every enable, so OnEnable can load
		// again after an OnDisable unload.
		if (this._load == LoadTrigger.OnAwake && this.CanLoad())
		{
			this.Preload(this._restore == RestoreTrigger.WhenLoaded);
		}
	}
	protected void OnEnable()
	{
		if (this._load == LoadTrigger.OnEnable && this.CanLoad())
		{
			this.Preload(this._restore == RestoreTrigger.WhenLoaded);
		}
	}
	protected void OnDisable()
	{
		if (this._unload == UnloadTrigger.OnDisable)
		{
			this.Unload();
		}
	}
	protected void OnDestroy()
	{
		// Set before Unload so an override can tell it is running during destruction;
		// ImageSpritePreloadable then skips touching its Image.
		this._destroying = true;
		if (this._unload == UnloadTrigger.OnDestroy)
		{
			this.Unload();
		}
	}
	public override bool Preload(bool restore)
	{
		if (!this._unlinkLoadedAsset)
		{
			return base.Preload(restore);
		}
		// An existing asset or a request still in flight skips the load; while a request is in
		// flight _asset is still null, so the Restore below finds no asset.
		if (this._asset == null && !this._loading)
		{
			// The collection is created once and reused by later loads, even after Unload.
			if (this._assetCollection == null)
			{
				this._assetCollection = ABAssetCollection.Create((!this._loadAssetVariant) ? this._bundleName : AssetBundleVariants.GetBundleVariantName(this._bundleName));
			}
			this._assetRequest = this._assetCollection.LoadAsset((!this._loadAssetVariant) ? this._assetPath : this._assetName, !this._syncLoadAsset, true);
			this._asset = this._assetRequest.GetAsset<T>();
			// A null result means the request has not finished; DelayedRestore completes it later
			// and calls Restore regardless of the restore flag passed here.
			if (this._asset == null)
			{
				this._loading = true;
				this._assetRequest.OnLoaded += this.DelayedRestore;
				return true;
			}
		}
		if (restore)
		{
			this.Restore();
		}
		return true;
	}
	public override void Unload()
	{
		// With nothing loaded and nothing pending, there is nothing to cancel or clear.
		if (this._asset == null && !this._loading)
		{
			return;
		}
		if (this._assetRequest != null)
		{
			this._assetRequest.CancelAndUnload();
		}
		this._loading = false;
		this._asset = null;
		this._assetRequest = null;
	}
	private void DelayedRestore(ABAssetCollection.AssetLoadRequest req)
	{
		// A request from before an Unload no longer matches _assetRequest and is ignored, so it
		// cannot overwrite the current state.
		if (this._assetRequest != req)
		{
			if (ResourceManager.DebugSettingsDebugMode)
			{
				global::UnityEngine.Debug.LogError("DynamicPreloadableBundleAsset.DelayedRestore req arg not equal cached _assetRequest");
			}
			return;
		}
		this._loading = false;
		this._assetRequest.OnLoaded -= this.DelayedRestore;
		this._asset = this._assetRequest.GetAsset<T>();
		this.Restore();
	}
	private ABAssetCollection _assetCollection;
	private ABAssetCollection.AssetLoadRequest _assetRequest;
	private bool _loading;
}
