/*
 * Serializable per-level progress record; Set copies all four fields from another instance in
 * place.
 */
using System;

[Serializable]
public class LevelProgress
{
    public int Id;
    public int Num;
    public bool Complete;
    public float Time;

    public void Set(LevelProgress other)
    {
        Id = other.Id;
        Num = other.Num;
        Complete = other.Complete;
        Time = other.Time;
    }
}
