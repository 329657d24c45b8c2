/*
 * Checks for, downloads and silently installs the 32-bit Office runtime that the add-in needs.
 * isInstalled reads the runtime's Version value from the registry and compares it with 10.0.30319.
 * requiredToInstall asks for setup only when that check fails on a 32-bit system. install fetches
 * the package beside the program when it is absent, runs it hidden and returns its exit code. The
 * process is kept in a field so kill can end it.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace EldeTix.Prerequisites
{
    public class VSTO_Prerequisite_X86 : Prerequisite
    {
        public const string ProductName = "Microsoft Visual Studio 2010 Tools for Office Runtime (x86)";
        public const string LogName = "VSTO_x86.txt";

        const string downloadLink = "https://go.microsoft.com/fwlink/?LinkId=158917";
        const string PackageFileName = "vstor40_x86.exe";
        const int EstimatedInstallMilliSeconds = 60000;

        const String VSTO_KEY64 = @"SOFTWARE\Wow6432Node\Microsoft\VSTO Runtime Setup\v4R";
        const String VSTO_KEY32 = @"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R";
        const String VERSION = "Version";

        /// <summary>
        /// Set by the caller; when true, requiredToInstall always answers false.
        /// </summary>
        bool is64BitOperatingSystem;
        /// <summary>
        /// Shared between install and kill; null until install starts a setup.
        /// </summary>
        System.Diagnostics.Process installationProcess;

        int versionMajor = 10;
        int versionMinor = 0;
        int versionBuild = 30319;  // see: http://go.microsoft.com/fwlink/?LinkID=198118

        public VSTO_Prerequisite_X86(bool argIs64BitOperatingSystem)
        {
            is64BitOperatingSystem = argIs64BitOperatingSystem;
        }

        public DownloadAttribute getDownloadLink()
        {
            return new DownloadAttribute { link = ProductName, fileName = PackageFileName };
        }

        public string getProductName()
        {
            return ProductName;
        }

        public bool isInstalled()
        {
            bool result = false;

            string versionString = Utils.ReadStringValueFromRegistry(VSTO_KEY32, VERSION, RegistryHive.LocalMachine);  // Read from 32-bit then 64-bit on both ;)
            // The helper returns an empty string for a missing key or value, which sends the
            // lookup on to the Wow6432Node path.
            if (String.IsNullOrEmpty(versionString))
                versionString = Utils.ReadStringValueFromRegistry(VSTO_KEY64, VERSION, RegistryHive.LocalMachine);

            // Needs exactly three parts: an empty string or a four-part value such as 10.0.30319.1
            // yields false.
            string[] versionArray = versionString.Split('.');
            if (versionArray.Length == 3)
            {
                // Compares part by part: 10.0.40820 passes on the build (40820 >= 30319), 11.0.0
                // passes on the major, and 10.0.21005 fails.
                if (    (Int32.Parse(versionArray[0]) > versionMajor) ||
                        ((Int32.Parse(versionArray[0]) == versionMajor) && (Int32.Parse(versionArray[1]) > versionMinor)) ||
                        ((Int32.Parse(versionArray[0]) == versionMajor) && (Int32.Parse(versionArray[1]) == versionMinor)  &&  (Int32.Parse(versionArray[2]) >= versionBuild))  )
                {
                    result = true;  // VSTO 10 is already installed
                }
            }

            return result;
        }

        public bool requiredToInstall()
        {
            bool result = true;
            if (isInstalled() || is64BitOperatingSystem)
            {
                result = false;
            }
            return result;
        }

        public int install()
        {
            string filePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, PackageFileName);
            string logPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, LogName);

            int exitCode = 0;

            // A package already present is reused. A failed download is only logged, so
            // Process.Start then throws and the catch turns that into -1.
            if (!System.IO.File.Exists(filePath))
            {
                MainForm.SetProgressBar("Downloading Microsoft Visual Studio 2010 Tools for Office Runtime (x86)...", 2);
                Utils.downloadFile(downloadLink, filePath);
            }

            try
            {
                MainForm.SetProgressBar("Installing Microsoft Visual Studio 2010 Tools for Office Runtime (x86)...", 4);
                installationProcess = new System.Diagnostics.Process();
                installationProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                installationProcess.StartInfo.UseShellExecute = false;
                installationProcess.StartInfo.RedirectStandardOutput = true;
                installationProcess.StartInfo.RedirectStandardError = true;
                installationProcess.StartInfo.Verb = "runas";
                installationProcess.StartInfo.FileName = filePath;
                installationProcess.StartInfo.Arguments = " /q:a /c:\"install /l\" /L*V \"" + logPath + "\" ";
                installationProcess.Start();

                // Blocks the calling thread until setup ends, so ExitCode is read only after exit.
                installationProcess.WaitForExit();

                exitCode = installationProcess.ExitCode;
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
                // -1 marks a setup that could not be started or waited on.
                exitCode = -1;
            }

            return exitCode;
        }

        public void kill()
        {
            // Does nothing before install has started a process or after that process has exited.
            if (installationProcess != null && !installationProcess.HasExited)
            {
                installationProcess.Kill();
            }
        }
    }
}
