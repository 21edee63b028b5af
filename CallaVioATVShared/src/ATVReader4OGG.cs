/*
 * Wraps the first path's bytes as the only node of an OGG block. The array element struct is set
 * in place.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4OGG : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			string path = _filepath [0];

			AtvBlock4OGG block = new AtvBlock4OGG ();
			block.items = new AtvOGGNode[1];
			block.items [0].Bitstream = File.ReadAllBytes ( path );
			return block;
		}
	}
}
