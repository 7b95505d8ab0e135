/// <summary>
/// Placeholder reference: NeedLoad is false, so FillData and AssetReferenceUtils.LoadAssets skip
/// it, and its methods do nothing.
/// </summary>
public class UINoneAssetReference : UIBaseAssetReference
{
	public override bool NeedLoad()
	{
		return false;
	}

	public override void LoadObject()
	{
	}

	public override void Clear()
	{
	}

	public override UIBaseAssetReference.AssetType GetAssetType()
	{
		return UIBaseAssetReference.AssetType.None;
	}
}
