/*
 * Writes only the first node's bytes to _voice.mp3 inside the directory _path, using the base
 * class's WriteFile.
 */
using System.IO;


namespace CallaVio.ATV.Shared
{
	public class AtvWriter4MP3 : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{
			string postfix = "voice";

			AtvBlock4MP3 block = _block as AtvBlock4MP3;

			string path = Path.Combine ( _path, string.Format ( "_{0}.mp3", postfix ) );

			WriteFile ( block.items [0].Bitstream, path );
		}
	}
}
