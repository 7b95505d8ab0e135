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
		// SpriteState is a struct, so it is edited as a copy and assigned back.
		SpriteState spriteState = component.spriteState;
		UnityEngine.Sprite source = this.highLightedAsset.GetSource();
		// A missing sprite leaves the existing state sprite in place.
		if (source != null)
		{
			spriteState.highlightedSprite = source;
		}
		UnityEngine.Sprite source2 = this.pressedAsset.GetSource();
		if (source2 != null)
		{
			spriteState.pressedSprite = source2;
		}
		UnityEngine.Sprite source3 = this.disabledAsset.GetSource();
		if (source3 != null)
		{
			spriteState.disabledSprite = source3;
		}
		component.spriteState = spriteState;
	}

	public override void Clear()
	{
		Button component = base.GetComponent<Button>();
		if (component != null)
		{
			// Clears all three state sprites.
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
