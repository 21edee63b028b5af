/*
 * The contract for encoders: a block becomes bytes, with a format, an error text and a keyed
 * lookup.
 */
using System;

namespace CallaVio.ATV.Shared
{
	public interface AtvIEncoder<T> where T : AtvIBlock
	{
		AtvFileFormat Format { get; }

		string Error { get; }

		byte[] Encode( T _block );

		Object FindVariable( string _key );
	}
}
