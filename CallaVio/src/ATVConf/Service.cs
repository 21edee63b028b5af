/*
 * Holds service endpoint names as string constants: one full update address, plus relative names
 * that are mostly server script file names.
 */
namespace ATVConf {
	public static class Service {
        /// <summary>
        /// Unlike every other constant here, this one is a complete address with a scheme and a
        /// host.
        /// </summary>
        public const string Update = "http://update.example/funjam";
        public const string Ads = "ads";
		
		public const string List = "list";
		
		public const string ListRecommend = "RecommendListReqProcessor.php";
		public const string ListShow = "ProcessAppShowListReq.php";
		public const string ListNew = "NewShowListReqProcessor.php";
		public const string ListHot = "HotShowListReqProcessor.php";
		
		public const string ShowComment = "CommentProcess.php";
		public const string ShowComments = "ShowCommentReqProcessor.php";
		/// <summary>
		/// Like ShowDetail, this is a path-style key, not a script file name.
		/// </summary>
		public const string ShowForward = "show/forward";
		public const string ShowLike = "LikeReqProcessor.php";
		public const string ShowDetail = "show/detail";
		
		public const string Category = "CategoryReqProcessor.php";
		
		public const string FrontAds = "AdsFrontPicReqProcessor.php";
		public const string NativeAds = "AdsPostNativeReqProcess.php";
		
		public const string Promotion = "ProcessRecommendAfterPlay.php";
	}
}
