/*
 * Serializable bundle or resource reference whose asset is a Sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleSprite : AssetBundleObject<Sprite>
{
}
