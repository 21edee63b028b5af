/*
 * Holds one audio stream's raw bytes. The readers fill a single element.
 */
namespace CallaVio.ATV.Shared
{
	public struct AtvWAVNode
	{
		public byte[] Bitstream;
	}
}
