/*
 * String keys for Congo 20 register parameters. Each key is an eight-character code made of a
 * four-character prefix and a four-digit number. Most keys use the C20A prefix, and the three DSS
 * keys use C25A.
 */
namespace com.nordelor.jalvotix.cfg
{
    /// <summary>
    /// Register verbs def according to congo 20.<br/>
    /// CongoPA prefixed for constant uniqueness in C2DM and other Free/proprietary libs.
    /// </summary>
    public static class CongoVerb
    {
        /// <summary>
        /// Like every const here, this value is inlined into callers at compile time, so
        /// renumbering an existing key requires rebuilding every dependent assembly.
        /// </summary>
        public const string C20PA_ACTION = "C20A0001";
        public const string C20PA_R2SESSION_ID = "C20A0002";
        public const string C20PA_CLIENTID = "C20A0003";
        public const string C20PA_NETSPEED = "C20A0004";
        public const string C20PA_R2CALLID = "C20A0005";
        public const string C20PA_TXID = "C20A0006";
        public const string C20PA_SEQ_ID = "C20A0007";
        public const string C20PA_DEVICE_TYPE_ID = "C20A0008";
        public const string C20PA_LEG_CALLSOURCE_TYPE_ID = "C20A0009";
        /// <summary>
        /// Numbering jumps from 0009 to 0021 here. All values stay distinct, so no two constants
        /// can be confused by string comparison.
        /// </summary>
        public const string C20PA_PARTNER_URI = "C20A0021";
        public const string C20PA_DEVICE_ID = "C20A0022";
        public const string C20PA_DEVICE_BBY_ID = "C20A0023";
        public const string C20PA_DEVICE_WINCE_ID = "C20A0024";
        public const string C20PA_DEVICE_IPHONE_ID = "C20A0025";
        public const string C20PA_DEVICE_IMEI_ID = "C20A0026";
        public const string C20PA_DEVICE_FLASH_ID = "C20A0027";
        public const string C20PA_ACTION_GUID = "C20A0028";
        public const string C20PA_R2USER_GUID = "C20A0029";
        public const string C20PA_R2CONF_GUID = "C20A0031";
        public const string C20PA_LEG_ID = "C20A0032";
        public const string C20PA_ROLE_ID = "C20A0033";
        public const string C20PA_CALLBACK_DN = "C20A0034";
        public const string C20PA_CALLBACK_CLI = "C20A0035";
        public const string C20PA_CALLBACK_DISPLAY_NAME = "C20A0036";
        public const string C20PA_DESTINATION_DN = "C20A0037";
        public const string C20PA_DESTINATION_CLI = "C20A0038";
        public const string C20PA_DESTINATION_DISPLAY_NAME = "C20A0039";
        public const string C20PA_PROJECT_CODE = "C20A0040";
        public const string C20PA_TARGET_LEG_ID = "C20A0041";
        public const string C20PA_CALLID = "C20A0042";
        public const string C20PA_DISPLAY_NAME_TYPE = "C20A0043";
        public const string C25PA_LEG_NEW_DISPLAYNAME = "C20A0058";

        /// DSS
        public const string C25PA_DSS_GUID_LEADER = "C25A0060";
        public const string C25PA_DSS_GUID_PARTICIPANT = "C25A0061";
        public const string C25PA_DSS_SESSION_ID = "C25A0062";

        /// <summary>
        /// Numbered 1001, outside the 0001 to 0062 range that every other key here uses.
        /// </summary>
        public const string C20PA_NON3G = "C20A1001";
    }
}
