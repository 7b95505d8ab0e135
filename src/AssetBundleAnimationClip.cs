/*
 * Serializable bundle or resource reference whose loaded asset is an AnimationClip.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleAnimationClip : AssetBundleObject<AnimationClip>
{
}
