/*
 * Deserializes the first path's XML into an AtvBlock4CFG. A failure to open reaches the outer
 * catch and returns null. A failure to deserialize is logged and sets the block to null, and the
 * stream is still closed in finally, so null means failure either way.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4CFG : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			AtvBlock4CFG block = new AtvBlock4CFG ();
			string path = _filepath [0];

			try
			{
				FileStream stream = new FileStream ( path, FileMode.Open );

				if ( stream == null )
				{
					stream.Close ();
					return null;
				}

				try
				{
					XmlSerializer serializer = new XmlSerializer ( typeof ( AtvBlock4CFG ) );
					XmlReaderSettings settings = new XmlReaderSettings ();
					// DTDs are ignored and no resolver is set, so the XML reader fetches no
					// external content.
					settings.DtdProcessing = DtdProcessing.Ignore;
					settings.XmlResolver = null;
					block = ( AtvBlock4CFG ) serializer.Deserialize ( XmlReader.Create ( stream, settings ) );
				}
				catch ( Exception e )
				{
					block = null;
					Console.WriteLine ( "[ERROR] " + this.ToString () + " " + e.Message );
				}
				finally
				{
					stream.Close ();
				}
			}
			catch ( Exception e )
			{
				Console.WriteLine ( "[ERROR] " + this.ToString () + " " + e.Message );
				return null;
			}

			return block;
		}
	}
}
