/*
 * Serialises an AtvBlock4CFG into the little-endian layout that AtvDecoder4CFG reads. A null block
 * returns null before anything is written. Any exception while writing is printed to the console,
 * and the method then returns null instead of a partial array.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4CFG : AtvAbstractEncoder<AtvBlock4CFG>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.CFG; }
        }

        /// <summary>
        /// Layout: SceneID, PresenterID, Duration, image count and pairs, camera count and pairs.
        /// AtvDecoder4CFG reads all of it. Null Items or Cameras throws and returns null.
        /// </summary>
        public override byte[] Encode(AtvBlock4CFG _block)
        {
            if (_block == null)
                return null;

            byte[] bitstream = null;
            MemoryStream stream = null;
            BinaryWriter binary = null;

            try {
                stream = new MemoryStream();
                binary = new BinaryWriter(stream);

                binary.Write(_block.SceneID);
                binary.Write(_block.PresenterID);
                binary.Write(_block.Duration);

                // The output is 12 header bytes, then 4 bytes plus 8 per image, then 4 bytes plus
                // 8 per camera. For example, 2 images and 1 camera make 12 + 20 + 12 = 44 bytes.
                binary.Write(_block.Items.Length);
                foreach (AtvImageTrackNode node in _block.Items) {
                    binary.Write(node.Time);
                    binary.Write(node.Index);
                }

                binary.Write(_block.Cameras.Length);
                foreach (AtvCameraTrackNode node in _block.Cameras) {
                    binary.Write(node.Time);
                    binary.Write(node.Index);
                }

                // Rewinds before Read so the copy starts at the first byte written; without this,
                // Read copies nothing and the array stays all zero.
                stream.Position = 0;
                bitstream = new byte[stream.Length];
                stream.Read(bitstream, 0, bitstream.Length);
            }
            catch (Exception ex) {
                Console.WriteLine("[ERROR] " + ToString() + " " + ex.Message);
                bitstream = null;
            }
            finally {
                if (binary != null) {
                    binary.Flush();
                    binary.Close();
                }

                if (stream != null) {
                    stream.Flush();
                    stream.Close();
                }
            }

            return bitstream;
        }
    }
}
