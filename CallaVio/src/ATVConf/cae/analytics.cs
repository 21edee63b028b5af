/*
 * Holds the name of the analytics launch event as a constant.
 */
namespace ATVConf.cae {
	public static class analytics {
		public const string launch = "launch";
	}
}
