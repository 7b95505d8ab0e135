/*
 * Same child-instance handling as GameObjectPreloadable, except that the prefab is loaded from
 * Resources. Store adopts the first child, Restore creates one only when none is held, and Unload
 * destroys it.
 */
using System;
using UnityEngine;

public class GameObjectResPreloadable : PreloadableResourceAsset<GameObject>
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
		// Passing false keeps the prefab's local position, rotation and scale under the new
		// parent.
		this._objectInstance.transform.SetParent(base.transform, false);
	}
	[SerializeField]
	private GameObject _objectInstance;
}
