/*
 * String constants that name Congo 20 protocol tokens. They cover server, credential, access code,
 * session and conference keys, plus several keys whose values begin with underscores.
 */
namespace com.nordelor.jalvotix.cfg
{
    /// <summary>
    /// Congo 20 protocol is based on tokens
    /// </summary>
    public static class Congo2Token
    {
        /// <summary>
        /// Because these are const, each value is copied into calling assemblies at compile time,
        /// so changing one means rebuilding every assembly that uses it.
        /// </summary>
        public const string C20F_CC_SERVER_PRIMARY = "CC_SERVER_PRIMARY";
        public const string C20F_CC_SERVER_BACKUP = "CC_SERVER_BACKUP";
        public const string C20F_CC_USERNAME = "CC_USERNAME";
        public const string C20F_CC_PASSWORD = "CC_PASSWORD";
        public const string C20F_EV_SERVER = "EV_SERVER";
        public const string C20F_EV_USERNAME = "EV_USERNAME";
        public const string C20F_EV_PASSWORD = "EV_PASSWORD";
        public const string C20F_ACCESSCODE_LEADER = "ACCESSCODE_LEADER";
        public const string C20F_ACCESSCODE_PARTICIPANT = "ACCESSCODE_PARTICIPANT";
        public const string C20F_SESSION_VOLATILE_TOKEN = "SESSION_VOLATILE_TOKEN";
        public const string C20F_UFK_CONFERENCE = "UFK_CONFERENCE";
        public const string C20F_R2CONF_GUID = "R2CONF_GUID";
        public const string C20F_ERROR = "ERROR";
        /// <summary>
        /// Callers see the string value, not the constant name, so these underscore-prefixed values
        /// must be matched character for character.
        /// </summary>
        public const string C20F_TS = "____TS";
        public const string C20F_UID = "_UID";
        public const string C20F_HTTP_URI = "__HTTP_URI";
        public const string C20F_HTTP_CONNECTION = "__HTTP_Connection";
        public const string C20F_HTTP_SESSID = "__SESSID";
        public const string C20F_CONFPROPS = "_CP";
        public const string C20F_EDIAL_CALLID = "_EC";
    }
}
