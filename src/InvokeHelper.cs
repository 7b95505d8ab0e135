using System;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in scaled game time, on an object kept across scene loads.
/// </summary>
public class InvokeHelper : MonoSingleton<InvokeHelper>
{
    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    public static void Invoke(Action action, float delay)
    {
        Instance.After(delay, action);
    }
}
