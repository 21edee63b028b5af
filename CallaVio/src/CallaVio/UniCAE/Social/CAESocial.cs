namespace CallaVio.UniCAE.Social
{
    /// <summary>
    /// Static front for the sign-in SDK. Results come back as messages to the CAESocialObj object,
    /// which fills account and calls the callbacks below.
    /// </summary>
    public static class CAESocial
    {
        public delegate void OnCallBack();

        public static OnCallBack OnUserInfoRefresh;
        public static OnCallBack OnLoginSuccess;
        public static OnCallBack OnLoginFail;
        public static OnCallBack OnLogoutFinish;

        /// <summary>
        /// A field, so that CAESocialObj can assign its members.
        /// </summary>
        public static CAESocialAccount account;

        private const string receiver = "CAESocialObj";

        private static CAEISocial implement = new LocalSignIn();

        public static void OpenLoginWidget()
        {
            implement.OpenLoginWidget(receiver, "OnLoginCallBack");
        }

        public static void Logout()
        {
            implement.Logout(receiver, "OnLogoutCallBack");
        }

        public static void GetUserInfo()
        {
            implement.GetUserInfo(receiver, "OnGetUserInfo");
        }

        public static void AddShareContent(string _tag, string _content)
        {
            implement.AddShareContent(_tag, _content);
        }

        public static void OpenShareWidget()
        {
            implement.OpenShareWidget();
        }
    }
}
