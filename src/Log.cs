/*
 * Sends messages and errors to the Unity console only while the general settings enable logs, and
 * reads that flag on every call.
 */
using UnityEngine;

public static class Log
{
    public static void Msg(string s)
    {
        if (!ResourceManager.GetGeneralSettings().LogsEnabled)
        {
            return;
        }
        
        Debug.Log(s);
    }

    public static void Error(string s)
    {
        if (!ResourceManager.GetGeneralSettings().LogsEnabled)
        {
            return;
        }
        
        Debug.LogError(s);
    }
}
