/*
 * Inspector attribute that holds the name of a related serialized property.
 */
using UnityEngine;

public class AssetBundleAttribute : PropertyAttribute
{
	public AssetBundleAttribute(string propertyGuid)
	{
		this.propertyGuid = propertyGuid;
	}

	public string propertyGuid;
}
