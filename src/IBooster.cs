/// <summary>
/// Generic booster contract with typed Id and Target, a settable Amount, and CanUse, Use, Update
/// and Stop.
/// </summary>
public interface IBooster<TId, TTarget>
{
    TId Id { get; }
    TTarget Target { get; }
    int Amount { get; set; }
    bool CanUse();
    void Use();
    void Update();
    void Stop();
}
