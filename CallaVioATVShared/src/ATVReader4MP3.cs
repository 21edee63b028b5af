/*
 * Wraps the first path's bytes as the only node of an MP3 block. Array elements are variables, so
 * the struct is set in place.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4MP3 : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			string path = _filepath [0];

			AtvBlock4MP3 block = new AtvBlock4MP3 ();
			block.items = new AtvMP3Node[1];
			block.items [0].Bitstream = File.ReadAllBytes ( path );
			return block;
		}
	}
}
