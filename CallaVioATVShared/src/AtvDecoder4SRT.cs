/*
 * Decodes subtitle cues: a cue count, then for each cue an index, start and end times, a UTF-8
 * byte length and that many text bytes. Null input returns null, and a negative or oversized count
 * throws InvalidDataException.
 */
using System.IO;
using System.Text;

namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4SRT : AtvAbstractDecoder<AtvBlock4SRT>
    {
        public override AtvBlock4SRT Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            int index = 0;
            AtvBlock4SRT block = new AtvBlock4SRT();

            int numItem = AtvReadHelper.ReadInt(_bitstream, ref index);
            // 16 bytes is the smallest cue: index, start, end and a zero text length.
            CheckCount(_bitstream, index, numItem, 16);
            block.items = new AtvSRTNode[numItem];
            for (int i = 0; i < numItem; i++) {
                block.items[i] = new AtvSRTNode();
                block.items[i].index = AtvReadHelper.ReadInt(_bitstream, ref index);
                block.items[i].start = AtvReadHelper.ReadFloat(_bitstream, ref index);
                block.items[i].end = AtvReadHelper.ReadFloat(_bitstream, ref index);

                // cnt is the text length in bytes, not characters, since a UTF-8 character can
                // take more than one byte.
                int cnt = AtvReadHelper.ReadInt(_bitstream, ref index);
                // Checked with size 1 so the text cannot run past the end of the input.
                CheckCount(_bitstream, index, cnt, 1);
                byte[] bytes = AtvReadHelper.ReadBytes(_bitstream, ref index, cnt);
                // An empty or null content is written as length 0 and reads back as an empty
                // string.
                block.items[i].content = System.Text.Encoding.UTF8.GetString(bytes);
            }

            return block;
        }

        /// <summary>
        /// The long multiply keeps a large count such as 0x7FFFFFFF times 16 from wrapping to a
        /// small value.
        /// </summary>
        private static void CheckCount(byte[] _bitstream, int _index, int _count, long _size)
        {
            if (_count < 0 || _count * _size > (long)_bitstream.Length - _index)
                throw new InvalidDataException("Invalid element count: " + _count);
        }
    }
}
