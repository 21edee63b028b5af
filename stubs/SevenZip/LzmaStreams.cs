// Stand-in for SevenZipSharp's LzmaEncodeStream/LzmaDecodeStream and the LZMA SDK's CoderPropId, over SharpCompress's LzmaStream.
using System;
using System.Buffers.Binary;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    namespace Sdk
    {
        /// <summary>
        /// Names of the coder properties (the in-project ICoder.cs passes them; no member is used).
        /// </summary>
        public enum CoderPropId
        {
        }
    }

    /// <summary>
    /// Writes the 5 LZMA property bytes, the 8-byte little-endian uncompressed length and the
    /// compressed data to a seekable stream; the length is filled in and the data completed on Close.
    /// </summary>
    public class LzmaEncodeStream : Stream
    {
        private Stream output;
        private LzmaStream lzma;
        private long lengthPos;
        private long length;

        public LzmaEncodeStream(Stream _output)
        {
            output = _output;
            // The LZMA SDK's CoderPropId has members such as DictionarySize and NumFastBytes, but
            // this stub's enum has none.
            lzma = new LzmaStream(new LzmaEncoderProperties(), false, _output);
            output.Write(lzma.Properties, 0, lzma.Properties.Length);
            lengthPos = output.Position;
            output.Write(new byte[8], 0, 8);
        }

        public override void Write(byte[] _buffer, int _offset, int _count)
        {
            lzma.Write(_buffer, _offset, _count);
            length += _count;
        }

        protected override void Dispose(bool _disposing)
        {
            if (_disposing && null != lzma)
            {
                lzma.Dispose();
                lzma = null;
                long end = output.Position;
                byte[] len = new byte[8];
                BinaryPrimitives.WriteInt64LittleEndian(len, length);
                output.Position = lengthPos;
                output.Write(len, 0, 8);
                output.Position = end;
                output.Flush();
            }
            base.Dispose(_disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override int Read(byte[] _buffer, int _offset, int _count) { throw new NotSupportedException(); }
        public override long Seek(long _offset, SeekOrigin _origin) { throw new NotSupportedException(); }
        public override void SetLength(long _value) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reads what LzmaEncodeStream wrote: the header, then the decoded data until its length.
    /// </summary>
    public class LzmaDecodeStream : Stream
    {
        private LzmaStream lzma;

        public LzmaDecodeStream(Stream _input)
        {
            byte[] header = new byte[13];
            _input.ReadExactly(header, 0, 13);
            byte[] props = new byte[5];
            Array.Copy(header, props, 5);
            long length = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(header, 5, 8));
            lzma = new LzmaStream(props, _input, -1, length);
        }

        public override int Read(byte[] _buffer, int _offset, int _count)
        {
            return lzma.Read(_buffer, _offset, _count);
        }

        protected override void Dispose(bool _disposing)
        {
            if (_disposing)
            {
                lzma.Dispose();
            }
            base.Dispose(_disposing);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override void Write(byte[] _buffer, int _offset, int _count) { throw new NotSupportedException(); }
        public override long Seek(long _offset, SeekOrigin _origin) { throw new NotSupportedException(); }
        public override void SetLength(long _value) { throw new NotSupportedException(); }
    }
}
