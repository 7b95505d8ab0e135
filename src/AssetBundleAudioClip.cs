/*
 * Serializable AudioClip reference that also stores a volume scale, which defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleAudioClip : AssetBundleObject<AudioClip>
{
	public float volumeScale = 1f;
}
