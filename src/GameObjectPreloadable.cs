/*
 * Keeps one instance of a bundled prefab as a child of this object. Restore instantiates the
 * loaded prefab under this transform when no instance exists yet, Store adopts the first existing
 * child as the instance and needs at least one child, and Unload destroys the instance and drops
 * the prefab.
 */
using System;
using UnityEngine;

public class GameObjectPreloadable : PreloadableBundleAsset<GameObject>
{
	public override void Unload()
	{
		UnityEngine.Object.Destroy(this._objectInstance);
		this._objectInstance = null;
		this._asset = null;
	}
	public override void Store()
	{
		if (this._objectInstance == null)
		{
			this._objectInstance = base.transform.GetChild(0).gameObject;
		}
	}
	public override void Restore()
	{
		if (this._asset == null)
		{
			return;
		}
		if (this._objectInstance != null)
		{
			return;
		}
		this._objectInstance = UnityEngine.Object.Instantiate<GameObject>(this._asset);
		this._objectInstance.transform.SetParent(base.transform, false);
	}
	[SerializeField]
	private GameObject _objectInstance;
}
