/*
 * Wraps the whole byte array, unparsed, as the block's single node. Null input yields null, and
 * the array is stored by reference, not copied.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4MP3 : AtvAbstractDecoder<AtvBlock4MP3>
    {
        public override AtvBlock4MP3 Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            AtvBlock4MP3 ret = new AtvBlock4MP3();
            ret.items = new AtvMP3Node[1];
            ret.items[0].Bitstream = _bitstream;

            return ret;
        }
    }
}
