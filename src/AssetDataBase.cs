/*
 * ScriptableObject table of named asset references. GetAsset returns the loaded asset of the first
 * entry whose name matches, or logs an error and returns null when none matches. Extension is null
 * unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetDataBase<T1, T2> : ScriptableObject where T1 : UnityEngine.Object where T2 : AssetBundleObject<T1>, new()
{
	public T1 GetAsset(string name)
	{
		T2 assetData = this.assetDatas.Find((T2 x) => x.name == name);
		if (assetData == null)
		{
			global::UnityEngine.Debug.LogErrorFormat("Not found object {0}", new object[]
			{
				name
			});
			return default(T1);
		}
		return assetData.GetSource();
	}

	public virtual string Extension
	{
		get
		{
			return null;
		}
	}

	[SerializeField]
	protected List<T2> assetDatas = new List<T2>();
}
