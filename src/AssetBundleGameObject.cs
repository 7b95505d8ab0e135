/*
 * Serializable bundle or resource reference whose asset is a GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleGameObject : AssetBundleObject<GameObject>
{
}
