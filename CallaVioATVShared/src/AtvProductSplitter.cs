/*
 * Splits an .asd byte stream, as AtvProductBuilder writes it, back into one decoded block per
 * format. Split reads the version and block count into the shared header field. Then it walks each
 * record's format code, length and payload and hands the payload to the matching decoder.
 * BitstreamToBlcok reads header.Version, so it depends on Split having set it first. Blocks are
 * keyed by format, so the order of records in the stream does not matter.
 */
using System.Collections.Generic;

namespace CallaVio.ATV.Shared
{
	public class AtvProductSplitter
	{
		/// <summary>
		/// Overwritten by each Split call, so it describes the stream split most recently.
		/// </summary>
		public AtvRecordHeader header = new AtvRecordHeader ();

		public Dictionary<AtvFileFormat, AtvIBlock> Split( byte[] _bitstream )
		{
			int offset = 0;

			Dictionary<AtvFileFormat, AtvIBlock> blocks = new Dictionary<AtvFileFormat, AtvIBlock>();
			header.Version = AtvReadHelper.ReadInt ( _bitstream, ref offset );
			header.BlockCount = AtvReadHelper.ReadInt ( _bitstream, ref offset );

			for ( int i = 0; i < header.BlockCount; ++i )
			{
				AtvFileFormat format = ( AtvFileFormat ) AtvReadHelper.ReadInt ( _bitstream, ref offset );
				int size = AtvReadHelper.ReadInt ( _bitstream, ref offset );

				// For example, a 19-byte stream with one 3-byte record has the header at 0–7, the
				// format at 8–11, the size at 12–15 and the payload at 16–18. A size of 4 would
				// exceed the 3 remaining bytes and throw.
				if ( size < 0 || size > _bitstream.Length - offset )
				{
					throw new System.IO.InvalidDataException ( string.Format ( "Block size {0} exceeds the remaining {1} bytes.", size, _bitstream.Length - offset ) );
				}

				byte[] bitstream = new byte[size];
				System.Array.Copy ( _bitstream, offset, bitstream, 0, size );
				offset += size;

				AtvIBlock block = BitstreamToBlcok ( format, bitstream );

				// An unknown format code, or a decoder that returns null, drops the record, but
				// offset has already moved past it, so later records still line up. A second
				// record of the same format makes Dictionary.Add throw.
				if ( block != null )
				{
					blocks.Add ( format, block );
				}
			}

			return blocks;
		}

		private AtvIBlock BitstreamToBlcok( AtvFileFormat _format, byte[] _bitstream )
		{
			AtvIBlock block = null;

			if ( AtvFileFormat.CFG == _format )
			{
				AtvDecoder4CFG d = new AtvDecoder4CFG ();

				// Version 9 files, as AtvProductBuilder writes them, carry CFG with its camera
				// section, which Decode_Ver9 reads. All other formats decode the same way for every version.
				if ( header.Version == 9 )
				{
					block = d.Decode_Ver9 ( _bitstream );
				}
				else
				{
					block = d.Decode ( _bitstream );
				}
			}
			else if ( AtvFileFormat.FTK == _format )
			{
				AtvDecoder4FTK d = new AtvDecoder4FTK ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.JPG == _format )
			{
				AtvDecoder4JPG d = new AtvDecoder4JPG ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.SKL == _format )
			{
				AtvDecoder4SKL d = new AtvDecoder4SKL ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.WAV == _format )
			{
				AtvDecoder4WAV d = new AtvDecoder4WAV ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.SRT == _format )
			{
				AtvDecoder4SRT d = new AtvDecoder4SRT ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.MP3 == _format )
			{
				AtvDecoder4MP3 d = new AtvDecoder4MP3 ();
				block = d.Decode ( _bitstream );
			}
			else if ( AtvFileFormat.OGG == _format )
			{
				AtvDecoder4OGG d = new AtvDecoder4OGG ();
				block = d.Decode ( _bitstream );
			}

			return block;
		}
	}
}
