/*
 * Writes each image node into the directory _path as _<Index>.jpg through the base WriteFile.
 * Nodes that share an Index get the same path.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvWriter4JPG : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{
			AtvBlock4JPG block = _block as AtvBlock4JPG;

			for ( int i = 0; i < block.items.Length; ++i )
			{
				AtvJPGNode node = block.items [i];
				string path = Path.Combine ( _path, string.Format ( "_{0}.jpg", node.Index.ToString () ) );
				WriteFile ( node.Bitstream, path );
			}
		}
	}
}
