/*
 * Resources-loaded counterpart of ImageSpritePreloadable. Store captures the Image's sprite,
 * Restore reassigns it, and Unload releases the asset and then empties the Image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSpriteResPreloadable : PreloadableResourceAsset<Sprite>
{
	public override void Unload()
	{
		// The base call may unload the resource when _unloadResource is set; the Image's sprite
		// reference is cleared after that.
		base.Unload();
		this.CacheComponents();
		this._image.sprite = null;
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
