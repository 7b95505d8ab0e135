/// <summary>
/// Declares a settable AbilityPermitted flag that implementers expose for reading and writing.
/// </summary>
public interface IAbilityHandle
{
    bool AbilityPermitted { get; set; }
}
