using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CallaVio.ATV.Shared
{
	public class AtvWriter4SRT : AtvAbstractWriter
	{
		/// <summary>
		/// Here _path is the file itself, not a directory. Errors go on to the caller.
		/// </summary>
		public override void Write ( AtvIBlock _block, string _path )
		{
			AtvBlock4SRT block = _block as AtvBlock4SRT;

			XmlSerializer serializer = new XmlSerializer ( typeof ( AtvSRTNode[] ) );

			using ( XmlTextWriter writer = new XmlTextWriter ( _path, System.Text.Encoding.UTF8 ) )
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument ();
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces ();
				// The empty prefix mapping stops the serializer from adding its default xsi
				// and xsd namespace declarations.
				namespaces.Add ( "", "" );
				serializer.Serialize ( writer, block.items, namespaces );
				writer.Close ();
			}
		}
	}
}
