/*
 * A remote log destination that turns each accepted message into an HTTPS POST to the brand's RLS
 * server host. Each message becomes a LogData whose body is the thread id and sanitised text and
 * whose headers carry the partner URI, client id, process and thread ids, timestamp, caller
 * location and numeric level. logMessage builds that request and hands it to MockHelper, which by
 * default queues the post on the thread pool so the caller does not wait for the network. Start
 * and Stop do nothing, because there is no thread or queue of its own; nothing is sent until
 * SetAcceptedLogLevels supplies levels.
 */
namespace com.nordelor.jalvotix.util
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using com.nordelor.jalvotix.cfg;
    using com.nordelor.jalvotix.data;

    // A RLS-based logger
    public class LogDestinationRls : ILogDestination
    {
        public const int LOGGER_QUEUE_INTERVAL_MILLIS = 500;

        public const string HEADER_APPTOKEN = "X-Nordelor-APPTOKEN";

        public const string HEADER_TXID = "X-Nordelor-TXID";

        public const string HEADER_PARTNER_URI = "X-Nordelor-PARTNER_URI";

        public const string HEADER_SERVER_NAME = "X-Nordelor-SERVER_NAME";

        public const string HEADER_ACTIVITY_TS = "X-Nordelor-ACTIVITY_TS";

        public const string HEADER_SUBSYSTEM = "X-Nordelor-SUBSYSTEM";

        public const string HEADER_LOGLEVEL = "X-Nordelor-LOGLEVEL";

        public const string HEADER_ERRORCODE = "X-Nordelor-ERRORCODE";

        public const string HEADER_LINENUMBER = "X-Nordelor-LINENUMBER";

        public const string HEADER_ACTIVITYNAME = "X-Nordelor-ACTIVITYNAME";

        public const string HEADER_CAUSENAME = "X-Nordelor-CAUSENAME";

        public const string HEADER_FROM_REMOTE_ADDRESS = "X-Nordelor-FROM_REMOTE_ADDRESS";

        public const string HEADER_REMOTE_ADDRESS = "X-Nordelor-REMOTE_ADDRESS";

        public const string HEADER_GROUPING = "X-Nordelor-GROUPING";

        public const string HEADER_CLIENTID = "X-Nordelor-CLIENTID";

        public const string HEADER_UFK_USER = "X-Nordelor-UFK_USER";

        public const string HEADER_UFK_ACCOUNT = "X-Nordelor-UFK_ACCOUNT";

        public const string HEADER_UFK_CONFERENCE = "X-Nordelor-UFK_CONFERENCE";

        public const string HEADER_PROCESS_ID = "X-Nordelor-PROCESS_ID";

        public const string HEADER_THREAD_ID = "X-Nordelor-THREAD_ID";

        public const string HEADER_REGISTRATION_URI = "X-Nordelor-REGISTRATION_URI";

        public const string HEADER_OPER_SERVER_NAME = "X-Nordelor-OPER_SERVER_NAME";

        public const string HEADER_OPER_UFK_USER = "X-Nordelor-OPER_UFK_USER";

        public const string HEADER_SOCKETID = "X-Nordelor-SOCKETID";

        public const string HEADER_FILENAME = "X-Nordelor-FILENAME";

        public const string HEADER_METHODNAME = "X-Nordelor-METHODNAME";

        private string rlsServerHostName = string.Empty;

        /// <summary>
        /// Source of the partner URI header; replaced by the constructor's brand.
        /// </summary>
        private com.nordelor.jalvotix.data.Brand brandConfig = new Brand();

        /// <summary>
        ///  Logging.
        /// </summary>
        private System.Text.StringBuilder logging = new System.Text.StringBuilder();
        private string messageToSent = string.Empty;

        /// <summary>
        /// Protocol http/https.
        /// </summary>
        public string protocol = "https";

        /// <summary>
        /// Seam for tests: both methods are virtual, so a subclass can capture the request or force
        /// the logging switch instead of posting for real.
        /// </summary>
        public class MockHelper
        {
            public string queryUrlString;

            public Dictionary<string, string> headerData;

            public string postData;

            public bool isPostDone;

            public virtual void PostToUrl(LogData logData)
            {
                // Fire-and-forget: the post runs on a pool thread, so ordering between messages is
                // not guaranteed and failures are not reported back.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoWork), logData);
            }

            public virtual bool IsLoggingEnabled()
            {
                return Logger.IsLoggingEnabled();
            }
        }

        public MockHelper helper = new MockHelper();
        /// <summary>
        /// Empty by default, so this destination sends nothing until SetAcceptedLogLevels is
        /// called.
        /// </summary>
        private Constants.LogLevel[] acceptedLogLevel = new Constants.LogLevel[0];

        /// <summary>
        /// The brand must not be null, since its RlsServer host is read here and used for every
        /// post.
        /// </summary>
        public LogDestinationRls(Brand brand)
        {
            this.brandConfig = brand;
            this.rlsServerHostName = brand.RlsServer;
        }

        /// <summary>
        /// Runs on a thread-pool thread; a null state is ignored, and any exception from the post
        /// is swallowed.
        /// </summary>
        private static void DoWork(object state)
        {
            LogData logData = (LogData)state;
            if (null != logData)
            {
                try
                {
                    Utils.PostToUrl(logData.ServerUrl, logData.HeaderCollection, logData.Message, 10000, null, false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// There is no background worker or queue to start or stop; every message is posted on its
        /// own.
        /// </summary>
        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void SetAcceptedLogLevels(Constants.LogLevel[] logLevels)
        {
            this.acceptedLogLevel = logLevels;
        }

        private bool acceptLog(Constants.LogLevel logLevel)
        {
            bool accept = false;
            // Linear scan; only levels present in the array are sent.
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

        private void logMessage(LogData argLogData, Constants.LogLevel argLogLevel)
        {
            try
            { // exit fast to minimize call cost when logging is disabled (this method is still called even when disabled)
                // dealing with sanitizing too
                if (this.helper.IsLoggingEnabled() && argLogData != null)
                {
                    string logString = string.Empty;
                    string msgString = argLogData.Message;

                    // The profile marker is removed from the text only; profile messages are not
                    // routed differently here.
                    if (msgString.StartsWith("<PROFILE_LOG>"))
                    {
                        msgString = msgString.Remove(0, "<PROFILE_LOG>".Length);
                    }

                    // GetLogThreadId already ends in a tab, so the body is thread id, two tabs,
                    // then the message.
                    logString += Logger.GetLogThreadId() + "\t";

                    // No sanitize if this is a profile log
                    if (!logString.StartsWith("<PROFILE_LOG>"))
                    {
                        msgString = msgString.Replace("\n", "[\\n]");
                        msgString = msgString.Replace("\r", "[\\r]");
                        // Newlines, carriage returns and tabs become visible tokens, e.g. "a\tb"
                        // is sent as "a[\t]b", so the tab separators in the body stay unambiguous.
                        msgString = msgString.Replace("\t", "[\\t]");
                    }

                    logString += msgString;

                    if (argLogData.HeaderCollection == null)
                    {
                        // Gives TryAddHeader a dictionary to write into when the caller supplied a
                        // LogData without one.
                        argLogData.HeaderCollection = new Dictionary<string, string>();
                    }

                    argLogData.TryAddHeader(HEADER_APPTOKEN, "hello-token");

                    argLogData.TryAddHeader(HEADER_PARTNER_URI, brandConfig.PartnerUri);

                    argLogData.TryAddHeader(HEADER_SUBSYSTEM, "JALVOTIX");

                    argLogData.TryAddHeader(HEADER_CLIENTID, Utils.ClientId(Utils.MainAddInCodeNamePrefix));

                    int processId = Process.GetCurrentProcess().Id;
                    argLogData.TryAddHeader(HEADER_PROCESS_ID, processId.ToString());

                    int threadId = Thread.CurrentThread.ManagedThreadId;
                    argLogData.TryAddHeader(HEADER_THREAD_ID, threadId.ToString());

                    argLogData.TryAddHeader(HEADER_ACTIVITY_TS, Logger.GetLogDateTime());

                    string stackTraceString = Logger.GetLogStackTrace(this.GetType());
                    // GetLogStackTrace returns "Class\tMethod\tline N", so the three parts go to
                    // the file-name, method-name and line-number headers; an empty result yields
                    // one empty part and only the file-name header gets it.
                    string[] stackTraceStringArr = stackTraceString.Split('\t');

                    if (stackTraceStringArr.Length > 0)
                    {
                        argLogData.TryAddHeader(HEADER_FILENAME, stackTraceStringArr[0]);
                    }

                    if (stackTraceStringArr.Length > 1)
                    {
                        argLogData.TryAddHeader(HEADER_METHODNAME, stackTraceStringArr[1]);
                    }

                    if (stackTraceStringArr.Length > 2)
                    {
                        argLogData.TryAddHeader(HEADER_LINENUMBER, stackTraceStringArr[2]);
                    }

                    // The level is sent as its integer value, not its name.
                    argLogData.TryAddHeader(HEADER_LOGLEVEL, ((int)argLogLevel).ToString());

                    // This overwrites the caller's LogData message with the formatted body.
                    argLogData.Message = logString;

                    // Always https to the RlsServer host from the brand, with an empty path.
                    argLogData.ServerUrl = new Url("https", this.rlsServerHostName, string.Empty).ToString();
                    this.helper.PostToUrl(argLogData);
                }
            }
            catch
            {
                // just silently discard the failed log message
            }
        }

        public void Log(string message, Constants.LogLevel logLevel)
        {
            if (this.acceptLog(logLevel))
            {
                LogData logData = new LogData();

                logData.Message = message;
                logMessage(logData, logLevel);
            }
        }

        public void Log(LogData argLogData, Constants.LogLevel logLevel)
        {
            if (this.acceptLog(logLevel))
            {
                logMessage(argLogData, logLevel);
            }
        }

        public void Log(string message, Constants.LogLevel logLevel, Exception ex)
        {
            if (this.acceptLog(logLevel))
            {
                LogData logData = new LogData();
                logData.Message = System.Enum.GetName(typeof(Constants.LogLevel), logLevel) + ": " + message + "\n" + ex.Message + "\n" + ex.StackTrace;
                logMessage(logData, logLevel);
            }
        }

        public void Log(LogData argLogData, Constants.LogLevel logLevel, Exception ex)
        {
            if (this.acceptLog(logLevel))
            {
                string origLogMsg = argLogData.Message;

                // Modifies the LogData passed in, so its original message is replaced by the
                // combined text.
                argLogData.Message = System.Enum.GetName(typeof(Constants.LogLevel), logLevel) + ": " + origLogMsg + "\n" + ex.Message + "\n" + ex.StackTrace;
                logMessage(argLogData, logLevel);
            }
        }
    }
}
