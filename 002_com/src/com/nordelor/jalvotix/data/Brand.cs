using com.nordelor.jalvotix.cfg;

namespace com.nordelor.jalvotix.data {
    /// <summary>
    /// The brand and build settings the adaptors read. The add-in's start fills one from its
    /// BrandConstants and hands it to each adaptor's Init. The environment is the build's own: a
    /// debug build is Dev, any other build is Prod.
    /// </summary>
    public class Brand {
#if DEBUG
        public Constants.Environment Environment { get; set; } = Constants.Environment.Dev;
#else
        public Constants.Environment Environment { get; set; } = Constants.Environment.Prod;
#endif
        public Constants.BRANDING Name { get; set; } = Constants.BRANDING.MISALIN;

        public string BUILD_NUMBER { get; set; } = "4.0.0.1";
        public string BUILD_NUMBER_UI { get; set; } = "4.0.0.1";

        public string PartnerUri { get; set; } = string.Empty;
        public string BrandClientId { get; set; } = string.Empty;
        public string ProvAutoDetectPrimary { get; set; } = string.Empty;
        public string ProvAutoDetectBackup { get; set; } = string.Empty;
        public string RlsServer { get; set; } = string.Empty;

        /// <summary>
        /// When set, call-start polls send each conference as an encrypted credential token
        /// rather than its R2ConfGuid.
        /// </summary>
        public bool EnableEncryptToken { get; set; } = false;

        // client-pack keys for the call-start alert poll
        public string PollIntervalKey { get; set; } = Constants.XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_POLL_INTERVAL_SECONDS;
        public string BaseUrlKey { get; set; } = Constants.XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_PROXY_BASE_URL;
        public string TimeoutKey { get; set; } = Constants.XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_POLL_TIMEOUT_SECONDS;
        public string ErrorIntervalKey { get; set; } = Constants.XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_ERROR_INTERVAL_SECONDS;

        public bool SupportLocalization { get; set; } = true;
        public string[] LanguagesSupported { get; set; } = new string[] { "en" };

        /// <summary>
        /// 3 gives the "jalvotix-3" code name in the client id, anything else "jalvotix-4".
        /// </summary>
        public int JalvotixPrefix { get; set; } = 4;

        public bool UseMisalinLogin { get; set; } = true;
        public bool EnableModifyConferenceSettings { get; set; } = true;
        public bool EnableViewCallHistory { get; set; } = true;
    }
}
