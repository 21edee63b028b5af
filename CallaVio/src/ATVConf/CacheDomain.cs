/*
 * Holds string constants that name the cache domains for shows, web images and history.
 */
namespace ATVConf {
	
	/// <summary>
	/// 缓存域名配置表
	/// </summary>
	public static class CacheDomain {
		public const string Show = "show";
		public const string WebImage = "webimage";
		public const string History = "history";
	}
}
