/*
 * Base for a component that holds one asset of type T from Resources. Preload loads it through
 * ResourceManager when _useCache is set and with Resources.Load otherwise. Restore and Store move
 * the asset to and from the object. Unload drops it, first unloading it from Resources when
 * _unloadResource is set.
 */
using System;
using UnityEngine;

public abstract class PreloadableResourceAsset<T> : MonoBehaviour, IPreloadable where T : UnityEngine.Object
{
	public string AssetPath
	{
		get
		{
			return this._assetPath;
		}
	}
	public abstract void Store();
	public abstract void Restore();
	protected void EditorLoadAndRestore()
	{
	}
	protected void EditorStoreAndUnload()
	{
	}
	private void Awake()
	{
		// Awake loading is skipped when the path is empty or an asset is already held.
		if (this._preloadOnAwake && this.CanLoad() && this._asset == null)
		{
			this.Preload(true);
		}
	}
	public virtual bool IsLoaded()
	{
		return this._asset != null;
	}
	public virtual bool CanLoad()
	{
		return !string.IsNullOrEmpty(this._assetPath);
	}
	public virtual bool Preload(bool restore)
	{
		if (this._asset == null)
		{
			if (this._useCache)
			{
				this._asset = ResourceManager.GetResource<T>(this._assetPath);
			}
			else
			{
				this._asset = Resources.Load<T>(this._assetPath);
			}
		}
		// Unlike the bundle version, a load that yields nothing returns false and never calls
		// Restore.
		if (this._asset == null)
		{
			return false;
		}
		if (restore)
		{
			this.Restore();
		}
		return true;
	}
	public virtual void Unload()
	{
		if (this._unloadResource)
		{
			Resources.UnloadAsset(this._asset);
		}
		this._asset = null;
	}
	[SerializeField]
	protected string _assetPath;
	[SerializeField]
	protected string _assetName;
	[SerializeField]
	protected string _fullPath;
	[SerializeField]
	protected bool _preloadOnAwake;
	[SerializeField]
	private bool _useCache;
	[SerializeField]
	private bool _unloadResource;
	protected T _asset;
}
