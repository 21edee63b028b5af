/*
 * Applies the chosen log level and, for CONSOLE, installs the console logger before writing the
 * first debug message through it.
 */
using UnityEngine;
using CallaVio.UniCAE.Logger;

[AddComponentMenu("UniCAE/Log")]
public class CAELogObj : MonoBehaviour
{
    public enum LogType
    {
        CONSOLE,
    }

    public CAELog.LogLevel level;
    public LogType logType;

    public void Awake()
    {
        CAELog.SetLevel(level);

        if (LogType.CONSOLE == logType)
        {
            CAELog.SetImplement(new CAEConsoleLog());
            // This runs after SetImplement, so the message reaches the new logger if the level
            // allows DEBUG.
            this.LogDebug("Use Console Log");
        }
    }

}
