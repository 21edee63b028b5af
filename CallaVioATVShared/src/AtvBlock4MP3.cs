/*
 * Holds the MP3 nodes, which are an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4MP3 : AtvIBlock
    {
        public AtvMP3Node[] items = new AtvMP3Node[0];
    }
}
