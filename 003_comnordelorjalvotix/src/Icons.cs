/*
 * Loads ten images from resources into one shared ImageList, keyed by the name constants, and
 * hands them to Office command bar buttons as COM pictures. The static constructor fills the list
 * once, before any member is first used. SetButtonImage and SetButtonMask then look up a key
 * through getIcon, which converts the stored Image with ConvertImage.Convert. A missing key or a
 * failed conversion yields null, and the setters then leave the button as it was.
 */
#region Using Directives

using com.nordelor.jalvotix.util;
using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace com.nordelor.jalvotix
{
    #region Class Icons

    // Class which allows icons to be used across the application
    public class Icons
    {
        #region Constants - icon names

        // Store the icon names in a single place so they are consistent
        public const string EXPLORER_TOOLBAR_ICON = "EXPLORER_TOOLBAR_ICON";
        public const string SCHEDULE_ICON = "SCHEDULE_ICON";
        public const string INSERT_DETAILS_ICON = "INSERT_DETAILS_ICON";
        public const string MONITOR_ICON = "MONITOR_ICON";
        public const string JOIN_ICON = "JOIN_ICON";

        /// <summary>
        /// Each mask key pairs with the icon key of the same stem, and every key string equals its
        /// constant's name, so a caller setting both Picture and Mask passes, for example,
        /// SCHEDULE_ICON and then SCHEDULE_ICON_MASK.
        /// </summary>
        public const string EXPLORER_TOOLBAR_ICON_MASK = "EXPLORER_TOOLBAR_ICON_MASK";
        public const string SCHEDULE_ICON_MASK = "SCHEDULE_ICON_MASK";
        public const string INSERT_DETAILS_ICON_MASK = "INSERT_DETAILS_ICON_MASK";
        public const string MONITOR_ICON_MASK = "MONITOR_ICON_MASK";
        public const string JOIN_ICON_MASK = "JOIN_ICON_MASK";

        #endregion Constants - icon names


        #region ImageList

        // ImageList containing all the actual icons, which are loaded from resources
        protected static ImageList iconList = new ImageList();

        #endregion ImageList


        #region Constructors

        static Icons()
        {
            // If any resource load or Add throws here, the type fails to initialise and every
            // later use of Icons throws TypeInitializationException, so these calls must succeed
            // for any icon to be set.
            iconList.Images.Add(EXPLORER_TOOLBAR_ICON, UtilsUI.GetImageFromResources("nordelor_conf"));
            iconList.Images.Add(SCHEDULE_ICON, UtilsUI.GetImageFromResources("schedule_conf"));
            iconList.Images.Add(INSERT_DETAILS_ICON, UtilsUI.GetImageFromResources("insert_conf_details"));
            iconList.Images.Add(MONITOR_ICON, UtilsUI.GetImageFromResources("monitor_conf"));
            iconList.Images.Add(JOIN_ICON, UtilsUI.GetImageFromResources("join_conf"));

            iconList.Images.Add(EXPLORER_TOOLBAR_ICON_MASK, UtilsUI.GetImageFromResources("nordelor_conf_mask"));
            iconList.Images.Add(SCHEDULE_ICON_MASK, UtilsUI.GetImageFromResources("schedule_conf_mask"));
            iconList.Images.Add(INSERT_DETAILS_ICON_MASK, UtilsUI.GetImageFromResources("insert_conf_details_mask"));
            iconList.Images.Add(MONITOR_ICON_MASK, UtilsUI.GetImageFromResources("monitor_conf_mask"));
            iconList.Images.Add(JOIN_ICON_MASK, UtilsUI.GetImageFromResources("join_conf_mask"));
        }

        #endregion Constructors


        #region Methods - getIcon

        private static stdole.IPictureDisp getIcon(string key)
        {
            stdole.IPictureDisp result = null;
            try
            {
                // The ImageList indexer by key returns null for an unknown key, so a mistyped name
                // gives a null result without reaching the catch block.
                Image img = iconList.Images[key];
                if (img != null)
                {
                    result = ConvertImage.Convert(img);
                }
            }
            catch (Exception e)
            {
                // Any exception from lookup or conversion is logged and swallowed, leaving result
                // null, so callers only ever see null and never the exception.
                Logger.LogException(e);
            }

            return result;
        }

        #endregion Methods - getIcon


        #region Methods - inline - protected

        // Set an image for a button
        public static void SetButtonImage(Microsoft.Office.Core.CommandBarButton button, string key)
        {
            stdole.IPictureDisp img = getIcon(key);
            if (img != null)
            {
                button.Picture = img;
            }
        }

        // Set a transparency mask for a button
        public static void SetButtonMask(Microsoft.Office.Core.CommandBarButton button, string key)
        {
            stdole.IPictureDisp img = getIcon(key);
            if (img != null)
            {
                button.Mask = img;
            }
        }

        #endregion Methods - inline - protected
    }

    #endregion Class Icons
}
