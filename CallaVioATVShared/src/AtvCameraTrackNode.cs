/*
 * A value record that pairs a time and an index with a position and a rotation, three floats each.
 */
using System;

namespace CallaVio.ATV.Shared
{
	public struct AtvCameraTrackNode
	{
		public float Time;
		public int Index;
		public float PosX;
		public float PosY;
		public float PosZ;
		public float RotX;
		public float RotY;
		public float RotZ;
	}
}
