/*
 * Reads skeleton frames from the last path, using the same 414-byte frame as AtvReader4FTK. It
 * keeps the timestamp and each joint's values and steps over the face and rotation bytes.
 */
using System;
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4SKL : AtvAbstractReader
	{
		public override AtvIBlock Read( string[] _filepath )
		{
			return Parse ( File.ReadAllBytes ( _filepath [_filepath.Length - 1] ) );

		}

		public AtvBlock4SKL Parse( byte[] _bitstream )
		{
			int offset = 0;

			int count = _bitstream.Length / AtvConst.SIZE_FRAME_ANIM;

			AtvBlock4SKL block = new AtvBlock4SKL ();
			block.Frames = new SKLFrameData[count];

			for ( int i = 0; i < count; ++i )
			{
				SKLFrameData frameData = new SKLFrameData ();

				frameData.Timestamp = AtvReadHelper.ReadFloat ( _bitstream, ref offset );

				offset += 13;
				frameData.BonesInfo = new BoneInfo[AtvSkeletonUnit.TOTAL.GetHashCode ()];

				for ( int j = 0; j < AtvSkeletonUnit.TOTAL.GetHashCode (); ++j )
				{
					BoneInfo boneInfo = new BoneInfo ();

					// Index is the joint's AtvSkeletonUnit slot, 0 to 19.
					boneInfo.Index = j;
					boneInfo.X = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
					boneInfo.Y = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
					boneInfo.Z = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
					boneInfo.W = AtvReadHelper.ReadFloat ( _bitstream, ref offset );

					frameData.BonesInfo [j] = boneInfo;

					// Two trailing bytes per joint are skipped, so each joint takes 4×4+2 = 18
					// bytes.
					offset += 2;
				}


				block.Frames [i] = frameData;

				// Skips six face floats (24 bytes), one byte and three rotation floats (12 bytes),
				// 37 bytes in all, which brings the frame to 4+13+360+37 = 414.
				offset += AtvFaceUnit.Total.GetHashCode () * 4 + 1 + 4 + 4 + 4;
			}

			return block;
		}
	}
}
