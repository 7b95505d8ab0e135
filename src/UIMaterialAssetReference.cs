/*
 * Loads a bundle or resource material onto this object's MaskableGraphic, and clears it by setting
 * the material to null, which makes the graphic use its default material.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MaskableGraphic))]
public class UIMaterialAssetReference : UIBaseAssetReference
{
	public MaskableGraphic Graphic
	{
		get
		{
			// The bool test also treats a destroyed cached component as missing, so it is fetched
			// again.
			if (!this.graphic)
			{
				this.graphic = base.GetComponent<MaskableGraphic>();
			}
			return this.graphic;
		}
	}

	public override bool NeedLoad()
	{
		return true;
	}

	public override void LoadObject()
	{
		Material source = this.asset.GetSource();
		// A missing material is logged, and the graphic keeps its current material.
		if (source == null)
		{
			UnityEngine.Debug.LogError("material is null", base.gameObject);
			return;
		}
		this.Graphic.material = source;
	}

	public override void Clear()
	{
		this.Graphic.material = null;
	}

	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.Material;
	}

	private MaskableGraphic graphic;

	public AssetBundleMaterial asset = new AssetBundleMaterial();
}
