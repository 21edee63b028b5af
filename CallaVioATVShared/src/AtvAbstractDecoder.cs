/*
 * Abstract base for decoders that turn a byte array into one typed block.
 */
namespace CallaVio.ATV.Shared
{
    public abstract class AtvAbstractDecoder<TAtvIBlock> : AtvIDecoder<TAtvIBlock>
        where TAtvIBlock : AtvIBlock
    {
        public abstract TAtvIBlock Decode(byte[] _bitstream);
    }
}
