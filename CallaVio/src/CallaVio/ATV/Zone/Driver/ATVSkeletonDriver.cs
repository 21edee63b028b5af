/*
 * Drives the avatar's bone transforms from a skeleton block, one pair of consecutive frames at a
 * time. NextFrame loads a pair: each bone's current local rotation becomes the start, and the
 * first frame's quaternion becomes the target. Update then blends by how far the timer is through
 * the pair's interval, using the mode chosen in ATVZoneConfig. Bind must come before a block is
 * used, because it sizes the rotation arrays by AtvSkeletonUnit.COUNT and records the bind-time
 * pose the limiter holds the shoulders to. Hips, the neck and every unit from L_UpLeg onward are
 * never written by the blend.
 */
using UnityEngine;

using CallaVio.UniCAE;
using CallaVio.UniCAE.Logger;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVSkeletonDriver
    {
        private AtvBlock4SKL    block;

        private Transform[]     bones;

        /// <summary>
        /// Rotation each bone had when the current pair was loaded; every blend starts from here.
        /// </summary>
        private Quaternion[]    fromRotations;

        /// <summary>
        /// Target rotations read from the first frame of the current pair, indexed by
        /// AtvSkeletonUnit.
        /// </summary>
        private Quaternion[]    toRotations;

        /// <summary>
        /// One past the first frame of the current pair; reaching Frames.Length means playback has
        /// ended.
        /// </summary>
        private int             frameIndex;

        private SKLFrameData    frame;

        private SKLFrameData    nextFrame;

        /// <summary>
        /// Seconds between the two frames of the current pair; the blend fraction is divided by
        /// this.
        /// </summary>
        private float           interval;

        private Vector3         baseRotShoulderLeft;

        private Vector3         baseRotShoulderRight;

		private Quaternion  lLegRot;
		
		private Quaternion  rLegRot;

		private bool        isMove;
		
		private Vector3     headRotOffset;

        private Vector3     headRot;

        /// <summary>
        /// Local rotation of each bone at Bind time, stored in the order of the bones array.
        /// </summary>
        private Quaternion[] baseRot;

        private bool         stepFlag          = true;

		private float        notMoveTimer = 0;

		private float        SmoothTime = 0.1f;
		
        #region Public Interface

        public ATVSkeletonDriver()
        {
            
        }

        public void Update(float _timer)
        {
            if (bones == null || block == null)
            {
                return;
            }

            // NextFrame always reads frameIndex + 1, so a block needs at least two frames. Updates
            // stop once the last pair has been played.
            if (frameIndex >= block.Frames.Length) 
            {
                return;
            }

            UpdateFrame(_timer);
        }

        public void Bind(Transform[] _bones)
        {
            bones = _bones;

            // Both arrays are sized by the unit count, so any AtvSkeletonUnit index is valid in
            // them; the bones array is indexed by the same units.
            fromRotations = new Quaternion[(int)AtvSkeletonUnit.COUNT];

            toRotations   = new Quaternion[(int)AtvSkeletonUnit.COUNT];

            // The shoulder angles are taken once, at bind time; when the limiter is on, it pins
            // the shoulder targets to these values.
            baseRotShoulderLeft = GetShoulderRotation(true);

            baseRotShoulderRight = GetShoulderRotation(false);

            GetBaseRotation();
        }

        void GetBaseRotation()
        {
            int i = 0;
            // baseRot has COUNT slots and is filled in bones order, so the bones array must not be
            // longer than COUNT.
            baseRot = new Quaternion[(int)AtvSkeletonUnit.COUNT];
            foreach (Transform item in bones)
            {
                baseRot[i] = item.localRotation;
                ++i;
            }
        }

        private Vector3 GetShoulderRotation(bool _isLeft){
			Vector3 result;
			if (_isLeft) {
				result = bones [(int)AtvSkeletonUnit.L_Shoulder].localRotation.eulerAngles;
			} else {
				result = bones [(int)AtvSkeletonUnit.R_Shoulder].localRotation.eulerAngles;
			}
			return result;
		}

        public void UseSKLBolck(AtvBlock4SKL _block)
        {
            block = _block;

            // Loading a block does not move any bones yet; it loads the first pair, and the first
            // Update does the blending.
            NextFrame();
        }

        public void Reset()
        {
            // Reset rewinds to the first pair, but the start rotations come from wherever the
            // bones are now, so the blend eases out of the current pose.
            frameIndex = 0;

            NextFrame();
        }

        #endregion

        #region private Function

		private void UpdateFrame(float _timer)
		{
            // Example: frame at 2.0, next frame at 2.5, timer 2.2 gives subTimer 0.2 and a blend
            // of 0.2 / 0.5 = 0.4; a timer past 2.5 gives more than 1, which the blend clamps to 1.
            float subTimer = _timer - frame.Timestamp;

            if (ATVZoneConfig.Driver.Skeleton.smoothType == ATVZoneConfig.Driver.Skeleton.SmoothType.NONE)
            {
                // NONE snaps each bone straight to its target, ignoring the timer.
                SimpleRotation();
            }
            else if (ATVZoneConfig.Driver.Skeleton.smoothType == ATVZoneConfig.Driver.Skeleton.SmoothType.LERP)
            {
                LerpRotations(subTimer / interval);
            }
            else if (ATVZoneConfig.Driver.Skeleton.smoothType == ATVZoneConfig.Driver.Skeleton.SmoothType.SLERP)
            {
                SlerpRotations(subTimer / interval);
            }
		
            // The step to the next pair happens after this call's blend, so at most one frame is
            // consumed per call. After the last pair there is none to load, and it counts as played.
            if (_timer >= nextFrame.Timestamp)
            {
                // With three frames: UseSKLBolck loads pair 0–1 and sets frameIndex to 1. When the
                // timer reaches frame 1's time, 1 < 2 loads pair 1–2 and sets frameIndex to 2.
                // When it reaches frame 2's time, frameIndex becomes 3 and Update stops.
                if (frameIndex < block.Frames.Length - 1)
                {
                    NextFrame();
                }
                else
                {
                    frameIndex++;
                }
            }
		}
        
        private void NextFrame()
        {
            frame     = block.Frames[frameIndex];
            
            nextFrame = block.Frames[frameIndex + 1];

            interval = nextFrame.Timestamp - frame.Timestamp;

            int length = nextFrame.BonesInfo.Length;
            
            for (int i = 0; i < length; i++)
            {
                // The bone index comes from the data, so a frame may set any subset of bones;
                // bones it leaves out keep their previous targets.
                int index = frame.BonesInfo[i].Index;

                // cache the rotation
                float x = frame.BonesInfo[i].X;
                float y = frame.BonesInfo[i].Y;
                float z = frame.BonesInfo[i].Z;
                float w = frame.BonesInfo[i].W;

                Quaternion quaternion = new Quaternion(x, y, z, w);

                toRotations[index] = quaternion;

                // The start of each blend is the bone's live pose, not the previous target, so a
                // blend that had not finished carries on from where it stopped.
                fromRotations[index] = bones[index].localRotation;
            }

            headRot = toRotations[(int)AtvSkeletonUnit.NECK].eulerAngles;
            
            frameIndex++;

            // The limiter edits only the targets, after they are loaded, so the start rotations
            // stay as the bones were.
            if(ATVZoneConfig.Driver.Skeleton.enableLimiter){
                AdjustRotations();
            }
        }

		private void SimpleRotation()
		{
			for (int i = 0; i < bones.Length; i++)
			{
				if (IsSkipBone(i))
				{
					continue;
				}
				
				bones[i].localRotation = toRotations[i];
			}
		}

        private void LerpRotations(float _lerp)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                if (IsSkipBone(i))
                {
                    continue;
                }

                // Quaternion.Lerp interpolates the components and normalizes the result, so
                // angular speed is not even across the blend; Slerp below keeps it constant.
                bones[i].localRotation = Quaternion.Lerp(fromRotations[i], toRotations[i], Mathf.Clamp(_lerp, 0f, 1f));
            }
        }

        private void SlerpRotations(float _lerp)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                if (IsSkipBone(i))
                {
                    continue;
                }

                bones[i].localRotation = Quaternion.Slerp(fromRotations[i], toRotations[i], Mathf.Clamp(_lerp, 0f, 1f));
            }
        }
		
		private void SimulateLegMoveSource(){
			float headRotDeltaMagnitude = Mathf.Abs(headRotOffset.magnitude - headRot.magnitude);
			if (headRotDeltaMagnitude < .05f){
				isMove = false;
			} else {
				isMove = true;
			}
			if (isMove) {
                if (Random.Range(0,5) == 0)
                {

                    float tmpPara = 10000.0f;
                    headRotDeltaMagnitude = Mathf.Clamp (headRotDeltaMagnitude, 0.0001f, 0.001f);
                    if (stepFlag) {
                        tmpPara *= Random.Range (0.5f, 1f);
                        lLegRot = baseRot [(int)AtvSkeletonUnit.L_Leg] * Quaternion.AngleAxis (headRotDeltaMagnitude * tmpPara, Vector3.forward);
                        tmpPara *= Random.Range (0.5f, 1f);
                        rLegRot = baseRot [(int)AtvSkeletonUnit.R_Leg] * Quaternion.AngleAxis (-headRotDeltaMagnitude * tmpPara, Vector3.forward);
                    } else {
                        tmpPara *= Random.Range (0.5f, 1f);
                        lLegRot = baseRot [(int)AtvSkeletonUnit.L_Leg] * Quaternion.AngleAxis (-headRotDeltaMagnitude * tmpPara, Vector3.forward);
                        tmpPara *= Random.Range (0.5f, 1f);
                        rLegRot = baseRot [(int)AtvSkeletonUnit.R_Leg] * Quaternion.AngleAxis (headRotDeltaMagnitude * tmpPara, Vector3.forward);
                        float rotAngle = Quaternion.Angle (lLegRot, rLegRot);
                        if (rotAngle > 180 - 68) {
                            lLegRot = baseRot [(int)AtvSkeletonUnit.L_Leg];
                            rLegRot = baseRot [(int)AtvSkeletonUnit.R_Leg];
                        }
                    }
                    stepFlag = !stepFlag;
                }
			} else {
				notMoveTimer += Time.deltaTime;
				if (notMoveTimer >= 1f)
				{
					Debug.Log ("Back to stand");
					lLegRot = baseRot [(int)AtvSkeletonUnit.L_Leg];
					rLegRot = baseRot [(int)AtvSkeletonUnit.R_Leg];
					notMoveTimer = 0f;
				}
			}
            headRotOffset = headRot;
		}
		
		private void SimulateLegMove(){
			int index = (int)AtvSkeletonUnit.L_Leg;
			bones[index].localRotation = Quaternion.Lerp(bones[index].localRotation, lLegRot, SmoothTime / 1f);
			index = (int)AtvSkeletonUnit.R_Leg;
			bones[index].localRotation = Quaternion.Lerp(bones[index].localRotation, rLegRot, SmoothTime / 1f);
		}
		
		private void AdjustRotations()
		{
			for (int i = 0; i < bones.Length; i++)
			{
				if ( i == (int)AtvSkeletonUnit.L_Hand || i == (int)AtvSkeletonUnit.R_Hand )
				{
					// The hands are clamped on each Euler axis to 0..15 degrees; a tilt of -5 is
					// clamped to 0.
					JointRotationLimit(ref toRotations[i], new Vector3(0,0,0), new Vector3(15,15,15));
				}

				if ( i == (int)AtvSkeletonUnit.L_Shoulder )
				{
                    // Min and max are both the bind-time angles, so every axis clamps to that
                    // value and the shoulder target becomes its bind pose, whatever the frame
                    // holds.
                    JointRotationLimit(ref toRotations[i], baseRotShoulderLeft, baseRotShoulderLeft);
				}

				if ( i == (int)AtvSkeletonUnit.R_Shoulder )
				{
					JointRotationLimit(ref toRotations[i], baseRotShoulderRight, baseRotShoulderRight);
				}
			}
		}

        private void JointRotationLimit(ref Quaternion _rot, Vector3 _minAngle, Vector3 _maxAngle)
        {
            // eulerAngles are in 0..360; above 180 they are read as negative, so -5 is not 355.
            Vector3 angle = _rot.eulerAngles;
            if (angle.x > 180f) angle.x -= 360f;
            if (angle.y > 180f) angle.y -= 360f;
            if (angle.z > 180f) angle.z -= 360f;

            float xAngle = Mathf.Clamp(angle.x, _minAngle.x, _maxAngle.x);
            
            float yAngle = Mathf.Clamp(angle.y, _minAngle.y, _maxAngle.y);

            float zAngle = Mathf.Clamp(angle.z, _minAngle.z, _maxAngle.z);

            // Quaternion.Euler uses the same Z, X, Y order that eulerAngles was read in, so axes
            // that were not clamped come back unchanged.
            _rot = Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        private bool IsSkipBone(int _index)
        {
            // hips , leg and foot in bvh file are useless, will do not used.
            if (_index >= (int)AtvSkeletonUnit.L_UpLeg || _index == (int)AtvSkeletonUnit.Hips)
            {
                return true;
            }
            
            // NECK IS FIXED
            if (_index == (int)AtvSkeletonUnit.NECK)
            {
                return true;
            }

            // The chest is left alone only while its live local rotation is exactly identity; with
            // any other rotation it is blended like the other bones.
            if (_index == (int)AtvSkeletonUnit.CHEST && bones[(int)AtvSkeletonUnit.CHEST].localRotation == Quaternion.identity)
            {
                return true;
            }
			
			return false;
        }

        #endregion

        #region Property

        #endregion

        #region MonoBehaviour Function

        #endregion
    }
}
