using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
    public abstract class AtvAbstractWriter
    {
        public abstract void Write(AtvIBlock _block, string _path);

        /// <summary>
        /// FileMode.Create truncates an existing file, so a failed write can leave a short or empty
        /// file behind. Errors are printed and rethrown, so the caller knows the file is not whole.
        /// </summary>
        protected void WriteFile(byte[] _bitstream, string _path)
        {
            Stream file = null;
            BinaryWriter stream = null;

            try {
                file = new FileStream(_path, FileMode.Create);
                stream = new BinaryWriter(file);

                stream.Write(_bitstream);
            }
            catch (Exception ex) {
                Console.WriteLine("[ERROR] " + ToString() + " " + ex.Message);
                throw;
            }
            finally {
                // Flushes the writer before closing so its buffered bytes reach the file.
                if (stream != null) {
                    stream.Flush();
                }
                if (file != null) {
                    file.Flush();
                }

                if (stream != null) {
                    stream.Close();
                }
                if (file != null) {
                    file.Close();
                }
            }
        }
    }
}
