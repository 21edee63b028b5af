/*
 * Returns the first node's bytes unchanged and ignores any later nodes. An empty items array
 * throws IndexOutOfRangeException.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4OGG : AtvAbstractEncoder<AtvBlock4OGG>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.OGG; }
        }

        public override byte[] Encode(AtvBlock4OGG _block)
        {
            if (_block == null)
                return null;

            return _block.items[0].Bitstream;
        }
    }
}
