/*
 * Wraps a bundled GameObject reference and returns its T component, caching the result; while the
 * object or component is missing, each call looks it up again.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleComponent<T> : AssetBundleObject<GameObject> where T : Component
{
	public T GetSource()
	{
		if (!this.component)
		{
			GameObject source = base.GetSource();
			if (source)
			{
				this.component = source.GetComponent<T>();
			}
		}
		return this.component;
	}

	private T component;
}
