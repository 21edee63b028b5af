/*
 * Static logging front end that filters messages by one shared minimum level and passes the rest
 * to a single CAEILog set through SetImplement. Until an implementation is set, every call does
 * nothing, and level starts at ALL, the enum's default. Each category-based method has an
 * extension twin on object that uses the object's ToString as the category, so any object can call
 * this.LogDebug(msg).
 */
using System;

namespace CallaVio.UniCAE.Logger
{
    public static class CAELog
    {
        /// <summary>
        /// The order of values matters: a message passes when its own level is not below the set
        /// level. For example, with WARNING set, LogInfo is dropped because INFO &lt; WARNING,
        /// while warnings, errors and exceptions pass. ALL and TRACE let the same messages through,
        /// and NONE drops even exceptions, since EXCEPTION &lt; NONE.
        /// </summary>
        public enum LogLevel
        {
            /// <summary>
            /// Log everything
            /// </summary>
            ALL = 0,

            /// <summary>
            /// Log trace, debug, information, warning, error and exception
            /// </summary>
            TRACE,
    
            /// <summary>
            /// Log debug, information, warning, error and exception
            /// </summary>
            DEBUG,
        
            /// <summary>
            /// Log information, warning, error and exception
            /// </summary>
            INFO,
        
            /// <summary>
            /// Log warning, error and exception
            /// </summary>
            WARNING,
        
            /// <summary>
            /// Log error and exception
            /// </summary>
            ERROR,
    
            /// <summary>
            /// Log exception
            /// </summary>
            EXCEPTION,

            /// <summary>
            /// Log nothing
            /// </summary>
            NONE
        }

        static private LogLevel level;

        /// <summary>
        /// SetImplement replaces this whole; passing null silences all output.
        /// </summary>
        static private CAEILog logger = null;

        static public void SetLevel(LogLevel _level)
        {
            level = _level;
        }

        static public void SetImplement(CAEILog _log)
        {
            logger = _log;
        }

        static public void LogTrace(string _category, string _msg)
        {
            // Trace is dropped once the level is DEBUG or higher.
            if (LogLevel.TRACE < level)
            {
                return;
            }

            if (null != logger) { logger.LogTrace(_category, _msg); }
        }

        static public void LogDebug(string _category, string _msg)
        {
            if (LogLevel.DEBUG < level)
            {
                return;
            }

            if (null != logger) { logger.LogDebug(_category, _msg); }
        }

        static public void LogInfo(string _category, string _msg)
        {
            if (LogLevel.INFO < level)
            {
                return;
            }

            if (null != logger) { logger.LogInfo(_category, _msg); }
        }

        static public void LogWarning(string _category, string _msg)
        {
            if (LogLevel.WARNING < level)
            {
                return;
            }
            
            if (null != logger) { logger.LogWarning(_category, _msg); }
        }

        static public void LogError(string _category, string _msg)
        {
            if (LogLevel.ERROR < level)
            {
                return;
            }

            if (null != logger) { logger.LogError(_category, _msg); }
        }

        static public void LogException(string _category, Exception _exception)
        {
            // Only NONE ranks above EXCEPTION, so exceptions are dropped only at NONE.
            if (LogLevel.EXCEPTION < level)
            {
                return;
            }

            if (null != logger) { logger.LogException(_category, _exception); }
        }

        /** +++++++++++++++++ Extensions for class +++++++++++++++++ **/
        static public void LogTrace(this object _class, string _msg)
        {
            if (LogLevel.TRACE < level)
            {
                return;
            }

            // Reached through receiver syntax such as this.LogTrace(msg). A direct call
            // CAELog.LogTrace("x", msg) binds to the string overload above as the closer match.
            if (null != logger) { logger.LogTrace(_class.ToString(), _msg); }
        }

        static public void LogDebug(this object _class, string _msg)
        {
            if (LogLevel.DEBUG < level)
            {
                return;
            }

            if (null != logger) { logger.LogDebug(_class.ToString(), _msg); }
        }

        static public void LogInfo(this object _class, string _msg)
        {
            if (LogLevel.INFO < level)
            {
                return;
            }

            if (null != logger) { logger.LogInfo(_class.ToString(), _msg); }
        }

        static public void LogWarning(this object _class, string _msg)
        {
            if (LogLevel.WARNING < level)
            {
                return;
            }

            if (null != logger) { logger.LogWarning(_class.ToString(), _msg); }
        }

        static public void LogError(this object _class, string _msg)
        {
            if (LogLevel.ERROR < level)
            {
                return;
            }

            if (null != logger) { logger.LogError(_class.ToString(), _msg); }
        }

        static public void LogException(this object _class, Exception _exception)
        {
            if (LogLevel.EXCEPTION < level)
            {
                return;
            }

            // The category comes from ToString, so a null receiver throws here once the level
            // check passes and a logger is set.
            if (null != logger) { logger.LogException(_class.ToString(), _exception); }
        }

    } // end of CAELog

} // end of CallaVio.UniCAE.Logger
