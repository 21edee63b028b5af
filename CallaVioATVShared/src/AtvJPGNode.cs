/*
 * One image: its number, taken from its file name, and its raw bytes.
 */
using System;

namespace CallaVio.ATV.Shared
{
	public struct AtvJPGNode
	{
		public int Index;
		public byte[] Bitstream;
	}
}
