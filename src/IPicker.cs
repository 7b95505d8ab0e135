/// <summary>
/// Picker contract whose Pick takes an IPickable and returns a bool result.
/// </summary>
public interface IPicker
{
    bool Pick(IPickable item);
}
