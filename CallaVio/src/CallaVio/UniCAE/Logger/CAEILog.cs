/*
 * Declares a logger with one category-tagged method for each severity from trace to error, plus
 * one method that takes an Exception object.
 */
using System;

namespace CallaVio.UniCAE.Logger {
	public interface CAEILog {
		
		void LogTrace( string _category, string _msg );
		void LogDebug( string _category, string _msg );
		void LogInfo( string _category, string _msg );
		void LogWarning( string _category, string _msg );
		void LogError( string _category, string _msg );
		void LogException( string _category, Exception _exception );
		
	}
}
