/*
 * Holds the JPG nodes, which are an empty array until set.
 */
namespace CallaVio.ATV.Shared
{
    public class AtvBlock4JPG : AtvIBlock
    {
        public AtvJPGNode[] items = new AtvJPGNode[0];
    }
}
