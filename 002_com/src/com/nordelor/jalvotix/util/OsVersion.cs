using System;

namespace com.nordelor.jalvotix.util
{
    /// <summary>
    /// Builds a short OS label such as "XPSP3x32_5.1b2600" for a recognized Windows version, or a
    /// compacted version string otherwise.
    /// </summary>
    public class OsVersion
    {
        /// <summary>
        /// Read once per process; the label cannot change while the application runs.
        /// </summary>
        private static OperatingSystem os = Environment.OSVersion;
        private static Version vs = os.Version;

        public static string GetOsLabel 
        {
            get {
                string osLabel = string.Empty;
                string versionString = os.VersionString;

                // microsoft standardized service pack format
                versionString = versionString.ToUpper().Replace(" ", string.Empty);
                versionString = versionString.Replace("SERVICEPACK", "SP");

                // clean up the way that MS names the os and os service packs
                versionString = versionString.Replace("MICROSOFT", string.Empty);
                // Runs after "MICROSOFT" is removed; it also deletes "MS" anywhere else in the
                // upper-cased string.
                versionString = versionString.Replace("MS", string.Empty);
                // Every letter is upper-cased by now, so only this replacement adds lower-case
                // letters, giving "Win".
                versionString = versionString.Replace("WINDOWS", "Win");
                versionString = versionString.Replace("SERVICEPACK", "SP");
                versionString += getBits();

                // identify os
                string identifiedOs = OsVersion.identifyOs();

                if (string.Empty == identifiedOs)
                {
                    // set to the managed-code-visible windows version
                    osLabel = versionString;
                }
                else
                {
                    // i know which windows version we're running on, give a better version string
                    osLabel = identifiedOs + getServicePack();
                    // add 32 or 64
                    osLabel += getBits();
                    // add the build num and decimal version
                    osLabel += "_" + vs.Major + "." + vs.Minor + "b" + vs.Build;
                }

                return osLabel;
            }
        }

        private static string getBits()
        {
            string processorArchitecture = "x??";
            string environmentVariable = Environment.GetEnvironmentVariable(
                "PROCESSOR_ARCHITECTURE");

            // A missing variable or any value starting with "x86" counts as 32-bit; every other
            // architecture is reported as x64.
            if (String.IsNullOrEmpty(environmentVariable) ||
                (String.Compare(environmentVariable, 0, "x86", 0, 3, true) == 0))
            {
                processorArchitecture = "x32";
            }
            else
            {
                processorArchitecture = "x64";
            }

            return processorArchitecture;
        }

        /// <summary>
        /// identify the specific version of windows the client is running on
        /// </summary>
        /// <returns>returns empty string or a specific version of windows (win95, w2k, winNT) etc.</returns>
        private static string identifyOs() {
            /*
             * Windows 95                   4.0     1     Win32Windows
             * Windows 98                   4.10    1     Win32Windows
             * Windows Millennium Edition   4.90    1     Win32Windows
             * Windows NT 3.51              3.51    2     Win32NT
             * Windows NT 4.0               4.0     2     Win32NT
             * Windows 2000                 5.0     2     Win32NT
             * Windows XP                   5.1     2     Win32NT
             * Windows Server 2003          5.2     2     Win32NT
             * Windows Vista                6.0     2     Win32NT
             * Windows Server 2008          6.0     2     Win32NT
             * Windows Server 2008 R2       6.1     2     Win32NT
             * Windows 7                    6.1     2     Win32NT
            */
            string osName = string.Empty;

            if (os.Platform == PlatformID.Win32Windows) {
                switch (vs.Minor) {
                    case 0:
                        osName = "Win95";
                        break;
                    case 10:
                        // Revision is an int, so its string form never equals "2222A" and this
                        // branch always yields "Win98".
                        if (vs.Revision.ToString() == "2222A")
                            osName = "Win98SE";
                        else
                            osName = "Win98";
                        break;
                    case 90:
                        osName = "WinMe";
                        break;
                }
            }

            if (os.Platform == PlatformID.Win32NT) {
                switch (vs.Major) {
                    case 3:
                        osName = "NT3.51";
                        break;
                    case 4:
                        osName = "NT4";
                        break;
                    case 5: 
                        if (vs.Minor == 0)
                            osName = "W2K";
                        else 
                            osName = "XP";
                        break;
                    // Every 6.x minor other than 0 is labelled Win7, so later versions reporting
                    // 6.2 or 6.3 also read as Win7.
                    case 6:
                        if (vs.Minor == 0)
                            osName = "Vista";
                        else
                            osName = "Win7";
                        break;
                }
            }

            return osName;
        }

        /// <summary>
        /// returns the os service pack in the standardized format (spaces removed, SERVICEPACK shortened to SP)
        /// </summary>
        private static string getServicePack() {
            // microsoft standardized service pack format
            string osLabel = os.ServicePack.ToUpper();
            osLabel = osLabel.Replace(" ", string.Empty);
            osLabel = osLabel.Replace("SERVICEPACK", "SP");

            return osLabel;
        }
    }
}
