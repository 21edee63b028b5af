/*
 * Holds a single string constant that names the show cache model.
 */
namespace ATVConf {
	public static class Model {
		public const string ShowCache = "show_cache";
	}
}
