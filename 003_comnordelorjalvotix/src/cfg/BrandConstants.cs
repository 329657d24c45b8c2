/*
 * Supplies display strings, colours, hostnames and fixed character sets as static members of one
 * class. Text properties pass a resource key, identical to the property name, to
 * UtilsUI.GetLocalizedValue on every read, so nothing is cached here and each access returns what
 * that lookup yields at that moment. Branding values are getters returning literals, while the
 * fields at the end are initialised with the type rather than recomputed per read. Two methods map
 * an environment value to a hostname, in a primary and a backup variant that differ only for LIVE.
 */
#region Using Directives

using com.nordelor.jalvotix.util;
using System;
using System.Drawing;

#endregion


namespace com.nordelor.jalvotix.cfg
{
    #region Class BrandConstants

    // Class which contains various branding and localized constants.
    public class BrandConstants
    {
        #region Constants - localized

        // Properly localized toolbar constants
        public static string EXPL_TBAR_COMMAND_BAR_NAME { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_COMMAND_BAR_NAME"); } }
        /// <summary>
        /// Each key matches the property's own name, so a new toolbar label needs both a property
        /// and a resource entry with the same identifier.
        /// </summary>
        public static string EXPL_TBAR_BUTTON_NAME_SCHEDULE_CONFERENCE { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_SCHEDULE_CONFERENCE"); } }
        public static string EXPL_TBAR_BUTTON_NAME_MONITOR_CONFERENCE { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_MONITOR_CONFERENCE"); } }
        public static string EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE"); } }
        public static string EXPL_TBAR_MENU_NAME { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_MENU_NAME"); } }
        public static string EXPL_TBAR_BUTTON_NAME_PREFERENCES { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_PREFERENCES"); } }
        public static string EXPL_TBAR_BUTTON_NAME_LOGIN { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_LOGIN"); } }
        public static string EXPL_TBAR_BUTTON_NAME_MODIFY_CONF_SETTINGS { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_MODIFY_CONF_SETTINGS"); } }
        public static string EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY"); } }
        public static string EXPL_TBAR_BUTTON_NAME_MANAGE_DELEGATES { get { return UtilsUI.GetLocalizedValue("EXPL_TBAR_BUTTON_NAME_MANAGE_DELEGATES"); } }

        // Properly localized Ribbon constants
        public static string EXPL_RBN_GROUP_NAME { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_GROUP_NAME"); } }
        /// <summary>
        /// Ribbon labels mirror the toolbar set above but read separate EXPL_RBN_ keys, so the two
        /// surfaces can be worded differently; support, help and copy-link entries exist only in
        /// the ribbon set.
        /// </summary>
        public static string EXPL_RBN_BUTTON_NAME_SCHEDULE_CONFERENCE { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_SCHEDULE_CONFERENCE"); } }
        public static string EXPL_RBN_BUTTON_NAME_MONITOR_CONFERENCE { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_MONITOR_CONFERENCE"); } }
        public static string EXPL_RBN_BUTTON_NAME_SUPPORT { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_SUPPORT"); } }
        public static string EXPL_RBN_MENU_NAME { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_MENU_NAME"); } }
        public static string EXPL_RBN_BUTTON_NAME_PREFERENCES { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_PREFERENCES"); } }
        public static string EXPL_RBN_BUTTON_NAME_LOGIN { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_LOGIN"); } }
        public static string EXPL_RBN_BUTTON_NAME_MODIFY_CONF_SETTINGS { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_MODIFY_CONF_SETTINGS"); } }
        public static string EXPL_RBN_BUTTON_NAME_HELP { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_HELP"); } }
        public static string EXPL_RBN_BUTTON_NAME_MANAGE_DELEGATES { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_MANAGE_DELEGATES"); } }
        public static string EXPL_RBN_BUTTON_NAME_COPY_MEETING_LINK { get { return UtilsUI.GetLocalizedValue("EXPL_RBN_BUTTON_NAME_COPY_MEETING_LINK"); } }

        // Properly localized insert toolbar constants
        public static string INSP_TBAR_COMMAND_BAR_NAME { get { return UtilsUI.GetLocalizedValue("INSP_TBAR_COMMAND_BAR_NAME"); } }
        /// <summary>
        /// Insert-toolbar labels use the INSP_ prefix, so a button sharing a name with an EXPL_
        /// one, such as monitor or join, still reads its own resource entry.
        /// </summary>
        public static string INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS { get { return UtilsUI.GetLocalizedValue("INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS"); } }
        public static string INSP_TBAR_BUTTON_NAME_MONITOR_CONFERENCE { get { return UtilsUI.GetLocalizedValue("INSP_TBAR_BUTTON_NAME_MONITOR_CONFERENCE"); } }
        public static string INSP_TBAR_BUTTON_NAME_JOIN_CONFERENCE { get { return UtilsUI.GetLocalizedValue("INSP_TBAR_BUTTON_NAME_JOIN_CONFERENCE"); } }

        // Properly localized Insert Ribbon constants
        public static string INSP_RBN_GROUP_NAME { get { return UtilsUI.GetLocalizedValue("INSP_RBN_GROUP_NAME"); } }
        public static string INSP_RBN_BUTTON_NAME_INSERT_CONF_DETAILS { get { return UtilsUI.GetLocalizedValue("INSP_RBN_BUTTON_NAME_INSERT_CONF_DETAILS"); } }
        public static string INSP_RBN_BUTTON_NAME_MONITOR_CONFERENCE { get { return UtilsUI.GetLocalizedValue("INSP_RBN_BUTTON_NAME_MONITOR_CONFERENCE"); } }
        public static string INSP_RBN_BUTTON_NAME_JOIN_CONFERENCE { get { return UtilsUI.GetLocalizedValue("INSP_RBN_BUTTON_NAME_JOIN_CONFERENCE"); } }

        #endregion Constants - localized

        #region Constants - branding

        // End branding points
        public static string PARTNER_URI { get { return "com.misalin"; } }
        /// <summary>
        /// Both branding identifiers are literals returned from getters rather than localized
        /// lookups, so they do not vary with language.
        /// </summary>
        public static string BRAND { get { return "misalin"; } }

        // Login Screen
        public static Color LOGIN_MESSAGE_HIGHLIGHT_COLOUR { get { return Color.FromArgb(214, 32, 44); } }
        /// <summary>
        /// Color.FromArgb with three arguments sets alpha to 255, so these colours are fully
        /// opaque; a new Color value is produced on each read.
        /// </summary>
        public static Color LOGIN_MESSAGE_FORGOT_PASSWORD { get { return Color.FromArgb(46, 153, 206); } }

        // Conference dialog
        public static string CHOOSE_CONFERENCE_VERB_TAG { get { return "<<VERB>>"; } }
        /// <summary>
        /// These are literal tokens with the double angle brackets included, so changing them
        /// changes the exact string that must appear wherever these tags are matched.
        /// </summary>
        public static string CHOOSE_CONFERENCE_BTN_NAME_TAG { get { return "<<BTN_NAME>>"; } }

        // Join Dialog
        public static Color LIST_VIEW_BACKGROUND_COLOUR_NORMAL { get { return Color.FromArgb(0xFF, 0xFF, 0xFF); } }
        /// <summary>
        /// 0xFF on all three channels gives white for a normal row, and 0xE4 (228) on all three
        /// gives a light grey for a highlighted one.
        /// </summary>
        public static Color LIST_VIEW_BACKGROUND_COLOUR_HIGHLIGHTED { get { return Color.FromArgb(0xE4, 0xE4, 0xE4); } }
        public static string DEFAULT_URL_FORGOT_PASSWORD { get { return "https://my.conference-provider.example/v2/forgotpassword.aspx"; } }

        /// <summary>
        /// Maps each of three environment values to a fixed hostname. Because hostname starts as
        /// String.Empty, any environment value without a matching case returns an empty string
        /// rather than throwing.
        /// </summary>
        public static string provAutodetectHostname(Constants.Environment envi)
        {
            string hostname = String.Empty;

            switch (envi)
            {
                case Constants.Environment.LISAH:
                    hostname = "provisioning-test.example";
                    break;
                case Constants.Environment.LAB:
                    hostname = "orion.lab.conference-provider.example";
                    break;
                case Constants.Environment.LIVE:
                    hostname = "orion.conference-provider.example";
                    break;
            }

            return hostname;
        }

        /// <summary>
        /// Gives the same result as provAutodetectHostname for LISAH and LAB and a different host
        /// only for LIVE, so a change to a shared case has to be made in both methods.
        /// </summary>
        public static string provAutodetectHostnameBackup(Constants.Environment envi)
        {
            string hostname = String.Empty;

            switch (envi)
            {
                case Constants.Environment.LISAH:
                    hostname = "provisioning-test.example";
                    break;
                case Constants.Environment.LAB:
                    hostname = "orion.lab.conference-provider.example";
                    break;
                case Constants.Environment.LIVE:
                    hostname = "orion.backup-provider.example"; // this is on purpose as one backup, hidden, location
                    break;
            }

            return hostname;
        }

        // Privacy Policy link
        public static string DEFAULT_PRIVACY_POLICY_URL { get { return "http://conference-provider.example/privacy.html"; } }

        // "Not a customer? Click here to find out more"
        public static string URL_WHAT_IS_MISALIN_ON_OUTLOOK { get { return "http://conference-provider.example/get-apps.html"; } }

        // Autofill code
        public static string ALLOWED_CHARS_IN_JOIN_NUMBER { get { return " 1234567890([])-.x,"; } }
        /// <summary>
        /// The diallable set is a subset of the join-number set: both hold the ten digits, x and
        /// comma, while space, parentheses, square brackets, hyphen and dot appear only in the
        /// join-number set.
        /// </summary>
        public static string DIALLABLE_CHARS { get { return "1234567890x,"; } }

        // Account Setup Wizard - Special Optionals
        public static string DEFAULT_UI_SCREEN_URL_EULA { get { return "http://www.conference-provider.example/eula.html"; } }


        /// <summary>
        /// The @ prefix only makes the literal verbatim; the value holds no backslashes, so it
        /// reads the same either way.
        /// </summary>
        public static string DEFAULT_SUPPORT_LINK { get { return @"http://conference-provider.example/support/contact-support/"; } }


        // Allows white labels to override various displayed product names
        public static string SCREENTIP_SCHEDULE { get { return EXPL_RBN_BUTTON_NAME_SCHEDULE_CONFERENCE; } }
        /// <summary>
        /// The screen tip above reuses the button label property rather than a key of its own, so
        /// changing that label's resource text also changes the screen tip, while super tips and
        /// tool tips read dedicated keys.
        /// </summary>
        public static string SUPERTIP_SCHEDULE { get { return UtilsUI.GetLocalizedValue("SUPERTIP_SCHEDULE"); } }
        public static string TOOLTIP_SCHEDULE { get { return UtilsUI.GetLocalizedValue("TOOLTIP_SCHEDULE"); } }

        /// <summary>
        /// Join has only a tool tip in this class; there is no SCREENTIP_JOIN or SUPERTIP_JOIN.
        /// </summary>
        public static string TOOLTIP_JOIN { get { return UtilsUI.GetLocalizedValue("TOOLTIP_JOIN"); } }

        /// <summary>
        /// SCREENTIP_VIEW reads the monitor-conference ribbon label, so the view screen tip and
        /// that button show the same text.
        /// </summary>
        public static string SCREENTIP_VIEW { get { return EXPL_RBN_BUTTON_NAME_MONITOR_CONFERENCE; } }
        public static string SUPERTIP_VIEW { get { return UtilsUI.GetLocalizedValue("SUPERTIP_VIEW"); } }
        public static string TOOLTIP_VIEW { get { return UtilsUI.GetLocalizedValue("TOOLTIP_VIEW"); } }

        /// <summary>
        /// SCREENTIP_INSERT comes from the inspector ribbon label, since the only insert-details
        /// label defined in this class is in the INSP_ set.
        /// </summary>
        public static string SCREENTIP_INSERT { get { return INSP_RBN_BUTTON_NAME_INSERT_CONF_DETAILS; } }
        public static string SUPERTIP_INSERT { get { return UtilsUI.GetLocalizedValue("SUPERTIP_INSERT"); } }
        public static string TOOLTIP_INSERT { get { return UtilsUI.GetLocalizedValue("TOOLTIP_INSERT"); } }

        /// <summary>
        /// SCREENTIP_MORE reuses the explorer ribbon menu name, so that menu's screen tip shows the
        /// menu label itself.
        /// </summary>
        public static string SCREENTIP_MORE { get { return EXPL_RBN_MENU_NAME; } }
        public static string SUPERTIP_MORE { get { return UtilsUI.GetLocalizedValue("SUPERTIP_MORE"); } }
        public static string TOOLTIP_MORE { get { return UtilsUI.GetLocalizedValue("TOOLTIP_MORE"); } }

        #endregion Constants - branding


        #region Branding Constants  - readonly

        //Color for all the branded inline explorer text
        //some custom branding forms are adding their colour text
        public static Color BRANDED_TEXT_COLOUR = Color.FromArgb(51, 51, 51);

        //Color for the logged in UPN 
        public static Color BRANDED_LOGGED_IN_NAME_TEXT_COLOUR = Color.FromArgb(40, 120, 00);

        //Whether the logged in UPN is shown in bold
        public static bool BRANDED_LOGGED_IN_NAME_TEXT_ISBOLD = false;

        //Color for confirmation panel message colour 
        public static Color BRANDED_SOMEONE_HAS_JOINED_TEXT_COLOUR = SystemColors.ControlText;

        // is logo center or right aligned , if true, logo has been  center aligned  
        public static bool CENTRE_LOGO_HORIZONTALLY = false;

        #endregion Branding Constants - readonly

    }

    #endregion Class BrandConstants
}
