/*
 * Applies bundle or resource sprites to a Button's highlighted, pressed and disabled states, and
 * clears all three again.
 */
using UnityEngine.UI;

public class UIButtonAssetReference : UIBaseAssetReference
{
	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.Button;
	}

	public override void LoadObject()
	{
		Button component = base.GetComponent<Button>();
		if (component == null)
		{
			UnityEngine.Debug.LogError("button component is null");
			return;
		}
		// SpriteState is a struct, so this copy is edited and written back below; without that
		// assignment the Button would not change.
		SpriteState spriteState = component.spriteState;
		UnityEngine.Sprite highlightedSprite = this.highLightedAsset.GetSource();
		// A reference that yields no sprite leaves that state as it was; for example, if only the
		// pressed reference loads, only pressedSprite changes.
		if (highlightedSprite != null)
		{
			spriteState.highlightedSprite = highlightedSprite;
		}
		UnityEngine.Sprite pressedSprite = this.pressedAsset.GetSource();
		if (pressedSprite != null)
		{
			spriteState.pressedSprite = pressedSprite;
		}
		UnityEngine.Sprite disabledSprite = this.disabledAsset.GetSource();
		if (disabledSprite != null)
		{
			spriteState.disabledSprite = disabledSprite;
		}
		component.spriteState = spriteState;
	}

	public override void Clear()
	{
		Button component = base.GetComponent<Button>();
		if (component != null)
		{
			// default(SpriteState) resets every sprite in the state to null.
			component.spriteState = default(SpriteState);
		}
	}

	public override bool NeedLoad()
	{
		return true;
	}

	public AssetBundleSprite highLightedAsset = new AssetBundleSprite();

	public AssetBundleSprite pressedAsset = new AssetBundleSprite();

	public AssetBundleSprite disabledAsset = new AssetBundleSprite();
}
