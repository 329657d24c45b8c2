/*
 * Turns a key-value HTTP payload from provisioning auto-detection into a status code, a user GUID
 * and an ordered list of home servers. The public constructor parses the payload with
 * Utils.ParseKVPairStream and reads each field from the resulting table. The four shared static
 * results stand for failed requests and are built from OrionAdaptor's FAKE_RESPONSE constants.
 * Fields start as -1, an empty string and an empty list, so a null or empty payload leaves those
 * values in place.
 */
using com.nordelor.jalvotix.util;
using System;
using System.Collections;
using System.Collections.Generic;

namespace com.nordelor.jalvotix.adaptor
{
    public class ProvAutoDetectResult
    {
        /// <summary>
        /// Shared instances: every caller receives the same object, including the same ServerList.
        /// </summary>
        public static ProvAutoDetectResult noResponse = new ProvAutoDetectResult(OrionAdaptor.FAKE_RESPONSE_NO_RESPONSE);
        public static ProvAutoDetectResult connectFailure = new ProvAutoDetectResult(OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE);
        public static ProvAutoDetectResult timeout = new ProvAutoDetectResult(OrionAdaptor.FAKE_RESPONSE_TIMEOUT);
        public static ProvAutoDetectResult webException = new ProvAutoDetectResult(OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION);

        public static ProvAutoDetectResult NoResponse
        {
            get
            {
                return noResponse;
            }
        }

        public static ProvAutoDetectResult ConnectFailure
        {
            get
            {
                return connectFailure;
            }
        }

        public static ProvAutoDetectResult Timeout
        {
            get
            {
                return timeout;
            }
        }

        public static ProvAutoDetectResult WebException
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

        public string R2UserGuid
        {
            get
            {
                return r2UserGuid;
            }
        }

        /// <summary>
        /// Returns the internal list itself, so any change a caller makes to it is seen by every
        /// holder of this result.
        /// </summary>
        public List<string> ServerList
        {
            get
            {
                return serverList;
            }
        }

        private int status = -1;
        private string r2UserGuid = string.Empty;
        private List<string> serverList = new List<string>(0);

        public ProvAutoDetectResult(string httpPayload)
        {
            try
            {
                if (!string.IsNullOrEmpty(httpPayload))
                {
                    var parsed = Utils.ParseKVPairStream(httpPayload);
                    // STATUS falls back to -1 when the key is absent, matching the field's initial
                    // value.
                    status = Utils.IntValueFromKey(parsed, "STATUS", -1);
                    r2UserGuid = Utils.StringValueFromKey(parsed, "R2USER_GUID");
                    // Primary is added before backup, so index 0 is the preferred server when both
                    // are present.
                    addServerToList(parsed, "NORDELOR_HOME_PRIMARY");
                    addServerToList(parsed, "NORDELOR_HOME_BACKUP");
                }
            } catch (Exception e)
            {
                Logger.LogException("Problem creating a ProvAutoDetectResult from the httpPayload", e);
            }
        }

        private ProvAutoDetectResult(int status)
        {
            this.status = status;
        }

        private void addServerToList(Hashtable keyValueTable, string key)
        {
            var serverValue = Utils.StringValueFromKey(keyValueTable, key);
            if (!string.IsNullOrEmpty(serverValue))
            {
                serverList.Add(serverValue);
            }
        }
    }
}
