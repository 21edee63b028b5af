/*
 * Wraps the first path's bytes as the only node of a WAV block. The array element struct is set in
 * place.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4WAV : AtvAbstractReader
	{
		public override AtvIBlock Read ( string[] _filePath )
		{
			string path = _filePath [0];

			AtvBlock4WAV block = new AtvBlock4WAV ();
			block.items = new AtvWAVNode[1];
			block.items [0].Bitstream = File.ReadAllBytes ( path );
			return block;
		}
	}
}
