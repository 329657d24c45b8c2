/*
 * Writes diagnostic lines to Log.txt in the application folder and discards that file once it is
 * more than a day old. log appends one line per call, and init deletes an old file so that later
 * calls start a new one.
 */
using System;
using System.IO;

namespace EldeTix
{
    public class Logging
    {
        private const string LogFileName = "Log.txt";

        public static void log(string argMessage)
        {
            //Logs
            string logPath = Path.Combine(System.Windows.Forms.Application.StartupPath, LogFileName);

            // Every exception is swallowed, so a write failure does not reach the caller; a locked
            // or unwritable file just loses the message.
            try
            {
                using (StreamWriter LogFile = File.AppendText(logPath))
                {
                    LogFile.WriteLine("# " + String.Format("{0}", argMessage));
                    LogFile.Close();
                }
            }
            catch { }

        }

        public static void init() {
            //Logs
            string logPath = Path.Combine(System.Windows.Forms.Application.StartupPath, LogFileName);

            //Init Log File
            try
            {
                FileInfo LogInfo = new FileInfo(logPath);
                if (LogInfo.Exists)
                {
                    if (LogInfo.CreationTime < DateTime.Now.AddDays(-1))
                    {
                        LogInfo.Delete();
                    }
                }
            }
            catch { }
        }
    }
}
