namespace CallaVio.UniCAE.Analytics
{
    /// <summary>
    /// CAE analytics settings
    /// </summary>
    public class CAEAnalyticsSettings
    {
        /// <summary>
        /// [iOS] App key
        /// [Android] In normal, table 'app_key' must has 1 data.
        /// </summary>
        public string[] app_key;

        /// <summary>
        /// App version
        /// </summary>
        public string app_version;

        /// <summary>
        /// Channel ID
        /// </summary>
        public string channel_id;

        /// <summary>
        /// [Android] Report policy
        /// </summary>
        public int report_policy;

        /// <summary>
        /// Enable debug mode
        /// </summary>
        public bool enable_logger;

        /// <summary>
        /// [Android] Base url
        /// </summary>
        public string baseURL;

        /// <summary>
        /// CAE Settings's copy constructor
        /// </summary>
        /// <param name="_copy"></param>
        public CAEAnalyticsSettings(CAEAnalyticsSettings _copy)
        {
            // Member-wise copy; app_key is an array, so the copy and the source share the same
            // array instance.
            this.app_key = _copy.app_key;
            this.app_version = _copy.app_version;
            this.channel_id = _copy.channel_id;
            this.report_policy = _copy.report_policy;
            this.enable_logger = _copy.enable_logger;
            this.baseURL = _copy.baseURL;
        }

        /// <summary>
        /// CAE Settings's constructor
        /// </summary>
        public CAEAnalyticsSettings()
        {
            // A parameterless constructor is what JsonMapper.ToObject needs to create the object.
            ;
        }

    } // end of CAEAnalyticsSettings

} // end of CallaVio.UniCAE.Analytics
