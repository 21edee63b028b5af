/*
 * One frame: its time, face values in AtvFaceUnit order and three rotations.
 */
namespace CallaVio.ATV.Shared
{
	public struct FTKFrameData
	{
		public float Timestamp;

		public float[] ActionPoints;

		public float RotationX;

		public float RotationY;
		
		public float RotationZ;
	}
}
