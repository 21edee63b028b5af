/*
 * Deserializes the first path's XML as an AtvSRTNode array into a block, with DTDs ignored and no
 * resolver. Only a failure to open the file returns null.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4SRT : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			string path = _filepath [0];

			AtvBlock4SRT block = new AtvBlock4SRT ();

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
					XmlSerializer serializer = new XmlSerializer ( typeof ( AtvSRTNode[] ) );
					XmlReaderSettings settings = new XmlReaderSettings ();
					settings.DtdProcessing = DtdProcessing.Ignore;
					settings.XmlResolver = null;
					block.items = ( AtvSRTNode[] ) serializer.Deserialize ( XmlReader.Create ( stream, settings ) );
				}
				catch
				{
					// A parse failure is swallowed and the block is still returned, with items not
					// set here, unlike AtvReader4CFG, which returns null.
					stream.Close ();
				}

				stream.Close ();
			}
			catch
			{
				return null;
			}

			return block;
		}
	}
}
