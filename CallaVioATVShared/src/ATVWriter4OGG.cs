/*
 * Writes only the first node's bytes to _voice.ogg inside the directory _path through the base
 * WriteFile.
 */
using System.IO;
namespace CallaVio.ATV.Shared
{
	public class AtvWriter4OGG : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{
			string postfix = "voice";

			AtvBlock4OGG block = _block as AtvBlock4OGG;

			string path = Path.Combine ( _path, string.Format ( "_{0}.ogg", postfix ) );

			WriteFile ( block.items [0].Bitstream, path );
		}
	}
}
