/*
 * Reference for TextMeshPro text: LoadObject reapplies the style of every TextStyleComponent on
 * this object, and Clear removes the font and the text style.
 */
using TMPro;

public class UITextMeshAssetReference : UIBaseAssetReference
{
	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.TextMesh;
	}

	public override void LoadObject()
	{
		foreach (TextStyleComponent textStyleComponent in base.GetComponents<TextStyleComponent>())
		{
			textStyleComponent.ApplyStyle();
		}
	}

	public override void Clear()
	{
		TMP_Text component = base.GetComponent<TMP_Text>();
		if (component)
		{
			component.font = null;
		}
		// Clear changes only the first TextStyleComponent, while LoadObject goes through all of
		// them.
		TextStyleComponent textStyleComponent = base.GetComponent<TextStyleComponent>();
		if (textStyleComponent)
		{
			textStyleComponent.textStyle = null;
		}
	}

	public override bool NeedLoad()
	{
		return true;
	}
}
