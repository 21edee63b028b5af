/*
 * Joint slots 0 to 19 in a fixed order, with TOTAL = 20 as the joint count, followed by other
 * names for the same values.
 */
namespace CallaVio.ATV.Shared
{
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
		/// <summary>
		/// TOTAL must stay right after FootRight, because its value of 20 sizes the bone arrays and
		/// the 20×18 skeleton bytes per frame. The aliases below all have explicit values, so they
		/// add no slots.
		/// </summary>
		TOTAL,

		// The app's names for the same slots (ATVAvatarModel, ATVSkeletonDriver).
		COUNT = TOTAL,
		HIP_CENTER = HipCenter,
		SPINE = Spine,
		SHOULDER_CENTER = ShoulderCenter,
		HEAD = Head,
		SHOULDER_L = ShoulderLeft,
		ELBOW_L = ElbowLeft,
		WRIST_L = WristLeft,
		HAND_L = HandLeft,
		SHOULDER_R = ShoulderRight,
		ELBOW_R = ElbowRight,
		WRIST_R = WristRight,
		HAND_R = HandRight,
		HIP_LEFT = HipLeft,
		KNEE_LEFT = KneeLeft,
		ANKLE_LEFT = AnkleLeft,
		FOOT_LEFT = FootLeft,
		HIP_RIGHT = HipRight,
		KNEE_RIGHT = KneeRight,
		ANKLE_RIGHT = AnkleRight,
		FOOT_RIGHT = FootRight,

		// The capture (BVH-style) names.
		Hips = HipCenter,
		/// <summary>
		/// Only ten of the twenty slots have a capture-style name.
		/// </summary>
		CHEST = Spine,
		NECK = ShoulderCenter,
		L_Shoulder = ShoulderLeft,
		L_Hand = HandLeft,
		R_Shoulder = ShoulderRight,
		R_Hand = HandRight,
		L_UpLeg = HipLeft,
		L_Leg = KneeLeft,
		R_Leg = KneeRight
	}
}
