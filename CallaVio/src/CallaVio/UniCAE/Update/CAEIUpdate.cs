/*
 * Declares automatic and forced update entry points, neither of which takes parameters.
 */
namespace CallaVio.UniCAE.Update {
	public interface CAEIUpdate {
		void AutoUpdate();
		void ForceUpdate();
	}
}
