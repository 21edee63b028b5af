namespace CallaVio.ATV.Shared
{
    /// <summary>
    /// Marks the blocks of a product; the readers, writers, coders, the builder and the splitter
    /// take it as their generic constraint.
    /// </summary>
    public interface AtvIBlock
    {
    }
}
