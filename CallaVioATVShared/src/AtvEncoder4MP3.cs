/*
 * Returns the first node's bytes unchanged and ignores any later nodes. An empty items array
 * throws IndexOutOfRangeException.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4MP3 : AtvAbstractEncoder<AtvBlock4MP3>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.MP3; }
        }

        public override byte[] Encode(AtvBlock4MP3 _block)
        {
            if (_block == null)
                return null;

            return _block.items[0].Bitstream;
        }
    }
}
