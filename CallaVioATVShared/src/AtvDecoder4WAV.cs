/*
 * Wraps the whole byte array, unparsed, as the block's single node. Null input yields null, and
 * the array is stored by reference, not copied.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4WAV : AtvAbstractDecoder<AtvBlock4WAV>
    {
        public override AtvBlock4WAV Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            AtvBlock4WAV ret = new AtvBlock4WAV();
            ret.items = new AtvWAVNode[1];
            ret.items[0].Bitstream = _bitstream;

            return ret;
        }
    }
}
