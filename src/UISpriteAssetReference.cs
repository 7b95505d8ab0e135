/*
 * Loads a bundle or resource sprite onto this object's Image and clears it again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISpriteAssetReference : UIBaseAssetReference
{
	public Image Image
	{
		get
		{
			if (this.m_Image == null)
			{
				this.m_Image = base.GetComponent<Image>();
			}
			return this.m_Image;
		}
	}

	public override bool NeedLoad()
	{
		return true;
	}

	public override void LoadObject()
	{
		// LoadObject and Clear fetch the Image directly instead of using the cached Image
		// property.
		Image component = base.GetComponent<Image>();
		if (component == null)
		{
			UnityEngine.Debug.LogError("image component is null");
			return;
		}
		Sprite source = this.asset.GetSource();
		// A missing sprite is logged, and the Image keeps its current sprite.
		if (source == null)
		{
			UnityEngine.Debug.LogError("sprite is null", base.gameObject);
			return;
		}
		component.sprite = source;
	}

	public override void Clear()
	{
		Image component = base.GetComponent<Image>();
		// Only an Image that has a sprite is changed; the sprite is passed to asset.AddSource
		// before it is removed.
		if (component != null && component.sprite)
		{
			this.asset.AddSource(component.sprite);
			component.sprite = null;
		}
	}

	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.Sprite;
	}

	private Image m_Image;

	public AssetBundleSprite asset = new AssetBundleSprite();
}
