using System;
using UnityEngine;
using System.Collections.Generic;

namespace CallaVio.UniCAE.Analytics
{
    /// <summary>
    /// Android backend that calls the static methods of com.umeng.analytics.MobclickAgent through
    /// JNI.
    /// </summary>
    public class UmengAnalyticsAndroid : CAEIAnalytics
    {
        /// <summary>
        /// The nested static constructor defers the JNI lookups until Agent or Context is first
        /// read.
        /// </summary>
        static private class SingletonHolder
        {
            public static AndroidJavaClass   instance_mobclick;
            public static AndroidJavaObject  instance_context;

            static SingletonHolder()
            {
                instance_mobclick = new AndroidJavaClass("com.umeng.analytics.MobclickAgent");

                using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    // The current Unity activity serves as the Context argument for every
                    // MobclickAgent call.
                    instance_context = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
        }

        /// <summary>
        /// Both properties share the same process-wide handles, whichever instance uses them.
        /// </summary>
        static private AndroidJavaClass Agent
        {
            get { return SingletonHolder.instance_mobclick; }
        }

        static private AndroidJavaObject Context
        {
            get { return SingletonHolder.instance_context; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UmengAnalyticsAndroid()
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
            // Initialization is the same as resuming: it calls onResume with the current activity.
            this.Active();
        }

        /// <summary>
        /// \~chinese
        /// 释放资源
        /// \~english
        /// Release resources
        /// </summary>
        public void Release()
        {
            // Pauses first, because once the handles are disposed no further Java call can be made
            // through them.
            this.Inactive();
            // The handles are static and never recreated, so any call after Release works on
            // disposed objects.
            Agent.Dispose();
            Context.Dispose();
        }

        /// <summary>
        /// \~chinese
        /// 活跃
        /// \~english
        /// Active state
        /// </summary>
        public void Active()
        {
            // onResume and onPause should come in pairs for each activity session.
            Agent.CallStatic("onResume", Context);
        }

        /// <summary>
        /// \~chinese
        /// 不活跃
        /// \~english
        /// Inactive status
        /// </summary>
        public void Inactive()
        {
            Agent.CallStatic("onPause", Context);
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
            // Only enable_logger is applied; the other settings fields are not used by this
            // backend.
            Agent.CallStatic("setDebugMode", _settings.enable_logger);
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
            Agent.CallStatic("onEvent", Context, tag);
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
            // The int goes through JNI as a Java int, which selects the overload with the
            // accumulation count.
            Agent.CallStatic("onEvent", Context, tag, acc);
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
            Agent.CallStatic("onEvent", Context, tag, label);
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
            Agent.CallStatic("onEvent", Context, tag, label, acc);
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
            // The map built by ToJavaHashMap is disposed on this side once the call has returned.
            using (AndroidJavaObject map = ToJavaHashMap(dic))
            {
                Agent.CallStatic("onEvent", Context, id, map);
            }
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
            // A C# long maps to a Java long, which selects the duration overload of
            // onEventDuration.
            Agent.CallStatic("onEventDuration", Context, id, duration);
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
            Agent.CallStatic("onEventDuration", Context, id, label, duration);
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
            using (AndroidJavaObject map = ToJavaHashMap(dic))
            {
                Agent.CallStatic("onEventDuration", Context, id, map, duration);
            }
        }

        /// <summary>
        /// Copies a string dictionary into a new java.util.HashMap, one put call per entry.
        /// </summary>
        private static AndroidJavaObject ToJavaHashMap(Dictionary<string, string> dic)
        {
            AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
            // The put method ID is looked up once and reused for every entry.
            IntPtr method_Put = AndroidJNIHelper.GetMethodID(jo.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

            // One argument array is reused for all entries; only its two slots change.
            object[] args = new object[2];
            foreach (KeyValuePair<string, string> kvp in dic)
            {
                // Key and value are built as Java strings and disposed after each put, since the
                // map keeps its own references.
                using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
                {
                    using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                    {
                        args[0] = k; 
                        args[1] = v;
                        // put's return value, the previous mapping, is ignored; a duplicate key
                        // cannot occur because the source is a Dictionary.
                        AndroidJNI.CallObjectMethod(jo.GetRawObject(), method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }

            // The caller owns the returned Java object.
            return jo;
        }

    } // end of UmengAnalyticsAndroid

} // end of CallaVio.UniCAE.Analytics
