using UnityEngine;

public static class AssetReferenceUtils
{
	/// <summary>
	/// Loads every reference under go, including inactive ones, and then applies text styles.
	/// </summary>
	public static void LoadAssets(GameObject go)
	{
		UIBaseAssetReference[] componentsInChildren = go.GetComponentsInChildren<UIBaseAssetReference>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].NeedLoad())
			{
				componentsInChildren[i].LoadObject();
			}
		}
		TextStyleComponent[] componentsInChildren2 = go.GetComponentsInChildren<TextStyleComponent>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			// Styles are applied to every TextStyleComponent, whether or not it has a reference.
			componentsInChildren2[j].ApplyStyle();
		}
	}
}
