/*
 * Abstract base for readers that build one block from several file paths.
 */
namespace CallaVio.ATV.Shared
{
    public abstract class AtvAbstractReader
    {
        public abstract AtvIBlock Read(string[] _filepath);
    }
}
