/*
 * Runs msiexec to install a package and waits for it to finish. The started process is kept in a
 * field so kill can stop it from another caller.
 */
using System;
using System.Diagnostics;

namespace EldeTix
{
    public class Installer
    {
        public Process installerProcess;

        public int Run(string argPath, string arg)
        {
            try
            {
                this.installerProcess = new Process();
                this.installerProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                this.installerProcess.StartInfo.UseShellExecute = false;
                this.installerProcess.StartInfo.RedirectStandardOutput = true;
                this.installerProcess.StartInfo.RedirectStandardError = true;
                this.installerProcess.StartInfo.Verb = "runas";
                this.installerProcess.StartInfo.FileName = "msiexec";
                // The package path is wrapped in quotes so a path with spaces stays one argument;
                // arg is appended unquoted, so the caller supplies any further switches.
                this.installerProcess.StartInfo.Arguments = "/i \"" + argPath + "\" " + arg;
                this.installerProcess.Start();
                
                this.installerProcess.WaitForExit();

                // Returns msiexec's own exit code; -1 only signals that starting or waiting threw,
                // and the exception text goes to the log.
                return installerProcess.ExitCode;
            }
            catch (Exception ex)
            {
                Logging.log(ex.ToString());
                return -1;
            }
        }

        public void kill()
        {
            if (this.installerProcess != null && !this.installerProcess.HasExited)
            {
                this.installerProcess.Kill();
            }
        }

    }
}
