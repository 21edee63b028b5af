/*
 * Packs blocks into one binary .asd file in _outDir, the layout that AtvProductSplitter.Split
 * reads back. The stream starts with the version and header.BlockCount. Then, for each format
 * present in _blocks, it writes a record of format code, byte length and the bytes from that
 * format's encoder. Records go out in the fixed order CFG, FTK, JPG, SKL, SRT, WAV, MP3, OGG
 * whatever the dictionary's order, and absent formats are left out. Build returns null and sets
 * FilePath on success, or returns the error text on failure.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvProductBuilder
	{
		public string FilePath { get; private set; }

		public string Build( AtvRecordHeader header, System.Collections.Generic.Dictionary<AtvFileFormat, AtvIBlock> _blocks, string _outDir )
		{
			// The name has fourteen digits, down to the second, so two builds within the same
			// second get the same path, and FileMode.Create replaces the earlier file.
			string path = Path.Combine( _outDir, string.Format ( "{0}.asd", DateTime.Now.ToString ( "yyyyMMddHHmmss" ) ) );

			Stream stream = null;
			BinaryWriter writer = null;

			try
			{
				stream = new FileStream ( path, FileMode.Create );
				writer = new BinaryWriter ( stream );

				// The splitter reads these two header values back as ints, in this order, before
				// any record.
				writer.Write ( AtvConst.version );
				writer.Write ( header.BlockCount );

				if ( _blocks.ContainsKey ( AtvFileFormat.CFG ) )
				{
					AtvBlock4CFG block = _blocks [AtvFileFormat.CFG] as AtvBlock4CFG;
					AtvEncoder4CFG encoder = new AtvEncoder4CFG ();
					byte[] bytes = encoder.Encode ( block );
					
					// GetHashCode of an int-backed enum is its numeric value, so CFG goes out as 5
					// and the splitter casts that int back to AtvFileFormat. The length goes
					// before the bytes so the reader can copy exactly this record.
					writer.Write ( AtvFileFormat.CFG.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.FTK ) )
				{
					AtvBlock4FTK block = _blocks [AtvFileFormat.FTK] as AtvBlock4FTK;
					AtvEncoder4FTK encoder = new AtvEncoder4FTK ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.FTK.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.JPG ) )
				{
					AtvBlock4JPG block = _blocks [AtvFileFormat.JPG] as AtvBlock4JPG;
					AtvEncoder4JPG encoder = new AtvEncoder4JPG ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.JPG.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.SKL ) )
				{
					AtvBlock4SKL block = _blocks [AtvFileFormat.SKL] as AtvBlock4SKL;
					AtvEncoder4SKL encoder = new AtvEncoder4SKL ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.SKL.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.SRT ) )
				{
					AtvBlock4SRT block = _blocks [AtvFileFormat.SRT] as AtvBlock4SRT;
					AtvEncoder4SRT encoder = new AtvEncoder4SRT ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.SRT.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.WAV ) )
				{
					AtvBlock4WAV block = _blocks [AtvFileFormat.WAV] as AtvBlock4WAV;
					AtvEncoder4WAV encoder = new AtvEncoder4WAV ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.WAV.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.MP3 ) )
				{
					AtvBlock4MP3 block = _blocks [AtvFileFormat.MP3] as AtvBlock4MP3;
					AtvEncoder4MP3 encoder = new AtvEncoder4MP3 ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.MP3.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}

				if ( _blocks.ContainsKey ( AtvFileFormat.OGG ) )
				{
					AtvBlock4OGG block = _blocks [AtvFileFormat.OGG] as AtvBlock4OGG;
					AtvEncoder4OGG encoder = new AtvEncoder4OGG ();
					byte[] bytes = encoder.Encode ( block );
					
					writer.Write ( AtvFileFormat.OGG.GetHashCode () );
					writer.Write ( bytes.Length );
					writer.Write ( bytes );
				}
			}
			catch ( Exception e )
			{
				// Errors come back through the return value and are not thrown. The finally block
				// still closes the file, which may hold only the records written before the
				// failure, and FilePath keeps its previous value.
				string error = "[ERROR] " + ToString () + " " + e.Message;
				Console.WriteLine ( error );
				return error;
			}
			finally
			{
				// Runs both on success and after the catch has returned, so the file is released
				// either way.
				if ( writer != null ) writer.Flush ();
				if ( stream != null ) stream.Flush ();
				if ( writer != null ) writer.Close ();
				if ( stream != null ) stream.Close ();
			}

			// Reached only when no exception occurred, so FilePath is set only after every present
			// block was written.
			FilePath = path;

			return null;
		}
	}
}
