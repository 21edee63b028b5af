/*
 * Serialises cues as a count followed, for each cue, by its index, start and end, then its text as
 * length-prefixed UTF-8. Cues are written in array order, so sorting must happen beforehand if
 * order matters. Any exception is printed, stored in Error and makes the result null.
 */
using System;
using System.IO;
using System.Text;

namespace CallaVio.ATV.Shared
{
    public class AtvEncoder4SRT : AtvAbstractEncoder<AtvBlock4SRT>
    {
        public override AtvFileFormat Format
        {
            get { return AtvFileFormat.SRT; }
        }

        public override byte[] Encode(AtvBlock4SRT _block)
        {
            if (_block == null)
                return null;

            byte[] bitstream = null;
            MemoryStream stream = null;
            BinaryWriter binary = null;

            try {
                stream = new MemoryStream();
                binary = new BinaryWriter(stream);

                binary.Write(_block.items.Length);
                for (int i = 0; i < _block.items.Length; i++) {
                    binary.Write(_block.items[i].index);
                    binary.Write(_block.items[i].start);
                    binary.Write(_block.items[i].end);

                    // Null and empty text both write a zero length and no bytes, so a reader
                    // cannot tell them apart.
                    if (string.IsNullOrEmpty(_block.items[i].content)) {
                        binary.Write(0);
                    }
                    else {
                        byte[] cnBytes = System.Text.Encoding.UTF8.GetBytes(_block.items[i].content);

                        // The prefix counts UTF-8 bytes, not characters. "Hi" is 2 bytes, so that
                        // cue takes 4+4+4+4+2 = 18 bytes, while a single "é" takes 2 bytes.
                        binary.Write(cnBytes.Length);
                        binary.Write(cnBytes);
                    }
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
