/*
 * Packs the block's JPG nodes into one byte array: a node count, then for each node its Index, the
 * byte length of its data and the data itself. A null items array or a null Bitstream in any node
 * raises an exception. That exception is printed and stored in Error, and the method returns null.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4JPG : AtvAbstractEncoder<AtvBlock4JPG>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.JPG; }
        }

        public override byte[] Encode(AtvBlock4JPG _block)
        {
            if (_block == null)
                return null;

            byte[] bitstream = null;
            MemoryStream stream = new MemoryStream();
            BinaryWriter binary = new BinaryWriter(stream);

            try {
                binary.Write(_block.items.Length);
                foreach (AtvJPGNode item in _block.items) {
                    binary.Write(item.Index);
                    // The length prefix lets a reader find where each image's bytes end and where
                    // the next node begins.
                    binary.Write(item.Bitstream.Length);
                    binary.Write(item.Bitstream);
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
