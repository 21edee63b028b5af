/*
 * Parses the CFG byte layout that AtvEncoder4CFG writes back into an AtvBlock4CFG. Decode reads
 * the header and the image pairs. If bytes remain, it hands the whole stream to Decode_Ver9, which
 * parses again from the start and also reads the camera section. Every element count goes through
 * CheckCount before its array is allocated, so a corrupt count fails with InvalidDataException
 * instead of causing a huge allocation.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4CFG : AtvAbstractDecoder<AtvBlock4CFG>
    {
        /// <summary>
        /// Reads the image timeline; a block written by AtvEncoder4CFG goes on with its camera
        /// section, which Decode_Ver9 reads. A block that ends after the images leaves Cameras empty.
        /// </summary>
        public override AtvBlock4CFG Decode(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            int index = 0;
            AtvBlock4CFG block = new AtvBlock4CFG();

            block.SceneID = AtvReadHelper.ReadInt(_bitstream, ref index);
            block.PresenterID = AtvReadHelper.ReadInt(_bitstream, ref index);
            block.Duration = AtvReadHelper.ReadFloat(_bitstream, ref index);

            // Each image entry is a 4-byte float time and a 4-byte int index, which is why
            // CheckCount gets a size of 8.
            int length = AtvReadHelper.ReadInt(_bitstream, ref index);
            CheckCount(_bitstream, index, length, 8);
            block.Items = new AtvImageTrackNode[length];
            for (int i = 0; i < length; i++) {
                block.Items[i].Time = AtvReadHelper.ReadFloat(_bitstream, ref index);
                block.Items[i].Index = AtvReadHelper.ReadInt(_bitstream, ref index);
            }

            // Bytes left after the images are the camera section, read with the full layout.
            if (index < _bitstream.Length)
                return Decode_Ver9(_bitstream);

            return block;
        }

        /// <summary>
        /// Parses from offset 0 rather than continuing from Decode's position, so it also works
        /// when called directly on a full stream.
        /// </summary>
        public AtvBlock4CFG Decode_Ver9(byte[] _bitstream)
        {
            if (_bitstream == null)
                return null;

            int index = 0;
            AtvBlock4CFG block = new AtvBlock4CFG();

            block.SceneID = AtvReadHelper.ReadInt(_bitstream, ref index);
            block.PresenterID = AtvReadHelper.ReadInt(_bitstream, ref index);
            block.Duration = AtvReadHelper.ReadFloat(_bitstream, ref index);

            int length = AtvReadHelper.ReadInt(_bitstream, ref index);
            CheckCount(_bitstream, index, length, 8);
            block.Items = new AtvImageTrackNode[length];
            for (int i = 0; i < length; i++) {
                block.Items[i].Time = AtvReadHelper.ReadFloat(_bitstream, ref index);
                block.Items[i].Index = AtvReadHelper.ReadInt(_bitstream, ref index);
            }

            // The camera count follows the last image pair, and that many time and index pairs
            // come after it.
            int camera = AtvReadHelper.ReadInt(_bitstream, ref index);
            CheckCount(_bitstream, index, camera, 8);
            block.Cameras = new AtvCameraTrackNode[camera];
            for (int i = 0; i < camera; i++) {
                block.Cameras[i].Time = AtvReadHelper.ReadFloat(_bitstream, ref index);
                block.Cameras[i].Index = AtvReadHelper.ReadInt(_bitstream, ref index);
            }

            return block;
        }

        /// <summary>
        /// Throws if _count is negative or if its entries would need more bytes than remain. The
        /// long _size makes the product 64-bit, so a count such as 400,000,000 times 8 cannot wrap
        /// around. For example, a 44-byte stream at index 16 with a count of 4 needs 32 bytes but
        /// has only 28 left, so it throws.
        /// </summary>
        private static void CheckCount(byte[] _bitstream, int _index, int _count, long _size)
        {
            if (_count < 0 || _count * _size > (long)_bitstream.Length - _index)
                throw new InvalidDataException("Invalid element count: " + _count);
        }
    }
}
