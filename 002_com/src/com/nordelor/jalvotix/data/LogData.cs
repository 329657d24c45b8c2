using System.Collections.Generic;

using com.nordelor.jalvotix.util;
using System.Xml.Serialization;

namespace com.nordelor.jalvotix.data
{
    /// <summary>
    /// LogData is a class that encapsulates the Log data to be set in the MOA (Orion) HTTP header and the 
    /// message to be set in the CON HTTP body. The pattern that should be used is:
    ///
    /// 1 - foreach call create a LogData() object
    /// 2 - add the desired headers by extracting strings from header enums and calling AddHeader with clib enum as key
    /// 3 - set the Message to be passed to the log ring buffer
    /// 4 - set the server url
    /// 
    /// You can now pass the instance of LogData to any XML/HTTP communications with the MOA trapping the logs.
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// This is the mapping for the error codes logged to CON from the adapter instances
        /// </summary>
        private Dictionary<string, string> headerCollection = new Dictionary<string,string>();

        /// <summary>
        /// Provides the ability to fetch the headers object directly.
        /// </summary>
        public Dictionary<string, string> HeaderCollection
        {
            get { return headerCollection; }
            // Setting null makes TryAddHeader and CreateLogData throw on access.
            set { headerCollection = value; }
        }

        /// <summary>
        /// The message that is going to be sent to MOA that will become the payload for a CON transmission
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The url that the caller suggests is the server that desires to receive this log message
        /// </summary>
        public string ServerUrl{get; set;}

        /// <summary>
        /// Add the element if it doesn't exist already.
        /// </summary>
        public void TryAddHeader(string key, string value)
        {
            // The first value for a key wins; later calls with the same key are ignored.
            if(!headerCollection.ContainsKey(key))
            {
                headerCollection.Add(key, value);
            }
        }

	/// <summary>
	/// To add CON log header fields in CON HTTP requests
	///
	/// Take an XML http request that is built and add the right headers before you send the HTTP request to CON.
	/// Client apps need to push(through Utils) all the logging data to be returned to the client instance of us that
	/// has instantiated this class and is making XML data and headers.
	/// </summary>
	public static LogData CreateLogData(string ufkAccount, string ufkUser, int status, string message, string activityName, string causeName, string txId)
	{
		LogData logData = new LogData();

		logData.Message = message;

		// Zero and negative statuses add no error code header.
		if (status > 0)
		{
			logData.HeaderCollection.Add("X-Nordelor-ERRORCODE", status.ToString());
		}

		if (!string.IsNullOrEmpty(ufkAccount))
		{
			logData.HeaderCollection.Add("X-Nordelor-UFK_ACCOUNT", ufkAccount);
		}
		if (!string.IsNullOrEmpty(ufkUser))
		{
			logData.HeaderCollection.Add("X-Nordelor-UFK_USER", ufkUser);
		}
		if (!string.IsNullOrEmpty(txId))
        {
            logData.HeaderCollection.Add("X-Nordelor-TXID", txId);
        }
		// Always added, even when null or empty, unlike the conditional headers above.
		logData.HeaderCollection.Add("X-Nordelor-ACTIVITYNAME", activityName);
		// Add throws if the key already exists; safe here only because the dictionary is new.
		logData.HeaderCollection.Add("X-Nordelor-CAUSENAME", causeName);
		return logData;
	}
    }
}
