/*
 * Holds the WAV nodes, which are an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4WAV : AtvIBlock
    {
        public AtvWAVNode[] items = new AtvWAVNode[0];
    }
}
