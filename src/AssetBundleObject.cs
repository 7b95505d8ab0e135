/*
 * Serializable reference to one asset of type T that is loaded on first request and then held in a
 * non-serialized cache. The asset comes from an asset bundle when a bundle name is set and through
 * the resource manager otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleObject<T> where T : UnityEngine.Object
{
	public void AddSource(T source)
	{
	}

	public void UpdateBundles()
	{
	}

	public void UpdateSource()
	{
	}

	public T GetSource()
	{
		// m_object is not serialized, so after deserialization, or after a load that returned
		// nothing, the asset is fetched again on the next call.
		if (this.m_object == null)
		{
			// A null or empty bundleName means bundlePath is read as a resource reference, not as
			// a path inside a bundle.
			if (!string.IsNullOrEmpty(this.bundleName))
			{
				this.m_object = AssetBundlesLoader.Instance.GetBundleAsset<T>(this.bundleName, this.bundlePath, true);
			}
			else
			{
				this.m_object = ResourceManager.GetAssetByReference<T>(this.bundlePath);
			}
		}
		return this.m_object;
	}

	[SerializeField]
	public string name;

	[SerializeField]
	[AssetBundle("m_Source")]
	public string bundleName;

	[SerializeField]
	[AssetReference]
	protected string bundlePath;

	[AssetPath("bundlePath", "bundleName", "name", true)]
	public string m_Source;

	[NonSerialized]
	private T m_object;
}
