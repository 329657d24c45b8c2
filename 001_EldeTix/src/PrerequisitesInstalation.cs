/*
 * Coordinates the prerequisite checks and installs. The constructor builds a fixed list in the
 * order .NET 4.5, VSTO x86, VSTO x64. checkRequiredPrerequisites must run next, because it creates
 * the lists that install and kill read. install asks the user to confirm once, then installs the
 * required items in list order and stops at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EldeTix.Properties;

namespace EldeTix
{
    public class PrerequisitesInstalation
    {
        bool is64BitOperatingSystem;
        private List<Prerequisites.Prerequisite> Prerequisites;
        private List<Prerequisites.Prerequisite> RequiredPrerequisites;
        private List<string> RequiredProductList;
        public MainForm splashForm;

        public PrerequisitesInstalation(bool argIs64BitOperatingSystem)
        {
            is64BitOperatingSystem = argIs64BitOperatingSystem;
            init();
        }

        private void init()
        {
            Prerequisites = new List<Prerequisites.Prerequisite>();

            Prerequisites.Prerequisite prerequisite = new Prerequisites.NET_4_5(is64BitOperatingSystem);
            Prerequisites.Add(prerequisite);
            prerequisite = new Prerequisites.VSTO_Prerequisite_X86(is64BitOperatingSystem);
            Prerequisites.Add(prerequisite);
            prerequisite = new Prerequisites.VSTO_Prerequisite_X64(is64BitOperatingSystem);
            Prerequisites.Add(prerequisite);
        }

        /// <summary>
        /// Rebuilds both lists from scratch on each call, so a repeat call reflects fresh
        /// requiredToInstall answers rather than appending duplicates.
        /// </summary>
        public void checkRequiredPrerequisites()
        {
            RequiredProductList = new List<string>();
            RequiredPrerequisites = new List<Prerequisites.Prerequisite>();
            foreach (Prerequisites.Prerequisite prerequisite in Prerequisites)
            {
                if (prerequisite.requiredToInstall())
                {
                    RequiredProductList.Add(prerequisite.getProductName());
                    RequiredPrerequisites.Add(prerequisite);
                }
            }
        }

        public bool install()
        {
            bool result = true;

            // With nothing required, no dialog appears and true is returned, so the caller can go
            // on.
            if (RequiredProductList.Count > 0)
            {
                MainForm.SetProgressBar(strings.labelStatusPrerequisitesConfirmationDialog, 10);

                var confirmationDialog = new CustomDialog();
                confirmationDialog.setPrerequisitesList(RequiredProductList);
                confirmationDialog.WindowState = FormWindowState.Minimized;
                confirmationDialog.WindowState = FormWindowState.Normal;
                MainForm.toggleTopMost(false);
                confirmationDialog.ShowDialog();
                // A declined dialog leaves result false, and nothing is installed.
                result = confirmationDialog.getResult();

                if (result)  // User chose install
                {
                    MainForm.SetProgressBar(strings.labelStatusPreparingPrerequisitesInstall, 10);

                    int prerequisiteResult;
                    foreach (Prerequisites.Prerequisite prerequisite in RequiredPrerequisites)
                    {
                        prerequisiteResult = prerequisite.install();
                        // Example: if .NET returns 3010 and the next item returns 1603, the loop
                        // stops there with false and the later items are not attempted.
                        if (prerequisiteResult != 0 && prerequisiteResult != 3010) // 3010: success, restart required
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        public void kill()
        {
            try
            {
                // If checkRequiredPrerequisites was never called, this list is null; the resulting
                // exception, like one thrown by any kill, is logged and stops the remaining kills.
                foreach (Prerequisites.Prerequisite prerequisite in RequiredPrerequisites)
                {
                    prerequisite.kill();
                }
            }
            catch (Exception ex)
            {
                Logging.log(ex.Message);
            }
        }
    }
}
