/*
 * Holds string constants that name the storage domains for records, images and history.
 */
namespace ATVConf {
	
	/// <summary>
	/// 存储路径配置
	/// </summary>
	public static class Storage {
		public const string DomainRecord = "Record";
		public const string DomainImage = "Image";
		public const string DomainHistory = "History";
	}
}
