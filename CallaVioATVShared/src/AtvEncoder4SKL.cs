/*
 * Serialises a skeleton block into the byte layout AtvDecoder4SKL reads, and can thin the frames
 * by the shared SkipFrame step. Encode hands the block to Optimize, which writes into a memory
 * stream and copies the bytes out. On failure both print to the console, store the message in
 * errorString for the Error property and return null.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4SKL : AtvAbstractEncoder<AtvBlock4SKL>
    {
        /// <summary>
        /// Static and shared by every SKL encoder. Frames are kept at steps of SkipFrame + 1.
        /// </summary>
        public static int SkipFrame = 0;

        private AtvBlock4SKL sklOriginalData = new AtvBlock4SKL();
        private AtvBlock4SKL sklOptimizeData = new AtvBlock4SKL();

        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.SKL; }
        }

        /// <summary>
        /// Optimize catches its own exceptions and returns null, so a failed encode reaches the
        /// caller as null with Error set.
        /// </summary>
        public override byte[] Encode(AtvBlock4SKL _block)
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

        public byte[] Optimize(AtvBlock4SKL _block)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter binary = new BinaryWriter(stream);

            byte[] bitstream = null;

            try {
                // The count rounds up as the loop does: with 5 frames and SkipFrame 1, frames 0, 2
                // and 4 are written.
                int frameCount = (_block.Frames.Length + SkipFrame) / (SkipFrame + 1);
                binary.Write(frameCount);

                for (int i = 0; i < _block.Frames.Length; ) {
                    // A frame whose BonesInfo is null throws here, and the catch below turns that
                    // into a null result.
                    binary.Write(_block.Frames[i].Timestamp);
                    // The per-frame bone count lets frames have different bone sets.
                    binary.Write(_block.Frames[i].BonesInfo.Length);

                    foreach (BoneInfo item in _block.Frames[i].BonesInfo) {
                        binary.Write(item.Index);
                        binary.Write(item.X);
                        binary.Write(item.Y);
                        binary.Write(item.Z);
                        binary.Write(item.W);
                    }

                    // The step comes from the static SkipFrame on every pass, so it must stay
                    // equal to the value used for frameCount. If it changed during a call, the
                    // count and the written frames would disagree.
                    i += (SkipFrame + 1);
                }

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
                // The finally closes both streams whether or not writing succeeded. By then the
                // bytes have already been copied out.
                binary.Flush();
                stream.Flush();

                binary.Close();
                stream.Close();
            }

            return bitstream;
        }
    }
}
