/*
 * Inspector attribute that names sibling serialized fields holding an asset's path, bundle name
 * and asset name, with an optional asset type; AssetBundleObject applies it with its bundlePath,
 * bundleName and name fields. The constructors set only those names, the type and fullPath, so
 * assetPath, assetBundleName, assetName and assetObject keep their defaults until other code
 * writes them.
 */
using System;
using UnityEngine;

public class AssetPathAttribute : PropertyAttribute
{
	public AssetPathAttribute(Type type, string propertyPath = "", string propertyBundleName = "", string propertyAssetName = "", bool fullPath = true)
	{
		this.type = type;
		this.propertyPath = propertyPath;
		this.propertyBundleName = propertyBundleName;
		this.propertyAssetName = propertyAssetName;
		this.fullPath = fullPath;
	}

	public AssetPathAttribute(string propertyPath = "", string propertyBundleName = "", string propertyAssetName = "", bool fullPath = true)
	{
		this.propertyPath = propertyPath;
		this.propertyBundleName = propertyBundleName;
		this.propertyAssetName = propertyAssetName;
		this.fullPath = fullPath;
	}

	public Type type;

	public string propertyPath;

	public string propertyBundleName;

	public string propertyAssetName;

	public bool fullPath;

	public string assetPath;

	public string assetBundleName;

	public string assetName;

	public UnityEngine.Object assetObject;

	private const string STRING_EMPTY = "";
}
