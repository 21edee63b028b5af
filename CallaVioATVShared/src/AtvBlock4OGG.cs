/*
 * Holds the OGG nodes, which are an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4OGG : AtvIBlock
    {
        public AtvOGGNode[] items = new AtvOGGNode[0];
    }
}
