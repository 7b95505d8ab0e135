/// <summary>
/// UIAssetReferences subtype that adds no members of its own.
/// </summary>
public class UITextAssetReferences : UIAssetReferences
{
}
