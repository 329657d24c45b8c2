/*
 * A file log destination: callers format each message and put it on a shared in-memory queue, and
 * one background thread started by Start drains that queue into a pair of timestamped files in the
 * user's application-data folder. Messages whose text begins with "<PROFILE_LOG>" go to a separate
 * profile file, and all others go to the main log. The queue, its lock, the thread and both
 * writers are static, so every instance feeds the same files. Start must run before anything
 * reaches disk, and Stop interrupts the thread, which then closes both files.
 */
namespace com.nordelor.jalvotix.util
{
    // a file-based logger

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using com.nordelor.jalvotix.cfg;
    using com.nordelor.jalvotix.data;

    /// <summary>
    /// THE FILELOGGER IS OBSOLETE, DO NOT USE.
    /// SEE NOTES ON SECURE LOGGING FOR MICROSOFT 365 ADD-IN.
    /// </summary>
    public class LogDestinationFile : ILogDestination
    {
        /// <summary>
        /// Levels this destination passes through; by default it takes the five listed levels.
        /// SetAcceptedLogLevels replaces this array reference wholesale.
        /// </summary>
        private Constants.LogLevel[] acceptedLogLevel = new Constants.LogLevel[] { Constants.LogLevel.Debug, Constants.LogLevel.Info, Constants.LogLevel.Warn, Constants.LogLevel.Exception, Constants.LogLevel.Fatal };
        public const int LOGGER_ITEM_INTERVAL_MILLIS = 10;
        public const int LOGGER_QUEUE_INTERVAL_MILLIS = 500;
        /// <summary>
        /// Cap on queued lines; Log drops new messages once the queue holds this many.
        /// </summary>
        public const int LOGGER_MAX_QUEUE_LENGTH = 1000;
        /// <summary>
        /// Shared by all instances; Log adds to it under loggerLock and MainLoop removes from it
        /// under the same lock.
        /// </summary>
        private static Queue<string> queue = new Queue<string>(LOGGER_MAX_QUEUE_LENGTH);
        private static object loggerLock = new object();
        private static Thread loggingThread = null;
        private static StreamWriter logFileWriter = null;
        private static StreamWriter profileLogFileWriter = null;

        /// <summary>
        /// An empty array makes acceptLog reject every level, which mutes this destination.
        /// </summary>
        public void SetAcceptedLogLevels(Constants.LogLevel[] logLevels)
        {
            this.acceptedLogLevel = logLevels;
        }

        /// <summary>
        /// Creates the writer thread only when the logging setting is on; it is a background
        /// thread, so it does not keep the process alive, and it runs at lowest priority.
        /// </summary>
        public void Start()
        {
            try
            {
                if (Logger.IsLoggingEnabled())
                {
                    loggingThread = new Thread(new ThreadStart(this.MainLoop));
                    loggingThread.IsBackground = true;
                    loggingThread.Priority = ThreadPriority.Lowest;
                    loggingThread.Name = "Logger";
                    loggingThread.Start();
                }
            }
            catch (Exception e)
            {
                // This only queues the text; with no running thread it is not written to a file.
                this.Log("Exception caught when starting loggingThread: " + e.StackTrace);
                // means some environment doesn't fit, abort or else our IsAlive Stop() may try to stop an unstartable loggingThread
                if (null != loggingThread)
                {
                    try
                    {
                        // Clearing a half-started thread lets a later Stop skip it and a later
                        // Start build a fresh one.
                        loggingThread.Abort();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        loggingThread = null;
                    }
                }
            }
        }

        public void Stop()
        {
            // Does nothing if Start never created a thread or the thread has already ended.
            if (null != loggingThread && System.Threading.ThreadState.Stopped != loggingThread.ThreadState)
            {
                try
                {
                    // The interrupt wakes MainLoop out of Thread.Sleep with
                    // ThreadInterruptedException, which ends its loop and reaches its finally
                    // block, closing the files.
                    loggingThread.Interrupt();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The wait is bounded by a configurable time, so Stop returns even if the
                    // thread does not finish; the field is then cleared so Start can create a new
                    // thread.
                    int mills = XpClientPack.GetCachedOverridableIntValue("THREAD_STOP_TIME_MILLIS", Constants.DEFAULT_THREAD_STOP_TIME_MILLIS);
                    loggingThread.Join(mills); // wait-out, interal Join-within-Join with this dummying thread prevents serial-restart collision
                    loggingThread = null;
                }
            }
        }

        /// <summary>
        /// A thread that is dedicated to saving log messages from queue to file.
        /// </summary>
        private void MainLoop()
        {
            try
            {
                // If opening fails, logFileWriter stays null and no main-log lines are written.
                this.OpenLogFiles();
                while (true)
                {
                    // Count is checked outside the lock; each Dequeue takes the lock only briefly,
                    // so Log callers are not held up during file writes.
                    if (0 < queue.Count)
                    { // double-locking for minimal lock causes the queue length growth to slow, to prevent net growing-every-cycle excess
                        while(0 < queue.Count)
                        {
                            if (null != logFileWriter)
                            {
                                String msg = string.Empty;
                                lock (loggerLock)
                                {
                                    msg = queue.Dequeue();
                                }

                                // Log moved the profile marker to the front of the line, so this
                                // prefix test routes it; the marker is stripped before writing.
                                if (msg.StartsWith("<PROFILE_LOG>"))
                                {
                                    try
                                    {
                                        // Profile messages go to the profile log file.
                                        profileLogFileWriter.WriteLine(msg.Substring("<PROFILE_LOG>".Length));
                                        // Profile lines are flushed one by one, while main-log
                                        // lines are flushed once per drained batch below.
                                        profileLogFileWriter.Flush();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    logFileWriter.WriteLine(msg);
                                }
                            }

                            // Every item costs at least 10 ms, so a full queue of 1000 lines takes
                            // ten seconds or more to drain.
                            Thread.Sleep(LOGGER_ITEM_INTERVAL_MILLIS); // give queue opportunity to grow, so it will shorter-sleep instead
                        }

                        logFileWriter.Flush();
                    }

                    // An empty queue is polled every 500 ms.
                    Thread.Sleep(LOGGER_QUEUE_INTERVAL_MILLIS);
                }
            }
            catch
            {
                // only way back up will be Start(), for new Logger likely started with Init()
            }
            finally
            {
                try
                {
                    // Runs however the loop ends, including after Stop's interrupt.
                    this.CloseLogFiles();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Open the Log and Profile Log files. Delete them if they already exist.
        /// </summary>
        private void OpenLogFiles()
        {
            string logDateTime;
            string logFolderPath;
            string logFileName;
            string profileLogFileName;
            string logFilePath;
            string profileLogFilePath;

            try
            {
                // UTC to the second, with dots in place of colons, since colons cannot appear in
                // Windows file names; two starts within the same second produce the same names.
                logDateTime = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd_HH.mm.ss");
                // The trailing separator marks this as a folder; Path.Combine then appends the
                // file names.
                logFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Nordelor\Conferencing Add-in for Microsoft Outlook\logs\");
                logFileName = "add-in-" + logDateTime + ".log";
                profileLogFileName = "add-in-" + logDateTime + "_profile.log";
                logFilePath = Path.Combine(logFolderPath, logFileName);
                profileLogFilePath = Path.Combine(logFolderPath, profileLogFileName);

                // Create folder for the log file if it does not exist.
                if (!Directory.Exists(logFolderPath))
                {
                    Directory.CreateDirectory(logFolderPath);
                }

                // Open log file. Delete it if it already exists.
                if (File.Exists(logFilePath))
                {
                    // An existing file with the same name is deleted first, so each run starts
                    // with an empty file.
                    File.Delete(logFilePath);
                    logFileWriter = new StreamWriter(logFilePath, true); // appending
                }
                else
                {
                    logFileWriter = new StreamWriter(logFilePath, false); // create file
                }

                // Open profile log file. Delete it if it already exists.
                if (File.Exists(profileLogFilePath))
                {
                    File.Delete(profileLogFilePath);
                    profileLogFileWriter = new StreamWriter(profileLogFilePath, true);
                }
                else
                {
                    profileLogFileWriter = new StreamWriter(profileLogFilePath, false);
                }
            }
            catch (ThreadInterruptedException intrExc)
            {
                // Rethrown so an interrupt from Stop still ends MainLoop instead of being
                // swallowed by the general handler below.
                throw intrExc;
            }
            catch (Exception e)
            {
                string msg = string.Format("Cannot open the log file or the profile log file: {0}", e.StackTrace);
                // With the files unavailable, the event log is the only place this failure is
                // recorded.
                this.writeToEventLog(msg);
            }
        }

        private void writeToEventLog(string message)
        {
            try
            {
                string eventLogSource = "Nordelor";
                EventLog eventLog = new EventLog();

                if (!EventLog.SourceExists(eventLogSource))
                {
                    // Creating an event source usually needs administrative rights; that failure,
                    // like any here, is swallowed.
                    EventLog.CreateEventSource(eventLogSource, "Application");
                }

                eventLog.Source = eventLogSource;
                eventLog.EnableRaisingEvents = true;
                eventLog.WriteEntry(message);
            }
            catch
            {
            }
        }

        private bool acceptLog(Constants.LogLevel logLevel)
        {
            bool accept = false;
            // Linear scan of the accepted levels; a level missing from the array is not logged.
            for (int i = 0; i < this.acceptedLogLevel.Length; i++)
            {
                if (logLevel == this.acceptedLogLevel[i])
                {
                    accept = true;
                    break;
                }
            }

            return accept;
        }

        /// <summary>
        /// Each step has its own try, so a failing Flush still lets Close and Dispose run; clearing
        /// the fields keeps a second call from touching closed writers.
        /// </summary>
        public void CloseLogFiles()
        {
            if (logFileWriter != null)
            {
                try
                {
                    logFileWriter.Flush();
                }
                catch
                {
                }

                try
                {
                    logFileWriter.Close();
                }
                catch
                {
                }

                try
                {
                    logFileWriter.Dispose();
                }
                catch
                {
                }

                logFileWriter = null;
            }

            if (profileLogFileWriter != null)
            {
                try
                {
                    profileLogFileWriter.Flush();
                }
                catch
                {
                }

                try
                {
                    profileLogFileWriter.Close();
                }
                catch
                {
                }

                try
                {
                    profileLogFileWriter.Dispose();
                }
                catch
                {
                }

                profileLogFileWriter = null;
            }
        }

        /// <summary>
        /// Write a log message:
        /// Log date and time.
        /// Log thread id.
        /// Log queue length.
        /// Log stack trace.
        /// Log message.
        /// </summary>
        /// <param name="msg">
        /// the message.
        /// </param>
        private void Log(string msg)
        {
            try
            { // exit fast to minimize call cost when logging is disabled (this method is still called even when disabled)
                // Returns without queuing when logging is switched off or the queue already holds
                // 1000 lines, so those messages are lost.
                if (Logger.IsLoggingEnabled() && LOGGER_MAX_QUEUE_LENGTH > queue.Count)
                {
                    string logString = string.Empty;

                    // The profile marker is taken off the message and put at the very front of the
                    // line, ahead of the date, so MainLoop can recognise it.
                    if (msg.StartsWith("<PROFILE_LOG>"))
                    {
                        msg = msg.Remove(0, "<PROFILE_LOG>".Length);
                        logString += "<PROFILE_LOG>";
                    }

                    logString += Logger.GetLogDateTime() + "\t";
                    logString += Logger.GetLogThreadId() + "\t";
                    // Queue length at the time of the call, followed by the class, method and line
                    // of the caller from GetLogStackTrace.
                    logString += "Items " + queue.Count + "\t";
                    logString += Logger.GetLogStackTrace(this.GetType()) + "\t";

                    // No sanitize if this is a profile log
                    if (!logString.StartsWith("<PROFILE_LOG>"))
                    {
                        // First sanitize the string
                        msg = msg.Replace("\n", "[\\n]");
                        msg = msg.Replace("\r", "[\\r]");
                        // Control characters are shown as visible tokens so each message stays on
                        // one tab-separated line, e.g. "a\nb" is written as "a[\n]b"; profile
                        // lines keep them.
                        msg = msg.Replace("\t", "[\\t]");
                    }

                    logString += msg;

                    lock (loggerLock)
                    {
                        queue.Enqueue(logString);
                    }
                }
            }
            catch (ThreadInterruptedException intrEx)
            {
                // Rethrown so a thread interrupt is not lost inside logging.
                throw intrEx;
            }
            catch
            {
            }
        }

        public void Log(string message, Constants.LogLevel logLevel)
        {
            if (this.acceptLog(logLevel))
            {
                this.Log(message);
            }
        }

        public void Log(LogData argLogData, Constants.LogLevel argLogLevel)
        {
            if (this.acceptLog(argLogLevel))
            {
                this.Log(argLogData.Message);
            }
        }

        public void Log(string message, Constants.LogLevel logLevel, Exception ex)
        {
            if (this.acceptLog(logLevel))
            {
                // The level name, message, exception message and stack trace are joined with
                // newlines, which the sanitising in Log then turns into "[\n]" tokens.
                this.Log(Enum.GetName(typeof(Constants.LogLevel), logLevel) + ": " + message + "\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        public void Log(LogData argLogData, Constants.LogLevel arglLogLevel, Exception argEx)
        {
            if (this.acceptLog(arglLogLevel))
            {
                this.Log(Enum.GetName(typeof(Constants.LogLevel), arglLogLevel) + ": " + argLogData.Message + "\n" + argEx.Message + "\n" + argEx.StackTrace);
            }
        }
    }
}
