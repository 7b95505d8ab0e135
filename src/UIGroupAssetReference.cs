/*
 * Groups other asset references and forwards LoadObject and Clear to each one in list order.
 * NeedLoad always returns true, so collectors include the group itself.
 */
using System.Collections.Generic;

public class UIGroupAssetReference : UIBaseAssetReference
{
	public override void Clear()
	{
		for (int i = 0; i < this.references.Count; i++)
		{
			this.references[i].Clear();
		}
	}

	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.Group;
	}

	public override void LoadObject()
	{
		for (int i = 0; i < this.references.Count; i++)
		{
			this.references[i].LoadObject();
		}
	}

	public override bool NeedLoad()
	{
		return true;
	}

	public List<UIBaseAssetReference> references = new List<UIBaseAssetReference>();
}
