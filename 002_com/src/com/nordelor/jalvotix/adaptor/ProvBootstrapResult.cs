/*
 * Turns a key-value HTTP response into a bootstrap result, keeping the parsed pairs in a Hashtable
 * and reading the STATUS entry as an int. The shared static instances are built through the
 * private int constructor from OrionAdaptor constants, for cases with no usable payload: no
 * response, connect failure, timeout or a web exception.
 */
using System;
using System.Collections;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
	public class ProvBootstrapResult
	{
        #region Static status values for tracking exceptions
		#region	Exceptions/Cases
		public static ProvBootstrapResult noResponse = new ProvBootstrapResult(OrionAdaptor.FAKE_RESPONSE_NO_RESPONSE);
        public static ProvBootstrapResult connectFailure = new ProvBootstrapResult(OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE);
        public static ProvBootstrapResult timeout = new ProvBootstrapResult(OrionAdaptor.FAKE_RESPONSE_TIMEOUT);
        public static ProvBootstrapResult webException = new ProvBootstrapResult(OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION);
		#endregion

    #endregion
		/// <summary>
		/// Stays -1 when the payload is null or empty, or when parsing throws before the assignment
		/// below completes.
		/// </summary>
		private int status = -1;
		/// <summary>
		/// Null unless a non-empty payload was parsed; the static instances never set it.
		/// </summary>
		private Hashtable keyValueBoostrapResult;

		#region Properties
		public int Status
		{
			get { return status; } 
		}

		public Hashtable KeyValueBootstrapResult
		{
			get { return keyValueBoostrapResult; }
		}

		public static ProvBootstrapResult NoResponse
		{
			get { return noResponse; }
		}

		public static ProvBootstrapResult ConnectFailure
		{
			get { return connectFailure; }
		}

		public static ProvBootstrapResult Timeout
		{
			get { return timeout; }
		}

		public static ProvBootstrapResult WebException
		{
			get { return webException; }
		}
		#endregion

		/// <summary>
		/// Constructor for ProvBootstrapResult.
		/// </summary>
		/// <param name="httpPayload">
		/// HTTP response from REST server call.
		/// </param>
		public ProvBootstrapResult(String httpPayload)
		{
			try
			{
				if(!String.IsNullOrEmpty(httpPayload))
				{
					Hashtable hashtable = Utils.ParseKVPairStream(httpPayload);
					this.keyValueBoostrapResult = hashtable;

					// Set properties.
                    this.status = Utils.IntValueFromKey(hashtable, "STATUS", -1);
				}
			}
			catch(Exception e)
			{
				// Failures are only logged, so the caller still gets an object, possibly with
				// status -1 and no table.
				Logger.LogException("Problem creating a ProvAutoDetectResult from the httpPayload", e);
			}
		}

		/// <summary>
		/// A constructor for returning a specific status back to the caller
		/// </summary>
		/// <param name="status">
		/// status is an status value assigned by the caller.
		/// </param>
		private ProvBootstrapResult(int status)
		{
			this.status = status;
		}

		
	}
}
