/*
 * Abstract scene component naming one asset in bundleName; subclasses give its path and load type,
 * receive it in PutObject and release it in ClearObject.
 */
using UnityEngine;
using System.IO;

public abstract class BaseLocationAsset : MonoBehaviour
{
	public enum LoadAssetType
	{
		GameObject = 0,
		Sprite = 1
	}

	public string bundleName;

	/// <summary>
	/// Drops folders and extension: "Assets/Trees/oak.prefab" gives "oak".
	/// </summary>
	public virtual string GetAssetName()
	{
		return Path.GetFileNameWithoutExtension(GetFullPath());
	}

	public abstract bool NeedLoad();
	public abstract void PutObject(Object obj);
	public abstract string GetFullPath();
	public abstract LoadAssetType GetLoadAssetType();
	public abstract void ClearObject();
}
