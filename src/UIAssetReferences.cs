/*
 * Loads or clears a stored set of UI asset references under this object. FillData, which Unity's
 * Reset also runs, stores every child reference whose NeedLoad is true. LoadAssets loads them
 * once, and further calls do nothing until Clear resets the flag and clears each reference.
 */
using System.Linq;
using UnityEngine;

public class UIAssetReferences : MonoBehaviour
{
	public virtual void LoadAssets()
	{
		if (this.m_loaded)
		{
			return;
		}
		this.m_loaded = true;
		for (int i = 0; i < this.references.Length; i++)
		{
			this.references[i].LoadObject();
		}
	}

	public virtual void Clear()
	{
		this.m_loaded = false;
		for (int i = 0; i < this.references.Length; i++)
		{
			this.references[i].Clear();
		}
	}

	public void FillData()
	{
		this.references = (from x in base.GetComponentsInChildren<UIBaseAssetReference>(true)
		where x.NeedLoad()
		select x).ToArray<UIBaseAssetReference>();
	}

	public void Reset()
	{
		this.FillData();
	}

	public UIBaseAssetReference[] references;

	private bool m_loaded;
}
