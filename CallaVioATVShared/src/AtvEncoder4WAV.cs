/*
 * Returns the first node's bytes unchanged and ignores any later nodes. An empty items array
 * throws IndexOutOfRangeException.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4WAV : AtvAbstractEncoder<AtvBlock4WAV>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.WAV; }
        }

        public override byte[] Encode(AtvBlock4WAV _block)
        {
            if (_block == null)
                return null;

            return _block.items[0].Bitstream;
        }
    }
}
