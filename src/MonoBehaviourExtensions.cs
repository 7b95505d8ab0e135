using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Delayed calls run as coroutines on the behaviour, so they stop with it.
/// </summary>
public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Waits in scaled game time.
    /// </summary>
    public static Coroutine After(this MonoBehaviour mb, float seconds, Action action)
    {
        return mb.StartCoroutine(AfterRoutine(new WaitForSeconds(seconds), action));
    }

    public static Coroutine NextFixedUpdate(this MonoBehaviour mb, Action action)
    {
        return mb.StartCoroutine(AfterRoutine(new WaitForFixedUpdate(), action));
    }

    public static Coroutine NextUpdateAction(this MonoBehaviour mb, Action action)
    {
        return mb.StartCoroutine(AfterRoutine(null, action));
    }

    static IEnumerator AfterRoutine(object wait, Action action)
    {
        yield return wait;
        action();
    }
}
