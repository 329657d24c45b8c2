using System;
using System.Net;
using Microsoft.Win32;

namespace EldeTix
{
    public static class Utils
    {
        /// <summary>
        ///  Downloads url to path. A failure is logged; the caller then finds no file to run.
        /// </summary>
        public static void downloadFile(string url, string path)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
            }
        }

        /// <summary>
        ///  Reads a value of subKey under hive as a string; empty when the key or the value is missing.
        /// </summary>
        public static string ReadStringValueFromRegistry(string subKey, string valueName, RegistryHive hive)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                using (RegistryKey key = baseKey.OpenSubKey(subKey))
                {
                    object value = key?.GetValue(valueName);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
            }
            return String.Empty;
        }
    }
}
