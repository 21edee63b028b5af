namespace CallaVio.ATV.Shared
{
	/// <summary>
	/// TOTAL is the bone count, 20. The readers use it to size arrays and to skip bytes.
	/// </summary>
	public enum AtvSkeletonUnit
	{
		HipCenter,
		Spine,
		ShoulderCenter,
		Head,
		ShoulderLeft,
		ElbowLeft,
		WristLeft,
		HandLeft,
		ShoulderRight,
		ElbowRight,
		WristRight,
		HandRight,
		HipLeft,
		KneeLeft,
		AnkleLeft,
		FootLeft,
		HipRight,
		KneeRight,
		AnkleRight,
		FootRight,
		TOTAL
	}
}
