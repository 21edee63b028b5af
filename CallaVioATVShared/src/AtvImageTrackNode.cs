/*
 * A value record that pairs a time with an index.
 */
using System;

namespace CallaVio.ATV.Shared
{
	public struct AtvImageTrackNode
	{
		public float Time;
		public int Index;
	}
}
