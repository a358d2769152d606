/*
 * Debug log that the owners switch on with EnableLog (Network.isDebuger, the games' Global.isDebug).
 * Also called from the connector's socket callbacks, off the main thread.
 */
using UnityEngine;

public static class Debuger
{
    public static bool EnableLog = false;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(object message)
    {
        if (EnableLog)
        {
            Debug.LogError(message);
        }
    }
}
