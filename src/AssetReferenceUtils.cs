/*
 * Prepares every UI asset reference under a GameObject, including inactive ones. References whose
 * NeedLoad is true load their objects first, and then each TextStyleComponent reapplies its style.
 */
using UnityEngine;

public static class AssetReferenceUtils
{
	public static void LoadAssets(GameObject go)
	{
		UIBaseAssetReference[] assetReferences = go.GetComponentsInChildren<UIBaseAssetReference>(true);
		for (int i = 0; i < assetReferences.Length; i++)
		{
			if (assetReferences[i].NeedLoad())
			{
				assetReferences[i].LoadObject();
			}
		}
		TextStyleComponent[] textStyles = go.GetComponentsInChildren<TextStyleComponent>(true);
		for (int j = 0; j < textStyles.Length; j++)
		{
			textStyles[j].ApplyStyle();
		}
	}
}
