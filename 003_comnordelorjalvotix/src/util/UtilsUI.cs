/*
 * Looks up strings and bitmaps in the assembly's resources, logging any failure instead of
 * throwing it. Strings use the culture from Utils.GetCurrentCultureInfo.
 */
using com.nordelor.jalvotix.Properties;
using com.nordelor.jalvotix.util;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Web;
namespace com.nordelor.jalvotix.util
{
    public static class UtilsUI
    {
        /// <summary>
        /// Returns the text Value for a particular key from the user selected culture info
        /// </summary>
        /// <param name="key">the resource ket</param>
        internal static string GetLocalizedValue(string key)
        {
            CultureInfo cultureInfo = Utils.GetCurrentCultureInfo();
            string localizedValue = string.Empty;
	    
	    try
	    {
            localizedValue = Resources.ResourceManager
				.GetString(key, cultureInfo);
            // Turns stored backslash-n pairs into real line breaks, so "One\\nTwo" becomes two
            // lines. A missing key makes GetString return null, the Replace throws and is logged,
            // and null is returned.
            localizedValue = localizedValue.Replace("\\n", "\n");
	    }
 	    catch (Exception ex)
	    {
		    Logger.LogException("Found error on getting the localized value for key : " + key, ex);
	    }

            return localizedValue;
        }
        public static Bitmap GetImageFromResources(string key)
        {
            Bitmap image = null;
            try
            {
                // A missing key gives null with no exception. A resource that is not a Bitmap
                // fails the cast, is logged, and also gives null.
                image = (Bitmap)Resources.ResourceManager.GetObject(key);
            }
            catch (Exception ex)
            {
                Logger.LogException("Found error on getting the image for key : " + key, ex);
            }

            return image;
        }
    }
}
