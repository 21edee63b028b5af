/*
 * Implements CAEILog by writing to the Unity console in the form "[category] LEVEL - message"; for
 * example, LogError("IO", "lost") prints "[IO] ERROR - lost". Trace, debug and info share
 * Debug.Log, while warnings and errors use Debug.LogWarning and Debug.LogError.
 */
using System;

namespace CallaVio.UniCAE.Logger
{
    public class CAEGuiLog : CAEILog
    {
        public CAEGuiLog()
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
            // Only the exception itself is logged; the category is dropped.
            UnityEngine.Debug.LogException(_exception);
        }
    }
}
