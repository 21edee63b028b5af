/*
 * Decodes a JPG block: an entry count, then for each entry an index, a byte length and that many
 * image bytes. A null input returns null. A count that is negative or larger than the remaining
 * bytes throws InvalidDataException before anything is allocated.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4JPG : AtvAbstractDecoder<AtvBlock4JPG>
    {
        public override AtvBlock4JPG Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            int index = 0;
            AtvBlock4JPG block = new AtvBlock4JPG();

            int length = AtvReadHelper.ReadInt(_bitstream, ref index);
            // 8 bytes is the smallest entry: an index plus a zero length.
            CheckCount(_bitstream, index, length, 8);
            block.items = new AtvJPGNode[length];
            for (int i = 0; i < length; i++) {
                block.items[i].Index = AtvReadHelper.ReadInt(_bitstream, ref index);
                int size = AtvReadHelper.ReadInt(_bitstream, ref index);
                // Checks the byte count of this image against what is left before ReadBytes.
                CheckCount(_bitstream, index, size, 1);
                block.items[i].Bitstream = AtvReadHelper.ReadBytes(_bitstream, ref index, size);
            }

            return block;
        }

        /// <summary>
        /// Multiplies in long so count times size cannot overflow. With size 1 it checks a byte
        /// length directly against what is left.
        /// </summary>
        private static void CheckCount(byte[] _bitstream, int _index, int _count, long _size)
        {
            if (_count < 0 || _count * _size > (long)_bitstream.Length - _index)
                throw new InvalidDataException("Invalid element count: " + _count);
        }
    }
}
