/*
 * Holds SKLFrameData frames, which are an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4SKL : AtvIBlock
    {
        public SKLFrameData[] Frames = new SKLFrameData[0];
    }
}
