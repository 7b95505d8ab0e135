/// <summary>
/// Pollable operation contract where callers query GetProgress as a float and IsDone as a bool.
/// </summary>
public interface IOperation
{
    float GetProgress();
    bool IsDone();
}
