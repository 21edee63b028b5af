/*
 * Compresses a file to LZMA, and decompresses LZMA data from a file or a byte array into a file or
 * an in-memory array. All copying goes through a buffer of bufSize bytes.
 */
using System;

namespace CallaVio.UniCAE.Archive
{
    class SevenZipPackage : CAEIPackage
    {
        private int bufSize = 24567;

        public SevenZipPackage()
        {
            ;
        }

        public void Packaging(string _inPath, string _outPath)
        {
            using (System.IO.FileStream streamOut = new System.IO.FileStream(_outPath, System.IO.FileMode.Create))
            {
                // The encoder writes into streamOut and is closed before the outer using block
                // ends, while streamOut is still open.
                SevenZip.LzmaEncodeStream streamLzma = new SevenZip.LzmaEncodeStream(streamOut);

                using (System.IO.FileStream streamIn = new System.IO.FileStream(_inPath, System.IO.FileMode.Open))
                {
                    int count;
                    byte[] buf = new byte[bufSize];

                    // Read returns 0 at end of input. Only count bytes are passed on, so a short
                    // last chunk writes no leftover bytes from the previous read.
                    while ((count = streamIn.Read(buf, 0, bufSize)) > 0)
                    {
                        streamLzma.Write(buf, 0, count);
                    }
                }

                streamLzma.Close();
            }
        }

        public void Unpackaging(string _inPath, string _outPath)
        {
            using (System.IO.FileStream streamIn = new System.IO.FileStream(_inPath, System.IO.FileMode.Open))
            {
                SevenZip.LzmaDecodeStream streamLzma = new SevenZip.LzmaDecodeStream(streamIn);

                using (System.IO.FileStream streamOut = new System.IO.FileStream(_outPath, System.IO.FileMode.Create))
                {
                    int count;
                    byte[] buf = new byte[bufSize];

                    while ((count = streamLzma.Read(buf, 0, bufSize)) > 0)
                    {
                        streamOut.Write(buf, 0, count);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the decoded output in memory. resultBuf starts at 2 * bufSize bytes and is
        /// enlarged to the next factor * bufSize whenever the running total outgrows it.
        /// </summary>
        public byte[] Unpackaging(string _inPath)
        {
            int factor = 2;
            byte[] resultBuf = new byte[factor * bufSize];

            int resultLen = 0;
            int offset = 0;

            using (System.IO.FileStream streamIn = new System.IO.FileStream(_inPath, System.IO.FileMode.Open))
            {
                SevenZip.LzmaDecodeStream streamLzma = new SevenZip.LzmaDecodeStream(streamIn);
                
                int count;
                byte[] buf = new byte[bufSize];

                while ((count = streamLzma.Read(buf, 0, bufSize)) > 0)
                {
                    resultLen += count;

                    // One doubling per read is enough, because each read adds at most bufSize
                    // bytes. For example, the third full read makes resultLen 73701, which is more
                    // than 49134, so the buffer grows to 98268.
                    if (resultLen > resultBuf.Length)
                    {
                        factor *= 2;
                        Array.Resize(ref resultBuf, factor * bufSize);
                    }

                    Array.Copy(buf, 0, resultBuf, offset, count);

                    // offset marks where the next chunk lands and always equals the number of
                    // bytes copied so far.
                    offset = resultLen;
                }
            }

            // Trims the buffer to the decoded length; output with no bytes gives a zero-length
            // array.
            Array.Resize(ref resultBuf, resultLen);

            return resultBuf;
        }

        /// <summary>
        /// Uses the same growth and trimming as the file overload, but reads the compressed data
        /// from a MemoryStream over _inBytes.
        /// </summary>
        public byte[] Unpackaging(byte[] _inBytes)
        {
            int factor = 2;
            byte[] resultBuf = new byte[factor * bufSize];

            int resultLen = 0;
            int offset = 0;

            using (System.IO.MemoryStream streamIn = new System.IO.MemoryStream(_inBytes))
            {
                SevenZip.LzmaDecodeStream streamLzma = new SevenZip.LzmaDecodeStream(streamIn);

                int count;
                byte[] buf = new byte[bufSize];

                while ((count = streamLzma.Read(buf, 0, bufSize)) > 0)
                {
                    resultLen += count;

                    if (resultLen > resultBuf.Length)
                    {
                        factor *= 2;
                        Array.Resize(ref resultBuf, factor * bufSize);
                    }

                    Array.Copy(buf, 0, resultBuf, offset, count);

                    offset = resultLen;
                }
            }

            Array.Resize(ref resultBuf, resultLen);

            return resultBuf;
        }
    }
}
