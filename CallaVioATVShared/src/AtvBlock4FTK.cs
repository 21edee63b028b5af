/*
 * Holds the FTK frame sequence, which is an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4FTK : AtvIBlock
    {
        public FTKFrameData[] Frames = new FTKFrameData[0];
    }
}
