/*
 * Holds the outcome of a GET_LOGIN_METHOD lookup: a status, a login method and a login GUID read
 * from the reply's payload. Four shared instances built from OrionAdaptor's FAKE_RESPONSE
 * constants stand for lookups that got no usable reply. A single static helper owns the event, so
 * every subscriber listens to the same source whichever result object is in use.
 */
using com.nordelor.jalvotix.util;
using System;

namespace com.nordelor.jalvotix.adaptor
{
    public class GetLoginMethodResult
    {
        public static GetLoginMethodResult noResponse = new GetLoginMethodResult(OrionAdaptor.FAKE_RESPONSE_NO_RESPONSE);
        public static GetLoginMethodResult connectFailure = new GetLoginMethodResult(OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE);
        public static GetLoginMethodResult timeout = new GetLoginMethodResult(OrionAdaptor.FAKE_RESPONSE_TIMEOUT);
        public static GetLoginMethodResult webException = new GetLoginMethodResult(OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION);

        /// <summary>
        /// Raises GetLoginMethodUpdated when a GET_LOGIN_METHOD lookup has finished, whatever its
        /// result, so the login form can read OrionAdaptor.LoginMethod.
        /// </summary>
        public class GetLoginMethodHelper
        {
            public event EventHandler GetLoginMethodUpdated;

            public virtual void OnGetLoginMethodUpdated(EventArgs e)
            {
                // Copying the delegate first means a subscriber removed on another thread between
                // the check and the call cannot leave a null to invoke.
                var handler = GetLoginMethodUpdated;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        private static GetLoginMethodHelper helper = new GetLoginMethodHelper();

        public static GetLoginMethodHelper Helper
        {
            get
            {
                return helper;
            }
        }

        public static GetLoginMethodResult NoResponse
        {
            get
            {
                return noResponse;
            }
        }

        public static GetLoginMethodResult ConnectFailure
        {
            get
            {
                return connectFailure;
            }
        }

        public static GetLoginMethodResult Timeout
        {
            get
            {
                return timeout;
            }
        }

        public static GetLoginMethodResult WebException
        {
            get
            {
                return webException;
            }
        }

        public int Status
        {
            get
            {
                return status;
            }
        }

        public string LoginMethod
        {
            get
            {
                return loginMethod;
            }
        }

        public string LoginGuid
        {
            get
            {
                return loginGuid;
            }
        }

        /// <summary>
        /// These defaults, -1 and empty strings, remain when the payload is null or empty.
        /// </summary>
        private int status = -1;
        private string loginMethod = string.Empty;
        private string loginGuid = string.Empty;

        public GetLoginMethodResult(string httpPayload)
        {
            try
            {
                if (!string.IsNullOrEmpty(httpPayload))
                {
                    var parsed = Utils.ParseKVPairStream(httpPayload);
                    // The -1 passed here matches the field's starting value.
                    status = Utils.IntValueFromKey(parsed, "STATUS", -1);
                    loginMethod = Utils.StringValueFromKey(parsed, OrionAdaptor.LOGIN_METHOD);
                    loginGuid = Utils.StringValueFromKey(parsed, OrionAdaptor.LOGIN_GUID);
                }
            } catch (Exception e)
            {
                // Fields assigned before the exception keep their values. If reading the login
                // method throws, status is already set while both strings stay empty.
                Logger.LogException("Problem creating a GetLoginMethodResult from the httpPayload", e);
            }
        }

        /// <summary>
        /// Sets only the status, leaving both strings empty.
        /// </summary>
        private GetLoginMethodResult(int status)
        {
            this.status = status;
        }
    }
}
