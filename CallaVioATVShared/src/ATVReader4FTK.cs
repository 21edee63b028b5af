/*
 * Reads face-tracking frames from the last path, one frame right after another. From each frame it
 * keeps the timestamp, the six face values and three rotation floats. It steps over the skeleton
 * bytes that AtvReader4SKL reads from the same frame layout.
 */
using System.IO;

namespace CallaVio.ATV.Shared
{
	public class AtvReader4FTK : AtvAbstractReader
	{
		public override AtvIBlock Read ( string[] _filepath )
		{
			return Parse ( File.ReadAllBytes ( _filepath [_filepath.Length - 1] ) );
		}

		public AtvBlock4FTK Parse( byte[] _bitstream )
		{
			int offset = 0;

			// Only whole frames are read; leftover bytes beyond count frames are ignored.
			int count = _bitstream.Length / AtvConst.SIZE_FRAME_ANIM;

			AtvBlock4FTK block = new AtvBlock4FTK ();
			block.Frames = new FTKFrameData[count];

			for ( int i = 0; i < count; ++i )
			{
				FTKFrameData frameData = new FTKFrameData ();

				frameData.Timestamp = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
				offset += 13; //12 header, 1 count of the skeleton 
				// 20 joints × 18 gives 360 bytes. Each frame consumes 4+13+360+24+1+12 = 414
				// bytes, and that sum fixes where the next frame starts.
				offset += AtvSkeletonUnit.TOTAL.GetHashCode () * 18; //18B for each point
				frameData.ActionPoints = new float[AtvFaceUnit.Total.GetHashCode ()];

				for ( int j = 0; j < AtvFaceUnit.Total.GetHashCode (); ++j )
				{
					frameData.ActionPoints [j] = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
				}

				offset += 1;

				frameData.RotationX = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
				frameData.RotationY = AtvReadHelper.ReadFloat ( _bitstream, ref offset );
				frameData.RotationZ = AtvReadHelper.ReadFloat ( _bitstream, ref offset );

				block.Frames [i] = frameData;
			}

			return block;
		}
	}
}
