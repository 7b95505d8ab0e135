/*
 * A location placeholder that holds its loaded prefab, found by assetName, as an instantiated
 * child.
 */
using UnityEngine;

public class LocationAsset : BaseLocationAsset
{
	public string assetName;

	public void PutGameObject(GameObject prefab)
	{
		Object.Instantiate(prefab, transform, false);
	}

	public override bool NeedLoad()
	{
		// True while nothing has been placed under this transform.
		return transform.childCount == 0;
	}

	public override void PutObject(Object obj)
	{
		Object.Instantiate(obj, transform, false);
	}

	public override string GetFullPath()
	{
		return $"Assets/Prefabs/Locations/{assetName}.prefab";
	}

	public override LoadAssetType GetLoadAssetType()
	{
		return LoadAssetType.GameObject;
	}

	public override void ClearObject()
	{
		if (transform.childCount > 0)
		{
			// Only the first child is destroyed.
			Destroy(transform.GetChild(0).gameObject);
		}
	}
}
