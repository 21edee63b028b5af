using UnityEngine;

/// <summary>
/// Turns one face-tracking frame into pose weights on ModelAnimator and the head rotation on Model.
/// Pose indices as ATVAvatarModel fills them: 0 kiss, 1 jaw lowerer, 2 outer brow raiser, 3 joker,
/// 4 brow lowerer, 5 sad, 6 upper lip raiser, 7 happy.
/// </summary>
public class FaceTracking : MonoBehaviour
{
    public Transform Model;
    public PoseAnimator ModelAnimator;

    private Quaternion baseRotation;

    void Start()
    {
        baseRotation = Model.localRotation;
    }

    /// <summary>
    /// The six action units come in AtvFaceUnit order, from -1 to 1; a signed unit drives one pose
    /// of a pair each way (lip stretcher: joker or kiss, lip corner depressor: sad or happy). The
    /// three position values are not used; the rotation is in degrees from the rest pose.
    /// </summary>
    public void ProcessFaceTrackingData(float _lipRaiser, float _jawLower, float _lipStretcher,
        float _browLower, float _lipCornerDepressor, float _browRaiser,
        float _posX, float _posY, float _posZ, float _rotX, float _rotY, float _rotZ)
    {
        ModelAnimator.SetWeight(0, Mathf.Clamp(-_lipStretcher, 0f, 1f));
        ModelAnimator.SetWeight(1, Mathf.Clamp(_jawLower, 0f, 1f));
        ModelAnimator.SetWeight(2, Mathf.Clamp(_browRaiser, 0f, 1f));
        ModelAnimator.SetWeight(3, Mathf.Clamp(_lipStretcher, 0f, 1f));
        ModelAnimator.SetWeight(4, Mathf.Clamp(_browLower, 0f, 1f));
        ModelAnimator.SetWeight(5, Mathf.Clamp(_lipCornerDepressor, 0f, 1f));
        ModelAnimator.SetWeight(6, Mathf.Clamp(_lipRaiser, 0f, 1f));
        ModelAnimator.SetWeight(7, Mathf.Clamp(-_lipCornerDepressor, 0f, 1f));
        Model.localRotation = baseRotation * Quaternion.Euler(_rotX, _rotY, _rotZ);
    }
}
