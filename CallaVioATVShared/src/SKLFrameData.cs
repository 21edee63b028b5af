/*
 * One frame's time and its joints, indexed by AtvSkeletonUnit slot.
 */
namespace CallaVio.ATV.Shared
{
	public struct SKLFrameData
	{
		public float Timestamp;

		public BoneInfo[] BonesInfo;
	}
}
