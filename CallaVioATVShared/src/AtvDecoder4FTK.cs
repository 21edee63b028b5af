/*
 * Parses a frame count followed by fixed-size frames into an AtvBlock4FTK; this is the layout that
 * AtvEncoder4FTK writes.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvDecoder4FTK : AtvAbstractDecoder<AtvBlock4FTK>
    {
        public override AtvBlock4FTK Decode(byte[] _bitstream)
        {
            int index = 0;

            int numFrame = AtvReadHelper.ReadInt(_bitstream, ref index);
            // The number of action points per frame is not stored in the stream; it comes from
            // AtvFaceUnit.Total. Encoded frames must hold exactly that many, or every frame after
            // the first mismatch is misread.
            int numAction = AtvFaceUnit.Total.GetHashCode();
            // Each frame holds a timestamp, numAction action floats and three rotations, at 4
            // bytes each. With numAction 10, a frame is 16 + 40 = 56 bytes.
            CheckCount(_bitstream, index, numFrame, 16 + 4L * numAction);
            AtvBlock4FTK block = new AtvBlock4FTK();
            block.Frames = new FTKFrameData[numFrame];
            for (int i = 0; i < numFrame; i++) {
                FTKFrameData frame = new FTKFrameData();
                frame.Timestamp = AtvReadHelper.ReadFloat(_bitstream, ref index);
                frame.ActionPoints = new float[numAction];

                for (int j = 0; j < numAction; j++) {
                    frame.ActionPoints[j] = AtvReadHelper.ReadFloat(_bitstream, ref index);
                }

                frame.RotationX = AtvReadHelper.ReadFloat(_bitstream, ref index);
                frame.RotationY = AtvReadHelper.ReadFloat(_bitstream, ref index);
                frame.RotationZ = AtvReadHelper.ReadFloat(_bitstream, ref index);

                block.Frames[i] = frame;
            }

            return block;
        }

        private static void CheckCount(byte[] _bitstream, int _index, int _count, long _size)
        {
            if (_count < 0 || _count * _size > (long)_bitstream.Length - _index)
                throw new InvalidDataException("Invalid element count: " + _count);
        }
    }
}
