using System;

public static class EventHelper
{
    /// <summary>
    /// Does nothing when there are no subscribers.
    /// </summary>
    public static void SafeCall(Action action)
    {
        if (action != null) action();
    }

    public static void SafeCall<T>(Action<T> action, T arg)
    {
        if (action != null) action(arg);
    }
}
