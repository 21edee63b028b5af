/*
 * Six face action slots, 0 to 5. Total, at 6, sizes each frame's face values.
 */
namespace CallaVio.ATV.Shared
{
	public enum AtvFaceUnit
	{
		LipRaiser,
		JawLower,
		LipStretcher,
		BrowLower,
		LipCornerDepressor,
		BrowRaiser,
		Total
	}
}
