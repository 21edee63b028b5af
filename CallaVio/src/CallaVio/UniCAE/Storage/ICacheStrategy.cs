/*
 * Declares a cache strategy that attaches domain paths, looks up files and flushes.
 */
using CallaVio.UniCAE.Storage;

namespace CallaVio.UniCAE.Storage
{
	public interface ICacheStrategy
	{
		void AttachDomain( string _domainPath );
		string[] AccessFile( string _domainpath, string _filename );
		void Flush();
	}
}
