/// <summary>
/// Declares a single parameterless UpAbilityLevel method with no return value.
/// </summary>
public interface IAbilityLevelHandle
{
    void UpAbilityLevel();
}
