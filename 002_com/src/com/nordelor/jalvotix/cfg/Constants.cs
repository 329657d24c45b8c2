using System;
using System.Linq;

namespace com.nordelor.jalvotix.cfg {
    /// <summary>
    /// Shared constants for the add-in: settings and override keys, fallback timeouts,
    /// invite-template tokens and tags, registry names and file paths. Most members are const, so
    /// other assemblies that reference them get the value copied in at their own compile time;
    /// changing one here means rebuilding those callers too.
    /// </summary>
    public static class Constants {

        /// <summary>
        /// Severity levels for logging. The order matters if levels are compared numerically,
        /// because each member's value is its position in the list, starting at Debug = 0.
        /// </summary>
        public enum LogLevel { Debug, Info, Profile, Warn, Exception, Fatal }

        public enum Environment { Dev, Sflab, Prod, TestPending, LISAH = Dev, UAT = Dev, test = Dev, LAB = Sflab, LIVE = Prod }

        // the environment whose logs may hold full request URLs and payloads
        public const Environment ENV_IBM = Environment.Dev;

        /// <summary>
        /// Brand identifiers. The member names are kept exactly as they are spelled; do not rename
        /// them if their names are stored or compared as strings.
        /// </summary>
        public enum BRANDING { MisaLin, Lormevan, SYRIVO, BT_VN, BT_BRIMEBEX, BT_PARSONS, BT_BAC, Lime, DALTERO, Gallazo, Nordelor_CSP,
            ALDALIO, BRAVELOR, BRIVITIX, BRIVITIX_DE, DEFAULT, DORTAVEX, DT, DTAG, ESP, FENVOLIO, GALROTRO_NORVIVIO, GENERIC, GM, IIC, IV_OCIS, LANDEDOR, LORMETOR, NORDELOR, NO_BRAND, OBMENO, OTE, ObneNor, PBX, SAP, SK, SYRAFEN, SYSAZA, TELMERIX, TLS, UPC, WLS, WORLD_MEET, ZALRIMEX_FERRY, ZALVALIN, ZENMETRO, Zalnenex,
            MISALIN = MisaLin }

        /// <summary>
        /// Field positions within a leg record. The explicit values are indexes into that record,
        /// so they must stay contiguous from 0 to 16 and must not be reordered.
        /// </summary>
        public enum LEGFIELDS
        {
            LEG_ID = 0,
            DIRECTION_ID = 1,
            SOURCE_TYPE_ID = 2,
            DIAL_NUMBER = 3,
            STATUS_ID = 4,
            NAME = 5,
            ACCESS_CODE = 6,
            ROLE = 7,
            LEG_START_NTP = 8,
            REQ_ACTION = 9,
            PREV_LEG_ID = 10,
            UF1 = 11,
            UF2 = 12,
            UF3 = 13,
            UF4 = 14,
            UF5 = 15,
            UF6 = 16
        }

        // Current TFS "visible" version information
        public const string TFS_ITERATION_VERSION = "";

        /// <summary>
        /// Protocol identifier string that is sent to the server. Changing it changes which
        /// protocol revision the client claims to speak.
        /// </summary>
        public const string PROTOCOL_VERSION = "CONGO/2.5";

        // CAPABILITY_PUSH_CSA capability will be added in "orionclientcapabilities" HTTP header when CSA push notification is enabled
        //      The value of this HTTP header will be a string such as "PUSH_CSA"
        public const string CAPABILITY_PUSH_CSA = "PUSH_CSA";

        // HTTP headers that are only relevant for CSA push notification:
        //      All of the following HTTP headers will only be added in HTTP POST requests for CSA push notification settings,
        //      and those headers will not be added in any other HTTP messages.
        //
        //      Host application needs to echo the HTTP response back to add-in for CSA push notification,
        //      Specifically after host application receives a HTTP POST request for CSA push notification,
        //      host application need to echo back all HTTP headers related to CSA push notification in its HTTP response
        public const string HTTP_HEADER_X_NORDELOR_RUNE_ID = "X-Nordelor-RUNE_ID";
        /// <summary>
        /// This header and the two around it are sent only in POST requests for CSA push
        /// notification settings. The host has to echo all of them back in its response.
        /// </summary>
        public const string HTTP_HEADER_X_NORDELOR_ACK_TS  = "X-Nordelor-ACK_TS";
        public const string HTTP_HEADER_X_NORDELOR_PARTNER_URI = "X-Nordelor-PARTNER_URI";

        // registry (for csa or dev purposes)
        public const string CODE_NAME_PREFIX_JALVOTIX_3 = "jalvotix-3"; // "oltns-" + plugin version + "." + build version
        public const string CODE_NAME_PREFIX_JALVOTIX_4 = "jalvotix-4";
        public const string CODE_NAME_PREFIX_ALTAIR = "oltcp-1"; // plugin + alpha client + dial-out control panel

        // File path and name related
        public const string APP_DATA_APP_PATH = @"Nordelor\Conferencing Add-in for Microsoft Outlook\";
        /// <summary>
        /// Relative to the application data folder. It shares the APP_DATA_APP_PATH root and ends
        /// with a separator, so a file name can be appended directly.
        /// </summary>
        public const string LOG_FILE_PATH = @"Nordelor\Conferencing Add-in for Microsoft Outlook\logs\";
        /// <summary>
        /// A log file name is built as prefix + middle part + extension, for example "add-in-" + X
        /// + ".log". Profile logs also add "_profile" before the extension.
        /// </summary>
        public const string LOG_FILE_NAME_PREFIX = "add-in-";
        public const string LOG_FILE_NAME_EXTENSION = ".log";
        public const string PROFILE_LOG_FILE_NAME_SUFFIX = "_profile";
        public const string PROFILE_LOG_FILE_END_OF_PROFILE = "===END===================================================";
        public const string LOCAL_CACHED_IMAGES_PATH = @"Nordelor\Conferencing Add-in for Microsoft Outlook\imagecache\";
        public const string LOCAL_CACHED_SETTINGS_PATH = @"Nordelor\Conferencing Add-in for Microsoft Outlook\settings\";

        /// <summary>
        /// Not const, so it can be changed at runtime. "t" is the .NET standard short time format,
        /// which depends on the current culture.
        /// </summary>
        public static string CSA_START_TIME_TS_PATTERN = "t";

        // Registry values that needs to be in Constants class because it is referenced in
        // multiple places or it is referenced outside of Settings class
        public const string REG_KEY_PROV_AUTODETECT_HOSTNAME = "PROV_AUTODETECT_HOSTNAME";
        public const string REG_KEY_PARTNER_URI = "PARTNER_URI";

        // =========================================================
        // Miscellaneous constants
        // =========================================================

        // A default value used by both client and ccp, in case xp does not have value set for the corresponding key
        public const int DEFAULT_PROFILE_REFRESH_INTERVAL_SECONDS = 43200;

        public const int DEFAULT_CALL_START_ALERT_POLL_INTERVAL_SECONDS = 10;

        /// these default values are used as fallbacks, in the case that clientPack does not include a TIMEOUT_SECONDS value for the corrsponding operation type
        public const int DEFAULT_PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS = 100;
        public const int DEFAULT_PROV_BOOTSTRAP_REQUEST_TIMEOUT_SECONDS = 30;
        public const int DEFAULT_USER_BIND_TO_DEVICE_REQUEST_TIMEOUT_SECONDS = 100;
        public const int DEFAULT_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS = 100;
        public const int DEFAULT_CALL_START_ALERT_POLL_TIMEOUT_SECONDS = 10;
        public const int DEFAULT_INVITE_TEMPLATE_IMAGE_DOWNLOAD_TIMEOUT_SECONDS = 20;
        public const int DEFAULT_PUSH_RECEIPT_SEND_TIMEOUT_SECONDS = 5;

        /// <summary>
        /// 600 seconds is ten minutes. This is the fallback used when
        /// CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS is not supplied.
        /// </summary>
        public const int DEFAULT_CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS = 600;

        /// <summary>
        /// This is a floor for the refresh interval. The default of 43200 seconds (twelve hours) is
        /// above it, so the default is never raised by this limit.
        /// </summary>
        public const int MINIMUM_PROFILE_REFRESH_INTERVAL_SECONDS = 3600;          // one hour
        /// <summary>
        /// Floor for the profile lookup timeout. The 100-second default is above it.
        /// </summary>
        public const int MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS = 60; // one minute

        public const int UPGRADE_REMINDER_SNOOZE_TIME_DAYS = 10;

        // used to hold the default value from ./clientPack/ENV/client/common/XpClientPack.cs so it can be used outside of clientPack
        public const int DEFAULT_UI_UPDATE_TIMER_INTERVAL_MILLIS = 1000;

        /// UI_UPDATE_TIMER_INTERVAL_MILLIS is now user-settable in the range between MIN and MAX below
        public const int MIN_UI_UPDATE_TIMER_INTERVAL_MILLIS = 500;
        /// <summary>
        /// The user-settable interval is kept between 500 and 1000 ms. The default of 1000 sits at
        /// the upper bound, so raising the default means raising this maximum as well.
        /// </summary>
        public const int MAX_UI_UPDATE_TIMER_INTERVAL_MILLIS = 1000;

        /// value will be used by clientPack to populate the cached set of XpClientPacks (used in online-help, and other features that run when user is not logged in)
        public const int DEFAULT_THREAD_STOP_TIME_MILLIS = 2000;

        // Value to report when the client sends up the "client.device.device_type" in profile exchanges
        public const string DEVICE_TYPE = "outlook-plugin";

        // Value used to locate the start of the "mso" component of any Office Canonical ICON name, if found anywhere in the profile's ICON list
        public const string MSO_PREFIX = "mso";

        /// client startup requests a URL specificaclly to handle the SSO case - if CCP does not include this XP, the URL below (with trailing slash) is used as default
        public const string DEFAULT_OUTLOOK_SSO_REDIRECT_URL = "https://meet.conferencing.example/outlook-sso/";

        // =========================================================
        // The following six values are used to control behavior
        // in the nt-http-feed-server component
        // =========================================================
        public const string PROTOCOL = "https";

        // Orion may host some requests and Tioman others, so these are specified separately
        //  * apparently the last two (URI_BASE) are prepended with the link established between `clientServer.com` and ORION// and `clientServer.com` and TIOMAN// respectively
        //  * they can be overridden EXCEPT the BASE (clientServer.com) by xp
        public const string SAML2_SIGNIN_URI_BASE           = "/orion/cs_login_saml2.aspx?";
        /// <summary>
        /// Each of these is appended to a server base address and ends with "?" so query parameters
        /// can follow directly. The bind and profile lookup bases point to the same page.
        /// </summary>
        public const string PROV_AUTODETECT_URI_BASE        = "/orion/cs_autoprovisioning.aspx?";
        public const string USER_BIND_TO_DEVICE_URI_BASE    = "/orion/cs_jalvotix.aspx?";
        public const string USER_PROFILE_LOOKUP_URI_BASE    = "/orion/cs_jalvotix.aspx?";

        /// <summary>
        /// Values for the action parameter: one for monitoring a call and one for joining it.
        /// </summary>
        public const string AC_VALUE_MONITOR = "ctm";
        public const string AC_VALUE_JOIN = "ctj";

        // ***********************************
        // Constants that are used for overriding client pack variables
        // In conference cortol panel, overridden setting section,
        // variable name and value are exactly same as the value of the following constants 
        // ***********************************
        public const string XP_CLIENTPACK_KEY_DIALIN_LIST_INDENT_SPACES = "DIALIN_LIST_INDENT_SPACES";
        /// <summary>
        /// Each value here must exactly match the variable name used in the conference control
        /// panel's override section, because that name is the lookup key.
        /// </summary>
        public const string XP_CLIENTPACK_KEY_UI_SCREEN_URL_EULA = "UI_SCREEN_URL_EULA";
        public const string XP_CLIENTPACK_KEY_SUPPORT_LINK = "SUPPORT_LINK";
        public const string XP_CLIENTPACK_KEY_PRIVACY_POLICY_URL = "PRIVACY_POLICY_URL";
        public const string XP_CLIENTPACK_KEY_FORGET_PASSWORD_URL = "UI_SCREEN_URL_FORGOT_PASSWORD";
        public const string XP_CLIENTPACK_KEY_PRIVACY_POLICY_CAPTION = "PRIVACY_POLICY_CAPTION";
        public const string XP_CLIENTPACK_KEY_PRIVACY_POLICY_CLICKABLE_TEXT = "PRIVACY_POLICY_CLICKABLE_TEXT";
        public const string XP_CLIENTPACK_KEY_PROFILE_REFRESH_INTERVAL_SECONDS = "PROFILE_REFRESH_INTERVAL_SECONDS";
        public const string XP_CLIENTPACK_KEY_PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS = "PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS";
        public const string XP_CLIENTPACK_KEY_THREAD_STOP_TIME_MILLIS = "THREAD_STOP_TIME_MILLIS";
        public const string XP_CLIENTPACK_KEY_USER_BIND_TO_DEVICE_REQUEST_TIMEOUT_SECONDS = "USER_BIND_TO_DEVICE_REQUEST_TIMEOUT_SECONDS";
        public const string XP_CLIENTPACK_KEY_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS = "USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS";
        public const string XP_CLIENTPACK_KEY_UI_UPDATE_TIMER_INTERVAL_MILLIS = "UI_UPDATE_TIMER_INTERVAL_MILLIS";
        public const string XP_CLIENTPACK_KEY_TIOMAN_LOGIN_BASE_URL = "TIOMAN_LOGIN_BASE_URL";
        public const string XP_CLIENTPACK_KEY_TIOMAN_CALL_HISTORY_NP_REL_URL = "TIOMAN_CALL_HISTORY_NP_REL_URL";
        public const string XP_CLIENTPACK_KEY_TIOMAN_MODIFY_CONF_SETTINGS_NP_REL_URL = "TIOMAN_MODIFY_CONF_SETTINGS_NP_REL_URL";
        public const string XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_PROXY_BASE_URL = "TIOMAN_CALL_START_ALERT_PROXY_BASE_URL";
        public const string XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_POLL_INTERVAL_SECONDS = "TIOMAN_CALL_START_ALERT_POLL_INTERVAL_SECONDS";
        public const string XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_POLL_TIMEOUT_SECONDS = "TIOMAN_CALL_START_ALERT_POLL_TIMEOUT_SECONDS";
        public const string XP_CLIENTPACK_KEY_TIOMAN_CALL_START_ALERT_ERROR_INTERVAL_SECONDS = "TIOMAN_CALL_START_ALERT_ERROR_INTERVAL_SECONDS";
        public const string XP_CLIENTPACK_KEY_ALLOW_DNR_DROPDOWNS = "ALLOW_DNR_DROPDOWNS";
        /// <summary>
        /// These four SYRIVO keys are marked obsolete but are still defined, which keeps any
        /// existing references compiling.
        /// </summary>
        public const string XP_CLIENTPACK_KEY_BT_CALL_START_ALERT_PROXY_BASE_URL = "BT_CALL_START_ALERT_PROXY_BASE_URL"; // Obsolete - no longer used
        public const string XP_CLIENTPACK_KEY_BT_CALL_START_ALERT_POLL_INTERVAL_SECONDS = "BT_CALL_START_ALERT_POLL_INTERVAL_SECONDS"; // Obsolete - no longer used
        public const string XP_CLIENTPACK_KEY_BT_CALL_START_ALERT_POLL_TIMEOUT_SECONDS = "BT_CALL_START_ALERT_POLL_TIMEOUT_SECONDS"; // Obsolete - no longer used
        public const string XP_CLIENTPACK_KEY_BT_CALL_START_ALERT_ERROR_INTERVAL_SECONDS = "BT_CALL_START_ALERT_ERROR_INTERVAL_SECONDS"; // Obsolete - no longer used
        public const string XP_CLIENTPACK_KEY_FASTJOIN_SERVER_BASE = "FASTJOIN_SERVER_BASE";
        public const string XP_CLIENTPACK_KEY_FASTJOIN_DIRECT_JOIN_URL = "FASTJOIN_DIRECT_JOIN_URL";
        public const string XP_CLIENTPACK_KEY_FASTJOIN_SHORTCODE_PARTICIPANT_URL = "FASTJOIN_SHORTCODE_PARTICIPANT_URL";
        public const string XP_CLIENTPACK_KEY_WEBCLIENT_HOST = "WEBCLIENT_HOST";
        public const string XP_CLIENTPACK_KEY_WEBCLIENT_PATH = "WEBCLIENT_PATH";
        public const string XP_CLIENTPACK_KEY_MINIMUM_VERSION = "MINIMUM_VERSION";
        public const string XP_CLIENTPACK_KEY_CURRENT_VERSION = "CURRENT_VERSION";
        public const string XP_CLIENTPACK_KEY_UPGRADE_URL = "UPGRADE_URL";
        public const string XP_CLIENTPACK_KEY_UI_FASTJOIN_HOVER_TEXT = "UI_FASTJOIN_HOVER_TEXT";
        public const string XP_CLIENTPACK_KEY_DIALOUT_GLOBAL_DENY_REGEX = "DIALOUT_GLOBAL_DENY_REGEX";
        public const string XP_CLIENTPACK_KEY_DIALOUT_CALLBACK_DENY_REGEX = "DIALOUT_CALLBACK_DENY_REGEX";
        public const string XP_CLIENTPACK_KEY_INVITE_TEMPLATE_IMAGE_URL_ROOT = "INVITE_TEMPLATE_IMAGE_URL_ROOT";
        public const string XP_CLIENTPACK_KEY_INVITE_TEMPLATE_IMAGE_DOWNLOAD_TIMEOUT_SECONDS = "INVITE_TEMPLATE_IMAGE_DOWNLOAD_TIMEOUT_SECONDS";
        public const string XP_CLIENTPACK_KEY_ALLOW_DELEGATES = "ALLOW_DELEGATES";
        public const string XP_CLIENTPACK_KEY_TIOMAN_MANAGE_DELEGATES_NP_REL_URL = "TIOMAN_MANAGE_DELEGATES_NP_REL_URL";
        public const string XP_CLIENTPACK_KEY_UPDATE_REMINDERS_ENABLED = "UPDATE_REMINDERS_ENABLED";
        public const string XP_CLIENTPACK_KEY_CHECK_FOR_UPDATES_MENU_ITEM_ENABLED = "CHECK_FOR_UPDATES_MENU_ITEM_ENABLED";
        public const string XP_CLIENTPACK_KEY_UI_F_LOCALNAMES_TO_SERVER = "UI_F_LOCALNAMES_TO_SERVER";

        /// <summary>
        /// Interval setting for Altair, which is the "oltcp-1" code name, along with its primary
        /// and backup endpoints.
        /// </summary>
        public const string XP_CLIENTPACK_KEY_JALVOTIX_ALTAIR_INTERVAL = "JALVOTIX_ALTAIR_INTERVAL";
        public const string XP_CLIENTPACK_KEY_ALTAIR_PRIMARY = "ALTAIR_PRIMARY";
        public const string XP_CLIENTPACK_KEY_ALTAIR_BACKUP = "ALTAIR_BACKUP";

        public const string XP_CLIENTPACK_KEY_UI_FILTER_REGEX_PROJECT_CODE = "UI_FILTER_REGEX_PROJECT_CODE";
        public const string XP_CLIENTPACK_KEY_UI_FILTER_REGEX_PROJECT_CODE_NOMATCH_MSG = "UI_FILTER_REGEX_PROJECT_CODE_NOMATCH_MSG";

        public const string XP_CLIENTPACK_KEY_UI_ENABLE_EDIT_INVITE_TEMPLATE = "UI_ENABLE_EDIT_INVITE_TEMPLATE";

        public const string XP_CLIENTPACK_KEY_ALLOW_CSA_POPUP = "ALLOW_CSA_POPUP";

        public const string XP_CLIENTPACK_KEY_ALLOW_CSA_AUDIO_ALERT = "ALLOW_CSA_AUDIO_ALERT";

        public const string XP_CLIENTPACK_KEY_SEGMENT_ENABLED = "SEGMENT_ENABLED";

        public const string XP_CLIENTPACK_KEY_SEGMENT_WRITE_KEY = "SEGMENT_WRITE_KEY";

        // A config to not show main side bar's new dial-in numbers hyperlinked label to not show when
        // Corp gives all the dial-in number in the default list
        public const string XP_CLIENTPACK_KEY_HIDE_ALL_DIALIN_NUMBERS = "HIDE_ALL_DIALIN_NUMBERS";

        // External IP address provided by client.json
        public const string XP_CLIENTPACK_KEY_EXTERNAL_IP_ADDRESS = "EXTERNAL_IP_ADDRESS";

        public const string XP_CLIENTPACK_KEY_NOTIFICATION_PACK = "NOTIFICATION_PACK";

        public const string XP_CLIENTPACK_KEY_NOTIFICATION_INFO = "NOTIFICATION_INFO";

        public const string XP_CLIENTPACK_KEY_PUSH_NOTIFICATION_CLIENT_MAX_RETRY_COUNT = "PUSH_NOTIFICATION_CLIENT_MAX_RETRY_COUNT";

        public const string XP_CLIENTPACK_KEY_CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS = "CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS";

        public const string XP_CLIENTPACK_KEY_PUSH_ACK_URL = "PUSH_ACK_URL";

        public const string XP_CLIENTPACK_KEY_OUTLOOK_SSO_REDIRECT_URL = "OUTLOOK_SSO_REDIRECT_URL";

        public const string XP_CLIENTPACK_KEY_INVITE_TEMPLATE_LANGUAGE_CSV_LIST = "INVITE_TEMPLATE_LANGUAGE_CSV_LIST";

        // =========================================================
        // XP values provided by <feature xp="PROJECT_CODE">XP value</feature>
        // =========================================================
        public const string XP_USERCAP_VALUE_FEATURE_PROJECT_CODE_SKIP = "skip";
        /// <summary>
        /// Values the PROJECT_CODE feature can take. When none is given, the default is "skip", the
        /// same string as SKIP.
        /// </summary>
        public const string XP_USERCAP_VALUE_FEATURE_PROJECT_CODE_REQUIRED = "required";
        public const string XP_USERCAP_VALUE_FEATURE_PROJECT_CODE_OPTIONAL = "optional";
        public const string XP_USERCAP_VALUE_FEATURE_PROJECT_CODE_PROMPT = "prompt";
        public const string XP_USERCAP_VALUE_FEATURE_PROJECT_CODE_DEFAULT = "skip";
        // =========================================================
        // Invite Template Related Constants
        // =========================================================

        public const string INVITE_TEMPLATE_DIAL_IN_INFO = "<<DIAL_IN_INFORMATION>>";  // This is legacy deprecated value
        /// <summary>
        /// This token is treated the same as DIAL_IN_INFORMATION, so template code should handle
        /// both tokens the same way.
        /// </summary>
        public const string INVITE_TEMPLATE_ADDITIONAL_INFO = "<<ADDITIONAL_INFO>>";   // Note this is synonym for the above.

        /// @class INVITE_TEMPLATE_TOKEN_*
        /// @brief All the tokens provided by the API that can be used in invite template.
        public const string INVITE_TEMPLATE_TOKEN_SUBJECT           = "<<SUBJECT>>";
        public const string INVITE_TEMPLATE_TOKEN_DIALIN_LIST       = "<<DIALIN_LIST>>";
        public const string INVITE_TEMPLATE_TOKEN_LEADER_CODE       = "<<LEADER_CODE>>";
        public const string INVITE_TEMPLATE_TOKEN_PARTICIPANT_CODE  = "<<PARTICIPANT_CODE>>";
        public const string INVITE_TEMPLATE_TOKEN_VCF_UF1           = "<<VCF_UF1>>"; // Available / Primary Dial Number
        public const string INVITE_TEMPLATE_TOKEN_PRIMARY_DIALIN    = "<<PRIMARY_DIALIN>>"; // Primary dial-in number (only)
        public const string INVITE_TEMPLATE_TOKEN_SECONDARY_DIALIN  = "<<SECONDARY_DIALIN>>"; // Secondary dial-in number (only)
        public const string INVITE_TEMPLATE_TOKEN_FASTJOIN_LINK     = "<<FASTJOIN_LINK>>"; // URL string

        /// <summary>
        /// The lazy ".*?" matches each "&lt;&lt;...&gt;&gt;" token separately. A greedy pattern
        /// would swallow everything between the first "&lt;&lt;" and the last "&gt;&gt;" on a line.
        /// </summary>
        public const string INVITE_TEMPLATE_TOKEN_REGEX             = "<<.*?>>";

        /// <summary>
        /// A tag name can have surrounding whitespace, so callers should trim what it matches.
        /// </summary>
        public const string INVITE_TEMPLATE_TAG_NAME_REGEX = @"\s*[A-Za-z0-9_-]+\s*";
        /// <summary>
        /// A parameter name must be preceded by at least one whitespace character and followed by
        /// "=", for example " href=".
        /// </summary>
        public const string INVITE_TEMPLATE_TAG_PARAM_NAME_REGEX = @"\s[A-Za-z0-9_-]+\s*=";

        /// @class INVITE_TEMPLATE_TAG_NAME_*
        /// @brief All the tags provided by the API that can be used in invite template.
        public const string INVITE_TEMPLATE_TAG_NAME_FASTJOIN_LINK  = "FASTJOIN_LINK";
        /// <summary>
        /// Works like an HTML anchor. Its hrefType can be "fastjoin" to link to the fast-join URL.
        /// </summary>
        public const string INVITE_TEMPLATE_TAG_NAME_LINK = "LINK"; // like HTML <a> tag

        /// @class INVITE_TEMPLATE_LINK_TAG_PARAM_NAME_*
        /// @brief the parameter names used in invite template with <LINK> tag.
        public const string INVITE_TEMPLATE_LINK_TAG_PARAM_NAME_LABEL   = "label";
        public const string INVITE_TEMPLATE_LINK_TAG_PARAM_NAME_HREF    = "href";
        public const string INVITE_TEMPLATE_LINK_TAG_PARAM_NAME_HREF_TYPE = "hrefType";
        public const string INVITE_TEMPLATE_LINK_TAG_PARAM_VALUE_FASTJOIN = "fastjoin";

        /// @class INVITE_TEMPLATE_TAG_NAME_FONT
        /// @brief the font tag used in invitation template.
        public const string INVITE_TEMPLATE_TAG_NAME_FONT  = "FONT";

        /// @class INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_*
        /// @brief the parameters used with the font tag.
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_NAME  = "name";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_SIZE  = "size";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_COLOR = "color";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_B     = "b";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_I     = "i";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_NAME_U     = "u";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_VALUE_DEFAULT = "default";
        /// <summary>
        /// Values for the b, i and u font flags: "1" turns a style on and "0" turns it off.
        /// </summary>
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_VALUE_ON      = "1";
        public const string INVITE_TEMPLATE_FONT_TAG_PARAM_VALUE_OFF     = "0";

        /// @class INVITE_TEMPLATE_TAG_NAME_*
        /// @brief All the tags provided by the API that can be used in invite template.
        public const string INVITE_TEMPLATE_TAG_NAME_DNR_TABLE  = "DNR_TABLE";

        /// @class INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_*
        /// @brief the parameter names used in invite template with <DNR_TABLE> tag.
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_DATA     = "data";
        /// <summary>
        /// Choices for the DNR_TABLE "data" parameter: "primary" or "available".
        /// </summary>
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_VALUE_PRIMARY = "primary";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_VALUE_AVAILABLE = "available";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_STYLE    = "style";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_H1       = "h1";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_H2       = "h2";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_H3       = "h3";
        /// <summary>
        /// Column headings used when h1, h2 and h3 are not given.
        /// </summary>
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_H1_DEFAULT    = "Location";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_H2_DEFAULT    = "Number";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_H3_DEFAULT    = "Notes";
        public const string INVITE_TEMPLATE_DNR_TABLE_TAG_PARAM_NAME_HEADINGS = "headings";

        /// @class INVITE_TEMPLATE_TAG_NAME_*
        /// @brief All the tags provided by the API that can be used in invite template.
        public const string INVITE_TEMPLATE_TAG_NAME_IMAGE  = "IMAGE";

        /// @class INVITE_TEMPLATE_IMAGE_TAG_PARAM_NAME_*
        /// @brief the parameter names used in invite template with <IMAGE> tag.
        public const string INVITE_TEMPLATE_IMAGE_TAG_PARAM_NAME_SRC      = "src";
        public const string INVITE_TEMPLATE_IMAGE_TAG_PARAM_NAME_HREF     = "href";
        public const string INVITE_TEMPLATE_IMAGE_TAG_PARAM_NAME_HREF_TYPE = "hrefType";
        public const string INVITE_TEMPLATE_IMAGE_TAG_PARAM_VALUE_FASTJOIN = "fastjoin";

        /// @class INVITE_TEMPLATE_TAG_NAME_STYLE
        /// @brief the style tag used in invitation template.
        public const string INVITE_TEMPLATE_TAG_NAME_STYLE  = "STYLE";

        /// @class INVITE_TEMPLATE_STYLE_TAG_PARAM_NAME_*
        /// @brief the parameters used with the style tag.
        public const string INVITE_TEMPLATE_STYLE_TAG_PARAM_NAME_NAME  = "name";

        public const string INVITE_TEMPLATE_TAG_NAME_BT_WEBJOIN_LINK = "BT_WEBJOIN_LINK";
        public const string INVITE_TEMPLATE_BT_WEBJOIN_LINK_TAG_PARAM_NAME_TEXT_BEFORE = "textBefore";
        public const string INVITE_TEMPLATE_BT_WEBJOIN_LINK_TAG_PARAM_NAME_TEXT_AFTER = "textAfter";
        public const string INVITE_TEMPLATE_BT_WEBJOIN_LINK_TAG_PARAM_NAME_BASE_URL = "baseUrl";

        public const string INVITE_TEMPLATE_TAG_NAME_DELEGATED_LEADER_CODE = "DELEGATED_LEADER_CODE";
        public const string INVITE_TEMPLATE_TAG_NAME_URL = "URL";

        /// <summary>
        /// These two markers enclose a section of the template. Both must appear, with START before
        /// STOP.
        /// </summary>
        public const string INVITE_TEMPLATE_TAG_SNIP_START = "<<SNIP_START>>";
        public const string INVITE_TEMPLATE_TAG_SNIP_STOP = "<<SNIP_STOP>>";
    

        /// <summary>
        /// The path is relative to HKEY_CURRENT_USER. The short subkey names that follow are stored
        /// under it, and renaming one makes the data already saved under the old name unreachable.
        /// </summary>
        public const string REG_KEY_ROOT = @"Software\Nordelor\ConferencingAddInOutlook"; // HKEY_CURRENT_USER is implied as the root key
        public const string REG_KEY_PROFILE = "p";
        public const string REG_KEY_APP_SETTINGS = "a";
        public const string REG_KEY_DIAL_IN_SELECTIONS = "s";
        public const string REG_KEY_PERSONAL_JOIN_NUMBERS = "j";
        public const string REG_KEY_BILLING_CODES = "b";
        public const string REG_KEY_LOGGING = "l";
        /// <summary>
        /// Subkey used for key seed material.
        /// </summary>
        public const string REG_KEY_KEY_SEED = "k";
        public const string REG_KEY_DELEGATES = "d";
        public const string REG_KEY_LOCALIZATION = "local";

        public const string PROFILE_LOG_TOKEN = "<PROFILE_LOG>";

        public const string SETTINGS_FILE_USE_FIRST_CONF = "USE_FIRST_CONF";

        public const string JOIN_NUMBER_XML_ELEMENT_PERSONAL_NUMBERS = "PersonalNumbers";
        public const string JOIN_NUMBER_XML_ELEMENT_JOIN_NUMBER = "JoinNumber";
        public const string JOIN_NUMBER_XML_ATTR_DISPLAY_NAME = "DisplayName";
        public const string JOIN_NUMBER_XML_ATTR_E164 = "E164";
        public const string JOIN_NUMBER_XML_ATTR_COUNTRY_CODE = "CountryCode";
        public const string JOIN_NUMBER_XML_ATTR_AREA_CODE_AND_NUMBER = "AreaCodeAndNumber";

        public const string BILLING_CODE_XML_ELEMENT_BILLING_CODES = "BillingCodes";
        public const string BILLING_CODE_XML_ELEMENT_BILLING_CODE = "BillingCode";

        /// If this password is already defined in some existing data, the decryption will have to support passwords longer than
        /// what we support today. (As of August 2012, we show 48, but accept up to 128.)
        public const int MAX_EMAIL_PW_LENGTH_CHARS = 48;
        public const int MAX_ACCESS_CODE_LENGTH_CHARS = 12;

        // THREAD NAMES
        public const string ORION_THREAD_NAME = "Orion";
        public const string CSA_SERVER_THREAD_NAME = "CsaServer";
        public const string LOGGER_THREAD_NAME = "Logger";

        public const string PUSH_RECEIPT_THREAD_NAME = "PushReceipt";
        public const string GET_LOGIN_METHOD_THREAD_NAME = "GetLoginMethod";

        public const string SALT1 = "<SALT1_PLACEHOLDER>";
        public const string SALT2 = "<SALT2_PLACEHOLDER>";
        public const string RLS_TOKEN = "hello-token";

        /// <summary>
        /// These are static and not const, so they can be changed at runtime. This indent value is
        /// used only when the override key gives no value.
        /// </summary>
        public static int DEFAULT_DIALIN_LIST_INDENT_SPACES = 0;             /// a default setting for the amount of indent to apply when generating invites with dialin lists (if xp does not specify)
        /// <summary>
        /// Stays at 16 even when the icon resources are larger for HiDPI displays. The toolbar
        /// layout depends on this logical width.
        /// </summary>
        public static int MAIN_TOOLBAR_ICON_WIDTH = 16;                    /// the width of 16x16 pixel icon images used in toolbar buttons - this needs to persist when icons are upsized for HiDPI displays (126x126 resource image in some cases)
    }
}
