using UnityEngine;
using System.Collections.Generic;

namespace CallaVio.UniCAE.Analytics
{
    /// <summary>
    /// Static front for analytics; every call goes to a single backend fixed when the class is
    /// first used.
    /// </summary>
    public static class CAEAnalytics
    {
        /// <summary>
        /// The Android backend on Android, so every call reaches the Java side; elsewhere (the
        /// editor included) the backend that does nothing.
        /// </summary>
        static private CAEIAnalytics implement = Application.platform == RuntimePlatform.Android
            ? (CAEIAnalytics)new UmengAnalyticsAndroid() : new UmengAnalyticsNotImplemented();

        /// <summary>
        /// \~chinese
        /// 初始化
        /// \~english
        /// Initialization
        /// </summary>
        static public void Initialize()
        {
            // Each method checks for a backend, so calls made without one do nothing and raise no
            // error.
            if (null != implement)
            {
                implement.Initialize();
            }
        }

        /// <summary>
        /// \~chinese
        /// 释放资源
        /// \~english
        /// Release resources
        /// </summary>
        static public void Release()
        {
            if (null != implement)
            {
                implement.Release();
            }
        }

        /// <summary>
        /// \~chinese
        /// 活跃
        /// \~english
        /// Active state
        /// </summary>
        static public void Active()
        {
            if (null != implement)
            {
                implement.Active();
            }
        }

        /// <summary>
        /// \~chinese
        /// 不活跃
        /// \~english
        /// Inactive status
        /// </summary>
        static public void Inactive()
        {
            if (null != implement)
            {
                implement.Inactive();
            }
        }

        /// <summary>
        /// \~chinese
        /// 使用设置
        /// \~english
        /// Use settings
        /// </summary>
        /// <param name="_settings">设置</param>
        static public void UseSettings(CAEAnalyticsSettings _settings)
        {
            if (null != implement)
            {
                // Call before Initialize so the settings are in force when the session starts.
                implement.UseSettings(_settings);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        static public void LogEvent(string _eventID)
        {
            if (null != implement)
            {
                implement.LogEvent(_eventID);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_accumulation">累积</param>
        static public void LogEvent(string _eventID, int _accumulation)
        {
            if (null != implement)
            {
                // _accumulation is passed through as an int count alongside the event.
                implement.LogEvent(_eventID, _accumulation);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_label">标签</param>
        static public void LogEvent(string _eventID, string _label)
        {
            if (null != implement)
            {
                implement.LogEvent(_eventID, _label);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_label">标签</param>
        /// <param name="_accumulation">累积</param>
        static public void LogEvent(string _eventID, string _label, int _accumulation)
        {
            if (null != implement)
            {
                implement.LogEvent(_eventID, _label, _accumulation);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_dic">字典</param>
        static public void LogEvent(string _eventID, Dictionary<string, string> _dic)
        {
            if (null != implement)
            {
                // The dictionary is converted to a Java HashMap by the Android backend.
                implement.LogEvent(_eventID, _dic);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_duration">持续时间</param>
        static public void LogEventDuration(string _eventID, long _duration)
        {
            if (null != implement)
            {
                // _duration is a long passed straight to the backend; its unit is whatever the
                // backend expects.
                implement.LogEventDuration(_eventID, _duration);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_label">标签</param>
        /// <param name="_duration">持续时间</param>
        static public void LogEventDuration(string _eventID, string _label, long _duration)
        {
            if (null != implement)
            {
                implement.LogEventDuration(_eventID, _label, _duration);
            }
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="_eventID">事件 ID</param>
        /// <param name="_dic">字典</param>
        /// <param name="_duration">持续时间</param>
        static public void LogEventDuration(string _eventID, Dictionary<string, string> _dic, long _duration)
        {
            if (null != implement)
            {
                implement.LogEventDuration(_eventID, _dic, _duration);
            }
        }

    } // end of CAEAnalytics

} // end of CallaVio.UniCAE.Analytics
