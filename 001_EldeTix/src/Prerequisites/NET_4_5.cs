/*
 * Detects and installs the .NET Framework 4.5 prerequisite. isInstalled reads the framework's
 * Release value from the local machine registry, and requiredToInstall is its inverse. install
 * downloads the setup program into the application folder when it is not already there, then runs
 * it hidden and waits for its exit code. The running setup is kept in a field so kill can end it
 * while install is still waiting.
 */
using System;

namespace EldeTix.Prerequisites
{
    public class NET_4_5 : Prerequisite
    {
        public const string ProductName = "Microsoft .NET Framework 4.5";
        public const string LogName = "Microsoft_NET_4_5.txt";

        const string downloadLink = "https://go.microsoft.com/fwlink/?linkid=249113";
        const string PackageFileName = "dotNetFx45_Full_setup.exe";
        const string DotNETReg = @"Software\Microsoft\NET Framework Setup\NDP\v4\Full";
        const int EstimatedInstallMilliSeconds = 382000;

        bool is64BitOperatingSystem;
        System.Diagnostics.Process installationProcess;
        int NET45Version = 378389;  // see http://msdn.microsoft.com/en-us/library/ee942965(v=vs.110).aspx#net_d ; http://msdn.microsoft.com/en-us/library/hh925568(v=vs.110).aspx

        public NET_4_5(bool argIs64BitOperatingSystem)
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

            Microsoft.Win32.RegistryKey regkey = null;
            // Starts at -1 so that a missing key, a missing Release value or a read that throws
            // all fall below the threshold and count as not installed.
            Int32 thisVersion = -1;

            try
            {
                regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(DotNETReg);

                if ((regkey != null) && (regkey.GetValue("Release") != null))
                {
                    // The cast expects a DWORD value; a value of any other type throws, is caught
                    // below, and leaves -1.
                    thisVersion = (Int32)regkey.GetValue("Release");
                }
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
            }

            // Any Release value at or above NET45Version counts, so every higher number also
            // satisfies this check.
            if (thisVersion >= NET45Version)
            {
                result = true;
            }

            return result;
        }

        public bool requiredToInstall()
        {
            bool result = true;
            if (isInstalled())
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

            // An installer already sitting in the application folder is reused as it is. The
            // download runs outside the try, so only failures while starting or waiting on setup
            // become -1.
            if (!System.IO.File.Exists(filePath))
            {
                MainForm.SetProgressBar("Downloading Microsoft .NET Framework 4.5...", 2);
                Utils.downloadFile(downloadLink, filePath);
            }

            try
            {
                MainForm.SetProgressBar("Installing Microsoft .NET Framework 4.5...", 4);
                this.installationProcess = new System.Diagnostics.Process();
                this.installationProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                this.installationProcess.StartInfo.UseShellExecute = false;
                this.installationProcess.StartInfo.RedirectStandardOutput = true;
                this.installationProcess.StartInfo.RedirectStandardError = true;
                this.installationProcess.StartInfo.Verb = "runas";
                this.installationProcess.StartInfo.FileName = filePath;
                // Passes the path of LogName in the application folder as the log target, quoted
                // so that spaces are kept.
                this.installationProcess.StartInfo.Arguments = " /norestart /ChainingPackage Setup /lcid 1033 /L*V \"" + logPath + "\" ";
                this.installationProcess.Start();

                this.installationProcess.WaitForExit();

                exitCode = installationProcess.ExitCode;
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
                exitCode = -1;
            }

            // 0 means success; the caller also accepts 3010 and treats any other value, including
            // -1, as failure.
            return exitCode;
        }

        public void kill()
        {
            if (this.installationProcess != null && !this.installationProcess.HasExited)
            {
                this.installationProcess.Kill();
            }
        }
    }
}
