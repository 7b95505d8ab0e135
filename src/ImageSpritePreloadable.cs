/*
 * Bundle-loaded Sprite held on this object's Image, using the lifecycle triggers of
 * DynamicPreloadableBundleAsset. Store captures the Image's current sprite as the asset, and
 * Restore puts the asset back. Unload empties the Image before releasing the asset, except during
 * destruction, when only the release runs.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSpritePreloadable : DynamicPreloadableBundleAsset<Sprite>
{
	public override void Unload()
	{
		if (this._destroying)
		{
			base.Unload();
			return;
		}
		this.CacheComponents();
		this._image.sprite = null;
		base.Unload();
	}
	public override void Store()
	{
		this.CacheComponents();
		this._asset = this._image.sprite;
		if (this._asset == null)
		{
			if (ResourceManager.DebugSettingsDebugMode)
			{
				global::UnityEngine.Debug.LogError("[ImageSpritePreloadable.Store] _asset is Null! " + base.gameObject.name, base.gameObject);
			}
			return;
		}
	}
	public override void Restore()
	{
		if (this._asset == null)
		{
			return;
		}
		this.CacheComponents();
		this._image.sprite = this._asset;
	}
	private void CacheComponents()
	{
		if (this._image == null)
		{
			this._image = base.gameObject.GetComponent<Image>();
		}
	}
	private Image _image;
}
