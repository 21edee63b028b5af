/*
 * Holds the version and block count read from the first eight bytes of a stream.
 */
namespace CallaVio.ATV.Shared
{
	public class AtvRecordHeader
	{
		public int BlockCount { get; set; }

		public int Version { get; set; }
	}
}
