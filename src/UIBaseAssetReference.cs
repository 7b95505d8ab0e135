/*
 * Base for components that load a UI asset onto their object and can clear it again. Context-menu
 * entries call both methods, and Reset clears and then reloads.
 */
using UnityEngine;

public abstract class UIBaseAssetReference : MonoBehaviour
{
	public abstract bool NeedLoad();

	public abstract void LoadObject();

	public abstract void Clear();

	public abstract UIBaseAssetReference.AssetType GetAssetType();

	[ContextMenu("LoadObject")]
	public void LoadObjectContextMenu()
	{
		this.LoadObject();
	}

	[ContextMenu("Clear")]
	public void ClearContextMenu()
	{
		this.Clear();
	}

	public void Reset()
	{
		this.Clear();
		this.LoadObject();
	}

	public enum AssetType
	{
		/// <summary>
		/// None is -1, so Sprite is 0 and Material is 5.
		/// </summary>
		None = -1,
		Sprite,
		TextMesh,
		Button,
		Primitive,
		Group,
		Material
	}
}
