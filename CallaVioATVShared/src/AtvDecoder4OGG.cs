/*
 * Wraps the whole byte array, unparsed, as the block's single node. Null input yields null, and
 * the array is stored by reference, not copied.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4OGG : AtvAbstractDecoder<AtvBlock4OGG>
    {
        public override AtvBlock4OGG Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            AtvBlock4OGG ret = new AtvBlock4OGG();
            ret.items = new AtvOGGNode[1];
            ret.items[0].Bitstream = _bitstream;

            return ret;
        }
    }
}
