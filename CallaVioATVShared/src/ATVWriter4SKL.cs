/*
 * Write for SKL blocks returns without writing anything to the path.
 */
namespace CallaVio.ATV.Shared
{
	public class AtvWriter4SKL : AtvAbstractWriter
	{
		public override void Write ( AtvIBlock _block, string _path )
		{

		}
	}
}
