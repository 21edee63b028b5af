/*
 * Decodes a skeleton block in the order AtvEncoder4SKL.Optimize writes it: a frame count, then for
 * each frame a timestamp, a bone count and each bone's index and four floats. The frame count is
 * the thinned count the encoder wrote, so only the kept frames come back. Each count is checked
 * against the remaining bytes before its array is allocated, so a bad count throws
 * InvalidDataException.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4SKL : AtvAbstractDecoder<AtvBlock4SKL>
    {
        public override AtvBlock4SKL Decode(byte[] _bitstream)
        {
            int index = 0;

            int numFrame = AtvReadHelper.ReadInt(_bitstream, ref index);
            // 8 bytes is the smallest frame: a timestamp plus a zero bone count.
            CheckCount(_bitstream, index, numFrame, 8);
            AtvBlock4SKL block = new AtvBlock4SKL();
            block.Frames = new SKLFrameData[numFrame];
            for (int i = 0; i < numFrame; i++) {
                SKLFrameData frame = new SKLFrameData();
                frame.Timestamp = AtvReadHelper.ReadFloat(_bitstream, ref index);

                // The bone count is read for each frame, so frames may hold different numbers of
                // bones.
                int numBones = AtvReadHelper.ReadInt(_bitstream, ref index);
                // Each bone is an int and four floats: 20 bytes.
                CheckCount(_bitstream, index, numBones, 20);
                frame.BonesInfo = new BoneInfo[numBones];

                for (int j = 0; j < numBones; j++) {
                    BoneInfo bone = new BoneInfo();
                    bone.Index = AtvReadHelper.ReadInt(_bitstream, ref index);
                    bone.X = AtvReadHelper.ReadFloat(_bitstream, ref index);
                    bone.Y = AtvReadHelper.ReadFloat(_bitstream, ref index);
                    bone.Z = AtvReadHelper.ReadFloat(_bitstream, ref index);
                    bone.W = AtvReadHelper.ReadFloat(_bitstream, ref index);

                    frame.BonesInfo[j] = bone;
                }

                block.Frames[i] = frame;
            }

            return block;
        }

        /// <summary>
        /// A zero count passes and yields an empty array.
        /// </summary>
        private static void CheckCount(byte[] _bitstream, int _index, int _count, long _size)
        {
            if (_count < 0 || _count * _size > (long)_bitstream.Length - _index)
                throw new InvalidDataException("Invalid element count: " + _count);
        }
    }
}
