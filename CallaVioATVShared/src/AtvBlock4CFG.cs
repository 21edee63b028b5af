/*
 * Holds scene and presenter IDs, a duration, and image and camera track nodes, both empty by
 * default.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4CFG : AtvIBlock
    {
        public int SceneID;
        public int PresenterID;
        public float Duration;

        public AtvImageTrackNode[] Items = new AtvImageTrackNode[0];
        public AtvCameraTrackNode[] Cameras = new AtvCameraTrackNode[0];
    }
}
