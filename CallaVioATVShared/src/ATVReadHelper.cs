/*
 * Reads a value at a cursor in a byte array and moves the caller's cursor, passed by ref, past it,
 * so successive calls walk a stream in order. The cursor moves only after the copy succeeds, so a
 * read past the end throws and leaves it unchanged.
 */
namespace CallaVio.ATV.Shared
{
	public static class AtvReadHelper
	{
		public static byte ReadByte( byte[] _bitstream, ref int _offset )
		{
			byte[] dst = new byte[1];
			System.Array.Copy ( _bitstream, _offset, dst, 0, 1 );
			_offset = _offset + 1;
			return dst [0];
		}

		public static int ReadInt( byte[] _bitstream, ref int _offset )
		{
			byte[] dst = new byte[sizeof ( int )];
			System.Array.Copy ( _bitstream, _offset, dst, 0, sizeof ( int ) );
			_offset = _offset + sizeof ( int );
			return System.BitConverter.ToInt32 ( dst, 0 );
		}

		public static float ReadFloat( byte[] _bitstream, ref int _offset )
		{
			byte[] dst = new byte[sizeof ( float )];
			System.Array.Copy ( _bitstream, _offset, dst, 0, sizeof ( float ) );
			_offset = _offset + sizeof ( float );
			return System.BitConverter.ToSingle ( dst, 0 );
		}

		public static byte[] ReadBytes( byte[] _bitstream, ref int _offset, int _size )
		{
			// The test uses _bitstream.Length - _offset so that _offset + _size cannot overflow.
			// For example, with length 10 and offset 6, size 4 passes and leaves offset at 10,
			// while size 5 throws.
			if ( _size < 0 || _offset < 0 || _size > _bitstream.Length - _offset )
			{
				throw new System.ArgumentOutOfRangeException ( "_size" );
			}

			byte[] dst = new byte[_size];
			System.Array.Copy ( _bitstream, _offset, dst, 0, _size );
			_offset = _offset + _size;

			return dst;
		}
	}
}
