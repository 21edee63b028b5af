/*
 * The contract for turning one record's bytes back into a typed block.
 */
namespace CallaVio.ATV.Shared
{
	public interface AtvIDecoder<T> where T : AtvIBlock
	{
		T Decode ( byte[] _bitstream );
	}
}
