/*
 * Reports whether any process with the given name is running, by asking the system for all
 * processes matching that name.
 */
using System.Diagnostics;


namespace EldeTix
{
    static class CheckRunningProcess
    {
        public static bool IsApplicationRunning(string applicationName) 
        {
            bool retVal = false;
            Process[] processes = Process.GetProcessesByName(applicationName);
            if (processes.Length != 0)
            {
                retVal = true;
            }
            return retVal;
        }
    }
}
