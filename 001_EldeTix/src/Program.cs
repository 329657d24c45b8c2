/*
 * Runs the installer as a sequence of steps on the main thread. Each step is shown by MainForm and
 * followed by a wait on MainForm.waitHandle before its outcome is read. A declined licence or a
 * refusal to close Outlook ends the program early. After the prerequisites, the 32-bit add-in
 * package is always run through msiexec and the 64-bit one only on a 64-bit system. Both exit
 * codes feed the result form.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using EldeTix.Properties;

namespace EldeTix
{
    static class Program
    {
        // The add-in's installer packages lie beside this program.
        public static readonly string PackageFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        public const string Package32FileName = "AddIn_x86.msi";
        public const string Package64FileName = "AddIn_x64.msi";
        public const string MsiexecArguments = "/qn /norestart";

        /// <summary>
        ///  Drives the wizard from this thread while MainForm runs on its own: licence, Outlook check,
        ///  prerequisites, the add-in's packages through msiexec, then the result.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Logging.init();

            // The form's thread takes the culture through ShowSplashScreen; Properties.strings is
            // also read on this thread by PrerequisitesInstalation.
            CultureInfo cultureInfo = CultureInfo.InstalledUICulture;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            MainForm.ShowSplashScreen(cultureInfo);
            MainForm.waitHandle.WaitOne();

            MainForm.ShowLicenseForm();
            MainForm.waitHandle.WaitOne();
            if (!MainForm.isLicenseAccepted)
            {
                MainForm.CloseForm();
                return;
            }

            // Checks again after each prompt, so the user is asked until Outlook is no longer
            // running or they decline.
            while (CheckRunningProcess.IsApplicationRunning("OUTLOOK"))
            {
                MainForm.ShowCheckOutlookBeforeInstallationForm();
                MainForm.waitHandle.WaitOne();
                if (!MainForm.ResultCheckOutlookBeforeInstallation)
                {
                    MainForm.CloseForm();
                    return;
                }
            }
            MainForm.ShowMainForm();

            bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
            MainForm.prereqs = new PrerequisitesInstalation(is64BitOperatingSystem);
            MainForm.prereqs.checkRequiredPrerequisites();
            // A prerequisite failure shows a failed result with both codes at 0 and no messages,
            // and skips the add-in packages.
            if (!MainForm.prereqs.install())
            {
                MainForm.ShowResultForm(false, 0, 0, "", "");
                return;
            }

            MainForm.HideWindowButton();
            MainForm.installer = new Installer();

            MainForm.SetProgressBar("Installing the add-in (32-bit)...", 50);
            int statusCode32 = MainForm.installer.Run(Path.Combine(PackageFolder, Package32FileName), MsiexecArguments);
            // Stays 0 on a 32-bit system, so the 64-bit run that never happened cannot count as a
            // failure.
            int statusCode64 = 0;
            if (is64BitOperatingSystem)
            {
                MainForm.SetProgressBar("Installing the add-in (64-bit)...", 75);
                statusCode64 = MainForm.installer.Run(Path.Combine(PackageFolder, Package64FileName), MsiexecArguments);
            }

            // Success needs both codes at 0; with 0 and 5 the result is a failure whose only
            // message is on the 64-bit side.
            MainForm.ShowResultForm(statusCode32 == 0 && statusCode64 == 0, statusCode32, statusCode64,
                statusCode32 != 0 ? strings.genericErrorMessage : "", statusCode64 != 0 ? strings.genericErrorMessage : "");
        }
    }
}
