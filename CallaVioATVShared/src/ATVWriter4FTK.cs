/*
 * Write for FTK blocks returns without writing anything to the path.
 */
namespace CallaVio.ATV.Shared
{
	public class AtvWriter4FTK : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{

		}
	}
}
