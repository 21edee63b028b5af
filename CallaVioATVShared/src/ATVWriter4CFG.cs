using System.IO;
using System.Xml.Serialization;

namespace CallaVio.ATV.Shared
{
	public class AtvWriter4CFG : AtvAbstractWriter
	{
		/// <summary>
		/// A failure goes on to the caller; the file is closed either way.
		/// </summary>
		public override void Write ( AtvIBlock _block, string _path )
		{
			AtvBlock4CFG block = _block as AtvBlock4CFG;
			
			XmlSerializer serializer = new XmlSerializer(typeof(AtvBlock4CFG));
			using (Stream stream = new FileStream(_path, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				serializer.Serialize(stream, block);
			}
		}
	}
}
