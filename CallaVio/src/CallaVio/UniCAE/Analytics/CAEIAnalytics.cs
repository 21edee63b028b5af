using System.Collections.Generic;

namespace CallaVio.UniCAE.Analytics {
	/// <summary>
	/// UseSettings must be called before the other members work normally.
	/// </summary>
	public interface CAEIAnalytics {
		
		/// <summary>
		/// 初始化数据分析服务
		/// </summary>
		void Initialize();
		
		/// <summary>
		/// 释放数据分析服务
		/// </summary>
		void Release();
		
		/// <summary>
		/// 激活数据分析服务
		/// </summary>
		void Active();
		
		/// <summary>
		/// 取消激活数据分析服务
		/// </summary>
		void Inactive();
		
		/// <summary>
		/// 使用CAEAnalyticsSettings来填充所需要的数据
		/// 
		/// 必须调用该函数后才能正常使用
		/// </summary>
		/// <param name='_settings'>
		/// Settings.
		/// </param>
		void UseSettings( CAEAnalyticsSettings _settings );
		
		/// <summary>
		/// 纪录一个事件
		/// </summary>
		/// <param name='_eventID'>
		/// Event ID.
		/// </param>
		void LogEvent( string _eventID );
		/// <summary>
		/// These overloads add an accumulation count, a label, or a dictionary of string
		/// parameters.
		/// </summary>
		void LogEvent( string _eventID, int _accumulation );
		void LogEvent( string _eventID, string _label );
		void LogEvent( string _eventID, string _label, int _accumulation );
		void LogEvent( string _eventID, Dictionary<string, string> _dic );
		
		/// <summary>
		/// The unit of _duration is left to the implementation.
		/// </summary>
		void LogEventDuration( string _eventID, long _duration );
		void LogEventDuration( string _eventID, string _label, long _duration );
		void LogEventDuration( string _eventID, Dictionary<string, string> _dic, long _duration );
	}
}
