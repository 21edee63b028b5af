/*
 * Writes AtvBlock4FTK frames to bytes and can thin them out: after each frame it keeps, it drops
 * SkipFrame frames. Encode passes the work to Optimize. On failure, the error is printed, its
 * message is stored in Error, and null is returned. SkipFrame is static, so setting it changes the
 * output of every instance.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4FTK : AtvAbstractEncoder<AtvBlock4FTK>
    {
        /// <summary>
        /// Must be zero or more, and 0 keeps every frame. A value of -1 makes the frameCount
        /// division divide by zero, which the catch in Optimize turns into a null result.
        /// </summary>
        public static int SkipFrame = 0;

        private AtvBlock4FTK ftkOriginalData = new AtvBlock4FTK();
        private AtvBlock4FTK ftkOptimizeData = new AtvBlock4FTK();

        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.FTK; }
        }

        public override byte[] Encode(AtvBlock4FTK _block)
        {
            if (_block == null)
                return null;

            byte[] bitstream = null;

            try {
                bitstream = Optimize(_block);
            }
            catch (Exception ex) {
                Console.WriteLine("[ERROR] " + ToString() + " " + ex.Message);
                errorString = ex.Message;
            }

            return bitstream;
        }

        public byte[] Optimize(AtvBlock4FTK _block)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter binary = new BinaryWriter(stream);

            byte[] bitstream = null;

            try {
                // The count rounds up as the loop does: with 10 frames and SkipFrame 2, 4 frames
                // (0, 3, 6, 9) are written.
                int frameCount = (_block.Frames.Length + SkipFrame) / (SkipFrame + 1);
                binary.Write(frameCount);

                for (int i = 0; i < _block.Frames.Length;) {
                    FTKFrameData frame = _block.Frames[i];
                    // The per-frame layout must match AtvDecoder4FTK: the timestamp, every action
                    // point, then the X, Y and Z rotations.
                    binary.Write(frame.Timestamp);

                    // The length of ActionPoints is not written, so it must equal the count that
                    // the decoder takes from AtvFaceUnit.Total. A null ActionPoints throws and
                    // yields null.
                    foreach (float item in frame.ActionPoints) {
                        binary.Write(item);
                    }

                    binary.Write(frame.RotationX);
                    binary.Write(frame.RotationY);
                    binary.Write(frame.RotationZ);

                    i += (SkipFrame + 1);
                }

                // Rewinds the memory stream so Read copies everything written, starting from the
                // first byte.
                stream.Position = 0;
                bitstream = new byte[stream.Length];
                stream.Read(bitstream, 0, bitstream.Length);
            }
            catch (Exception ex) {
                Console.WriteLine("[ERROR] " + ToString() + " " + ex.Message);
                errorString = ex.Message;
                bitstream = null;
            }
            finally {
                binary.Flush();
                stream.Flush();

                binary.Close();
                stream.Close();
            }

            return bitstream;
        }
    }
}
