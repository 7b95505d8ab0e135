/*
 * Serializable bundle or resource reference whose asset is a Material.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleMaterial : AssetBundleObject<Material>
{
}
