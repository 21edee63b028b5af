/*
 * Writes only the first node's bytes to _voice.wav inside the directory _path through the base
 * WriteFile.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvWriter4WAV : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{
			string suffix = "voice";

			AtvBlock4WAV block = _block as AtvBlock4WAV;

			string path = Path.Combine ( _path, string.Format ( "_{0}.wav", suffix ) );

			WriteFile ( block.items [0].Bitstream, path );
		}
	}
}
