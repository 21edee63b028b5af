/*
 * Loads each given image path into a node, keeping the order of the paths.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4JPG : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			AtvBlock4JPG block = new AtvBlock4JPG ();
			block.items = new AtvJPGNode[_filepath.Length];

			for ( int i = 0; i < _filepath.Length; ++i )
			{
				string path = _filepath [i];

				AtvJPGNode node = new AtvJPGNode ();
				// The file name without its extension must be a decimal integer, or Convert throws
				// and the whole read fails.
				node.Index = Convert.ToInt32 ( Path.GetFileNameWithoutExtension ( path ) );
				node.Bitstream = File.ReadAllBytes ( path );
				block.items [i] = node;
			}

			return block;
		}
	}
}
