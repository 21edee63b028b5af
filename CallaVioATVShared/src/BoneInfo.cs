/*
 * One joint: its slot index and four floats read per bone.
 */
using System;

namespace CallaVio.ATV.Shared
{
	public struct BoneInfo
	{
		public int Index;

		public float X;

		public float Y;
		
		public float Z;
		
		public float W;
	}
}
