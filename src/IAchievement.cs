/// <summary>
/// Generic achievement contract with typed Id and Data, status, progress counters, and Reward,
/// Notify and Update calls.
/// </summary>
public interface IAchievement<TId, TData>
{
    TId Id { get; }
    TData Data { get; }
    AchievementStatus Status { get; }
    AchievementType Type { get; }
    int Progress { get; set; }
    int TaskTarget { get; }
    int TaskIndex { get; }
    int TaskCount { get; }
    
    void Reward();
    void Notify();
    void Update();
}
