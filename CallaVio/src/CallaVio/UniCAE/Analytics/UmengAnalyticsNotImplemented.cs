using System.Collections.Generic;

namespace CallaVio.UniCAE.Analytics
{
    /// <summary>
    /// Backend in which every call is a no-op, for platforms with no analytics service.
    /// </summary>
    internal class UmengAnalyticsNotImplemented : CAEIAnalytics
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UmengAnalyticsNotImplemented()
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 初始化
        /// \~english
        /// Initialization
        /// </summary>
        public void Initialize()
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 释放资源
        /// \~english
        /// Release resources
        /// </summary>
        public void Release()
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 活跃
        /// \~english
        /// Active state
        /// </summary>
        public void Active()
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 不活跃
        /// \~english
        /// Inactive status
        /// </summary>
        public void Inactive()
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 使用设置
        /// \~english
        /// Use settings
        /// </summary>
        /// <param name="_settings">设置</param>
        public void UseSettings(CAEAnalyticsSettings _settings)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="tag">事件 ID</param>
        public void LogEvent(string tag)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="tag">事件 ID</param>
        /// <param name="acc">累积</param>
        public void LogEvent(string tag, int acc)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="tag">事件 ID</param>
        /// <param name="label">标签</param>
        public void LogEvent(string tag, string label)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="tag">事件 ID</param>
        /// <param name="label">标签</param>
        /// <param name="acc">累积</param>
        public void LogEvent(string tag, string label, int acc)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="id">事件 ID</param>
        /// <param name="dic">字典</param>
        public void LogEvent(string id, Dictionary<string, string> dic)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="id">事件 ID</param>
        /// <param name="duration">持续时间</param>
        public void LogEventDuration(string id, long duration)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="id">事件 ID</param>
        /// <param name="label">标签</param>
        /// <param name="duration">持续时间</param>
        public void LogEventDuration(string id, string label, long duration)
        {
            ;
        }

        /// <summary>
        /// \~chinese
        /// 记录事件持续
        /// \~english
        /// Log event
        /// </summary>
        /// <param name="id">事件 ID</param>
        /// <param name="dic">字典</param>
        /// <param name="duration">持续时间</param>
        public void LogEventDuration(string id, Dictionary<string, string> dic, long duration)
        {
            ;
        }

    } // end of UmengAnalyticsNotImplemented

} // end of CallaVio.UniCAE.Analytics
