/*
 * Implements CAEILog by writing each message to the Unity console as "[category] LEVEL - message";
 * for example, LogDebug("Net", "ok") prints "[Net] DEBUG - ok". Trace, debug and info go through
 * Debug.Log, and warning and error through their matching calls.
 */
using System;

namespace CallaVio.UniCAE.Logger
{
    public class CAEConsoleLog : CAEILog
    {
        public CAEConsoleLog()
        {
            ;
        }

        public void LogTrace(string _category, string _msg)
        {
            UnityEngine.Debug.Log("[" + _category + "] TRACE - " + _msg);
        }

        public void LogDebug(string _category, string _msg)
        {
            UnityEngine.Debug.Log("[" + _category + "] DEBUG - " + _msg);
        }

        public void LogInfo(string _category, string _msg)
        {
            UnityEngine.Debug.Log("[" + _category + "] INFO - " + _msg);
        }

        public void LogWarning(string _category, string _msg)
        {
            UnityEngine.Debug.LogWarning("[" + _category + "] WARNING - " + _msg);
        }

        public void LogError(string _category, string _msg)
        {
            UnityEngine.Debug.LogError("[" + _category + "] ERROR - " + _msg);
        }

        public void LogException(string _category, Exception _exception)
        {
            // The exception is passed on as it is; the category is not printed.
            UnityEngine.Debug.LogException(_exception);
        }
    }
}
