/*
 * Defines a cue node with an index, start and end times and text, and a block holding cues.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvSRTNode
    {
        public int index;
        public float start;
        public float end;
        public string content;
    }

    public class AtvBlock4SRT : AtvIBlock
    {
        public AtvSRTNode[] items = new AtvSRTNode[0];
    }
}
