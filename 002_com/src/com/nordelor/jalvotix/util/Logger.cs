/*
 * A static front for logging that forwards every call to each destination registered through
 * AddLogDestination, in the order they were added. Start and Stop are passed on to each
 * destination, and every Log variant picks a level (Debug by default, Warn or Exception) that each
 * destination filters for itself. It also builds the pieces of a log line that the destinations
 * share: a UTC timestamp, a thread description, and the class, method and line of the code that
 * called into logging. IsLoggingEnabled reads a setting that the destinations check before they
 * format or send anything.
 */
namespace com.nordelor.jalvotix.util
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Threading;
    using com.nordelor.jalvotix.cfg;
    using com.nordelor.jalvotix.data;

    /// <summary>
    /// Utilities for logging.
    /// </summary>
    public class Logger
    {
        private static Logger dummyInstance = new Logger();
        /// <summary>
        /// Destinations are never removed; adding the same one twice makes it receive every message
        /// twice.
        /// </summary>
        private static ArrayList logDestinations = new ArrayList();

        public static void AddLogDestination(ILogDestination logDestination)
        {
            logDestinations.Add(logDestination);
        }

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private Logger()
        {
        }

        public static bool IsLoggingEnabled()
        {
            bool retVal = false;
            try
            {
                // get the settings value that decides whether we're logging:
                string temp = string.Empty;
                // Read on every message by the destinations, so changing this setting takes effect
                // without a restart.
                temp = Utils.ReadStringValueFromSettings("l"); // character 'l'
                temp = temp.ToLower();
                int nInt = 0;
                try
                {
                    // Non-numeric text leaves nInt at 0, so only the word list below can turn it
                    // on.
                    nInt = System.Int32.Parse(temp); // e.g., "0" (boolean false) == 0, "1" (boolean true) == 1, "2" (integer) == 2, etc.
                }
                catch
                {
                }

                // After lower-casing, "y", "yes", "on", "true" or any positive integer turn
                // logging on, e.g. "YES" or "2"; "0", "no", an empty value or a failed read leave
                // it off.
                if ("y" == temp ||
                    "yes" == temp ||
                    "on" == temp ||
                    "true" == temp ||
                    "1" == temp ||
                    0 < nInt)
                {
                    retVal = true;
                }
            }
            catch
            {
            }

            return retVal;
        }

        public static void Start()
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Start();
            }
        }

        public static void Stop()
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Stop();
            }
        }

        public static void Log(string msg)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(msg, Constants.LogLevel.Debug);
            }
        }

        /// <summary>
        /// Logs only while the caller's remaining count is above zero, so a caller can count down
        /// and stop verbose output.
        /// </summary>
        public static void LogDuringVerboseTicks(string msg, int ticksRemaining)
        {
            if (0 < ticksRemaining)
            {
                foreach (ILogDestination destination in logDestinations)
                {
                    destination.Log(msg, Constants.LogLevel.Debug);
                }
            }
        }

        public static void Log(LogData argLogData)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(argLogData, Constants.LogLevel.Debug);
            }
        }

        public static void Log(string msg, Constants.LogLevel logLevel)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(msg, logLevel);
            }
        }

        public static void Log(LogData argLogData, Constants.LogLevel logLevel)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(argLogData, logLevel);
            }
        }

        public static void LogException(string msg, Exception ex)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(msg, Constants.LogLevel.Exception, ex);
            }
        }

        public static void LogException(Exception ex)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                // "[no msg]" stands in for the message so the formatted line keeps the same shape.
                destination.Log("[no msg]", Constants.LogLevel.Exception, ex);
            }
        }

        public static void LogWarning(string msg)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(msg, Constants.LogLevel.Warn);
            }
        }

        public static void LogWarning(string msg, Exception ex)
        {
            foreach (ILogDestination destination in logDestinations)
            {
                destination.Log(msg, Constants.LogLevel.Warn, ex);
            }
        }

        public static string GetLogDateTime()
        {
            string result = string.Empty;

            try
            {
                DateTime logDateTime = DateTime.Now.ToUniversalTime();
                // UTC with milliseconds; destinations use it both in lines and in the timestamp
                // header.
                result = logDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            catch
            {
                // just silently discard the failed log message
            }

            return result;
        }

        public static string GetLogThreadId()
        {
            string result = string.Empty;

            try
            {
                string poolBackground = string.Empty;

                // Flags are added in the order P then B, e.g. an unnamed pool thread with id 7
                // gives "Thread [PB]|7" followed by a tab, and the named background logger thread
                // gives "Thread [B]Logger|<id>".
                if (Thread.CurrentThread.IsThreadPoolThread)
                {
                    poolBackground += "P";
                }

                if (Thread.CurrentThread.IsBackground)
                {
                    poolBackground += "B";
                }

                if (string.Empty != poolBackground)
                {
                    poolBackground = "[" + poolBackground + "]";
                }

                poolBackground = poolBackground + Thread.CurrentThread.Name + "|" + Thread.CurrentThread.ManagedThreadId;
                result = "Thread " + poolBackground + "\t";
            }
            catch
            {
                // just silently discard the failed log message
            }

            return result;
        }

        public static string GetLogStackTrace(Type callerType)
        {
            string result = string.Empty;
            try
            {
                StackTrace stackTrace = new StackTrace(true);
                // Frame 4 is taken as the code that called Logger, past this method, the
                // destination's inner and outer Log and the Logger method; shorter stacks give an
                // empty result.
                if (4 < stackTrace.FrameCount)
                {
                    string className = "[UnknownClass]";
                    StackFrame stackFrame = stackTrace.GetFrame(4);

                    if (string.Empty != Utils.NonNullString(stackFrame.GetMethod().DeclaringType.Name))
                    {
                        className = stackFrame.GetMethod().DeclaringType.Name;

                        // If frame 4 still belongs to the calling destination's type, the chain
                        // was one frame deeper, so frame 5 is used instead when it exists.
                        if (className == callerType.Name)
                        {
                            if (5 < stackTrace.FrameCount)
                            {
                                stackFrame = stackTrace.GetFrame(5); // we found ourselves in the Logger method call chain, with of the Logger type, go one higher
                                className = stackFrame.GetMethod().DeclaringType.Name;
                            }
                        }
                    }

                    result = result + className + "\t";

                    string methodName = "[UnknownMethod]";
                    if (string.Empty != Utils.NonNullString(stackFrame.GetMethod().Name))
                    {
                        methodName = stackFrame.GetMethod().Name;
                    }

                    result = result + methodName + "\t";

                    string lineText = string.Empty;
                    // Frame line numbers are 0 when no symbol information is available; the text
                    // then ends with the tab after the method name.
                    if (0 != stackFrame.GetFileLineNumber())
                    {
                        lineText = "line " + stackFrame.GetFileLineNumber().ToString();
                    }

                    result = result + lineText;
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
