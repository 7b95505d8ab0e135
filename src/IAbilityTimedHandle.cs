/// <summary>
/// Declares one method that receives a float time-left value from callers.
/// </summary>
public interface IAbilityTimedHandle
{
    void SetAbilityTimeLeft(float timeLeft);
}
