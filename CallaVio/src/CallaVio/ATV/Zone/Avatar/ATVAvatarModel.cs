/*
 * Binds a rigged avatar's GameObject hierarchy to a fixed skeleton table and to face-animation
 * components, and records the rest pose so it can be restored later. Parse drives the work in
 * order: ParseBones fills skeleton.bones by matching transform names, ParseBodyRotPos snapshots
 * bone rotations, positions and finger-joint rotations, and ParseFace attaches PoseAnimator and
 * FaceTracking to the neutral face mesh. ResetBodyRotPos writes the snapshot back, so Parse must
 * have run first and the hand hierarchy must be unchanged since then.
 */
using UnityEngine;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Avatar {
	public class ATVAvatarModel 
	{
		/// <summary>
		/// Bone transforms indexed by AtvSkeletonUnit values; a slot stays null when no descendant
		/// carries the matching name.
		/// </summary>
		public struct Skeleton {
			public Transform[] bones;
		}
		/// <summary>
		/// Holds the neutral face mesh and its FaceTracking component; tracking is filled only when
		/// ParseFace adds that component itself.
		/// </summary>
		public struct Face {
			public Transform neutralFace;
			public FaceTracking tracking;
		}
		public Skeleton	skeleton;	
		public Face		face;
		
		/// <summary>
		/// Avatar root passed to Parse; all name and path lookups are made beneath it.
		/// </summary>
		GameObject 	go;	
		
		/// <summary>
		/// Rest-pose snapshot per skeleton slot: rotations are world-space, while positions are
		/// local to each bone's parent.
		/// </summary>
		Quaternion[] 	baseRotation;
		Vector3[] 		basePosition;
		
		
		/* Body Rotation and Offset */
		Quaternion[]	baseFingerRot;
		
		
		/// <summary>
		/// Leaves every field unset; Parse must be called before ResetBodyRotPos or any use of
		/// skeleton or face.
		/// </summary>
		public ATVAvatarModel ()
		{
		
		}
		
		/// <summary>
		/// Order matters: ParseBodyRotPos reads skeleton.bones, which ParseBones sets, and both
		/// later steps read go, which is stored first.
		/// </summary>
		public void Parse (GameObject _go)
		{
			go 	= 	_go;				
			ParseBones();			
			ParseBodyRotPos();
			ParseFace();
		}

		void ParseBodyRotPos ()
		{
			// Every slot is read below, so each AtvSkeletonUnit entry must have been matched by
			// ParseBones, or this loop throws on the null bone.
			baseRotation 	= 	new Quaternion[(int)AtvSkeletonUnit.COUNT];
			basePosition 	= 	new Vector3[(int)AtvSkeletonUnit.COUNT];

			for (int i = 0; i < (int)AtvSkeletonUnit.COUNT; i++) {
				baseRotation[i] = skeleton.bones[i].rotation;
				basePosition[i] = skeleton.bones[i].localPosition;
			}
				
			// Forty slots at four joints per direct child of the two hand bones allow ten children
			// in total; with five children per hand, HAND_L's children fill entries 0 to 19 and
			// HAND_R's fill 20 to 39.
			baseFingerRot = new Quaternion[40];
			
			Transform fingerLeftParentBone 	= 	this.skeleton.bones[(int)AtvSkeletonUnit.HAND_L];
			Transform fingerRightParentBone = 	this.skeleton.bones[(int)AtvSkeletonUnit.HAND_R];
			
			int iFingerRotCount = 0;			

			// For each direct child, stores its local rotation and the rotations of the next three
			// transforms, each reached through the first child, so every child needs a chain at
			// least three first-children deep.
			foreach (Transform itemLeft in fingerLeftParentBone) {
				baseFingerRot[iFingerRotCount] = itemLeft.localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemLeft.GetChild(0).localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemLeft.GetChild(0).GetChild(0).localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemLeft.GetChild(0).GetChild(0).GetChild(0).localRotation;
				iFingerRotCount++;
			}
			
			foreach (Transform itemRight in fingerRightParentBone) {
				baseFingerRot[iFingerRotCount] = itemRight.localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemRight.GetChild(0).localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemRight.GetChild(0).GetChild(0).localRotation;
				iFingerRotCount++;
				baseFingerRot[iFingerRotCount] = itemRight.GetChild(0).GetChild(0).GetChild(0).localRotation;	
				iFingerRotCount++;
			}
				
		}

		/// <summary>
		/// Writes the ParseBodyRotPos snapshot back onto the bones; HEAD is skipped, so its
		/// rotation and position keep whatever they currently are.
		/// </summary>
		public void ResetBodyRotPos () {
			for (int i = 0; i < (int)AtvSkeletonUnit.COUNT; i++) {
				if(i == (int)AtvSkeletonUnit.HEAD)
					continue;
				
				this.skeleton.bones[i].rotation 		= baseRotation[i];
				this.skeleton.bones[i].localPosition 	= basePosition[i];
			}
			
			Transform fingerLeftParentBone 	= 	this.skeleton.bones[(int)AtvSkeletonUnit.HAND_L];
			Transform fingerRightParentBone = 	this.skeleton.bones[(int)AtvSkeletonUnit.HAND_R];
			
			int iFingerRotCount = 0;			

			// Uses the same traversal as ParseBodyRotPos (left-slot children first, four joints
			// each, then right-slot children on the same counter), so the indices match the
			// snapshot only if child order is unchanged.
			foreach (Transform itemLeft in fingerLeftParentBone) {
				itemLeft.localRotation 									= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;
				itemLeft.GetChild(0).localRotation 						= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;
				itemLeft.GetChild(0).GetChild(0).localRotation 			= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;				
				itemLeft.GetChild(0).GetChild(0).GetChild(0).localRotation 	= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;						
			}
			
			foreach (Transform itemRight in fingerRightParentBone) {
				itemRight.localRotation									= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;
				itemRight.GetChild(0).localRotation						= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;
				itemRight.GetChild(0).GetChild(0).localRotation 			= 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;
				itemRight.GetChild(0).GetChild(0).GetChild(0).localRotation = 	baseFingerRot[iFingerRotCount];
				++iFingerRotCount;			
			}			
			
        }

        /// <summary>
        /// Builds a fresh bones array by scanning the descendant transforms, go included, and
        /// assigning each by exact name; if two transforms share a name, the later one in the scan
        /// wins.
        /// </summary>
        void ParseBones()
        {
			bool bHasFingerToTeen 	= 	true;	

            Transform[] bones       = new Transform[(int)AtvSkeletonUnit.COUNT];
			{
				if(!bHasFingerToTeen)
				{
					// GetComponentsInChildren without arguments skips inactive descendants, so a
					// bone on an inactive object is not found.
					Transform[] _bones = go.transform.GetComponentsInChildren<Transform>();
					foreach (Transform _bone in _bones)
					{
						if (_bone.name == "HIP_CENTER")					bones[(int)AtvSkeletonUnit.HIP_CENTER] 		= _bone;
						else if (_bone.name == "HIP_LEFT")				bones[(int)AtvSkeletonUnit.HIP_LEFT] 		= _bone;
						else if (_bone.name == "KNEE_LEFT")				bones[(int)AtvSkeletonUnit.KNEE_LEFT] 		= _bone;
						else if (_bone.name == "ANKLE_LEFT")			bones[(int)AtvSkeletonUnit.ANKLE_LEFT] 		= _bone;
						else if (_bone.name == "FOOT_LEFT") 			bones[(int)AtvSkeletonUnit.FOOT_LEFT] 		= _bone;
						else if (_bone.name == "HIP_RIGHT")				bones[(int)AtvSkeletonUnit.HIP_RIGHT] 		= _bone;
						else if (_bone.name == "KNEE_RIGHT")			bones[(int)AtvSkeletonUnit.KNEE_RIGHT] 		= _bone;
						else if (_bone.name == "ANKLE_RIGHT")			bones[(int)AtvSkeletonUnit.ANKLE_RIGHT]		= _bone;
						else if (_bone.name == "FOOT_RIGHT")			bones[(int)AtvSkeletonUnit.FOOT_RIGHT] 		= _bone;
						else if (_bone.name == "SPINE") 				bones[(int)AtvSkeletonUnit.SPINE] 			= _bone;
						else if (_bone.name == "SHOULDER_CENTER")		bones[(int)AtvSkeletonUnit.SHOULDER_CENTER] = _bone;
						else if (_bone.name == "HEAD") 					bones[(int)AtvSkeletonUnit.HEAD] 			= _bone;
						else if (_bone.name == "SHOULDER_LEFT")			bones[(int)AtvSkeletonUnit.SHOULDER_L] 		= _bone;
						else if (_bone.name == "ELBOW_LEFT")			bones[(int)AtvSkeletonUnit.ELBOW_L] 		= _bone;
						else if (_bone.name == "WRIST_LEFT")			bones[(int)AtvSkeletonUnit.WRIST_L] 		= _bone;
						else if (_bone.name == "HAND_LEFT")				bones[(int)AtvSkeletonUnit.HAND_L] 			= _bone;
						else if (_bone.name == "SHOULDER_RIGHT")		bones[(int)AtvSkeletonUnit.SHOULDER_R] 		= _bone;
						else if (_bone.name == "ELBOW_RIGHT")			bones[(int)AtvSkeletonUnit.ELBOW_R]		 	= _bone;
						else if (_bone.name == "WRIST_RIGHT")			bones[(int)AtvSkeletonUnit.WRIST_R] 		= _bone;
						else if (_bone.name == "HAND_RIGHT")			bones[(int)AtvSkeletonUnit.HAND_R] 			= _bone;
					}
				}
				else
				{
					// With the flag true this branch runs, and it mirrors sides: a transform named
					// with LEFT goes into the right-hand slot and the reverse, so "HAND_LEFT"
					// lands in HAND_R, and the finger snapshot follows that swap.
					Transform[] _bones = go.transform.GetComponentsInChildren<Transform>();
					foreach (Transform _bone in _bones)
					{
						if (_bone.name == "HIP_CENTER")					bones[(int)AtvSkeletonUnit.HIP_CENTER] 		= _bone;
						else if (_bone.name == "HIP_LEFT")				bones[(int)AtvSkeletonUnit.HIP_RIGHT] 		= _bone;
						else if (_bone.name == "KNEE_LEFT")				bones[(int)AtvSkeletonUnit.KNEE_RIGHT] 		= _bone;
						else if (_bone.name == "ANKLE_LEFT")			bones[(int)AtvSkeletonUnit.ANKLE_RIGHT] 	= _bone;
						else if (_bone.name == "FOOT_LEFT") 			bones[(int)AtvSkeletonUnit.FOOT_RIGHT] 		= _bone;
						else if (_bone.name == "HIP_RIGHT")				bones[(int)AtvSkeletonUnit.HIP_LEFT] 		= _bone;
						else if (_bone.name == "KNEE_RIGHT")			bones[(int)AtvSkeletonUnit.KNEE_LEFT] 		= _bone;
						else if (_bone.name == "ANKLE_RIGHT")			bones[(int)AtvSkeletonUnit.ANKLE_LEFT]		= _bone;
						else if (_bone.name == "FOOT_RIGHT")			bones[(int)AtvSkeletonUnit.FOOT_LEFT]		= _bone;
						else if (_bone.name == "SPINE") 				bones[(int)AtvSkeletonUnit.SPINE] 			= _bone;
						else if (_bone.name == "SHOULDER_CENTER")		bones[(int)AtvSkeletonUnit.SHOULDER_CENTER] = _bone;
						else if (_bone.name == "HEAD") 					bones[(int)AtvSkeletonUnit.HEAD] 			= _bone;
						else if (_bone.name == "SHOULDER_LEFT")			bones[(int)AtvSkeletonUnit.SHOULDER_R] 		= _bone;
						else if (_bone.name == "ELBOW_LEFT")			bones[(int)AtvSkeletonUnit.ELBOW_R] 		= _bone;
						else if (_bone.name == "WRIST_LEFT")			bones[(int)AtvSkeletonUnit.WRIST_R] 		= _bone;
						else if (_bone.name == "HAND_LEFT")				bones[(int)AtvSkeletonUnit.HAND_R] 			= _bone;
						else if (_bone.name == "SHOULDER_RIGHT")		bones[(int)AtvSkeletonUnit.SHOULDER_L] 		= _bone;
						else if (_bone.name == "ELBOW_RIGHT")			bones[(int)AtvSkeletonUnit.ELBOW_L]		 	= _bone;
						else if (_bone.name == "WRIST_RIGHT")			bones[(int)AtvSkeletonUnit.WRIST_L] 		= _bone;
						else if (_bone.name == "HAND_RIGHT")			bones[(int)AtvSkeletonUnit.HAND_L] 			= _bone;
					}
				}
			}
			
			// Replaces any earlier array, so calling Parse again rebinds to the new hierarchy.
			skeleton.bones = bones;
			
        }

        /// <summary>
        /// Finds the face parts by fixed paths under go: the expression objects sit directly under
        /// HEAD, while the eyes sit under Neutral Face.
        /// </summary>
        void ParseFace()
        {
            face.neutralFace = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Neutral Face");
            // Without a neutral face, no animator or tracking is attached and face.tracking keeps
            // its previous value.
            if (null == face.neutralFace) {
				Debug.LogError ("[" + go.name + "] Missing Neutral Face");
                return;
            }
            // An existing PoseAnimator is reused unchanged, so the pose setup below runs only when
            // the component is first added.
            var anim = face.neutralFace.gameObject.GetComponent<PoseAnimator>();
            if (null == anim)
            {
                anim = face.neutralFace.gameObject.AddComponent<PoseAnimator>();
                anim.Poses = new Mesh[9];
                var blink = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Blink");
                var eyeL = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Neutral Face/eye-left");
                var eyeR = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Neutral Face/eye-right");
                var browL = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Brow Lowerer");
                var jaw = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Jaw Lowerer");
                var lipHappy = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Lip Corner Depressor Happy");
                var lipsad = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Lip Corner Depressor Sad");
                var stretcherJoker = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Lip Stretcher Joker");
                var stretcherKiss = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Lip Stretcher Kiss");
                var browR = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Outer Brow Raiser");
                var lipRaise = go.transform.FindChild("root/HIP_CENTER/SPINE/CHEST/SHOULDER_CENTER/HEAD/Upper Lip Raiser");
                // The expression objects are hidden so only the neutral face renders, yet their
                // meshes are still read below as pose targets.
                blink.gameObject.SetActive(false);
                browL.gameObject.SetActive(false);
                jaw.gameObject.SetActive(false);
                lipHappy.gameObject.SetActive(false);
                lipsad.gameObject.SetActive(false);
                stretcherJoker.gameObject.SetActive(false);
                stretcherKiss.gameObject.SetActive(false);
                browR.gameObject.SetActive(false);
                lipRaise.gameObject.SetActive(false);
                // Aims the eyes at a point three units below the main camera's position at parse
                // time; nothing here updates it when the camera moves.
                var target = new Vector3(0f,3f,0f);
                anim.lookTarget = Camera.main.transform.position - target;
                anim.LEye = eyeL.gameObject;
                anim.REye = eyeR.gameObject;
                // Pose slots by index: 0 kiss stretcher, 1 jaw, 2 outer brow raiser, 3 joker
                // stretcher, 4 brow lowerer, 5 sad lip corner, 6 upper lip raiser, 7 happy lip
                // corner, 8 blink.
                anim.Poses[4] = GetFaceMesh(browL);
                anim.Poses[1] = GetFaceMesh(jaw);
                anim.Poses[7] = GetFaceMesh(lipHappy);
                anim.Poses[5] = GetFaceMesh(lipsad);
                anim.Poses[3] = GetFaceMesh(stretcherJoker);
                anim.Poses[2] = GetFaceMesh(browR);
                anim.Poses[6] = GetFaceMesh(lipRaise);
                anim.Poses[0] = GetFaceMesh(stretcherKiss);
                anim.Poses[8] = GetFaceMesh(blink);
            }

            // face.tracking is set only when the component is added here; an already present
            // FaceTracking is left unchanged and not stored in face.
            var tracking = face.neutralFace.gameObject.GetComponent<FaceTracking>();
            if (null == tracking)
            {
                tracking = face.neutralFace.gameObject.AddComponent<FaceTracking>();
                tracking.Model = face.neutralFace;
                tracking.ModelAnimator = anim;
                face.tracking = tracking;
            }
		}

		/// <summary>
		/// Returns the mesh of the transform's MeshFilter, or logs the avatar name and returns null
		/// when the transform is missing.
		/// </summary>
		Mesh GetFaceMesh (Transform _transform)
		{
			if (null == _transform)
            {
                Debug.LogError("[" + go.name + "] Missing Transform");
                return null;
            }
			return _transform.gameObject.GetComponent<MeshFilter>().mesh;
		}
	}
}
