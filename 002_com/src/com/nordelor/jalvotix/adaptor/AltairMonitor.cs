/*
 * Talks to a call-state server over HTTP GET. Each action builds a query URL from the shared
 * identity properties, fetches it, and parses the reply into a key/value map. The reply's ERROR
 * code then sets three status flags. CCMState has to succeed first, because it stores the session
 * id that CCGSState and CLUPNAMState send. CCGSState polls the state, counts repeated 100 replies,
 * and keeps the last PID so it can tell a 404 from the same process apart from one carrying a
 * different PID. No member of this class clears IsCallEnded once it is set.
 */
using System;
using System.Collections.Generic;

using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.cfg;

namespace com.nordelor.jalvotix.adaptor
{
    public class AltairMonitor
    {
        /// <summary>
        /// These keys are looked up after ParseResponse trims underscores, so a reply line such as
        /// _ERROR_=200 is found under ERROR.
        /// </summary>
        public const String ERROR_KEY = "ERROR";
        public const String SESSION_ID_KEY = "SESSID";
        public const String PID = "PID";

        //added an instance integer variable to keep track of ccgs response error status
        private int ccgsCounter;

        /// <summary>
        /// Set by CLUPNAMState and read only by GenerateUrl when it builds the CLUPNAM request.
        /// </summary>
        private String _newDisplayName = String.Empty;
        private String _legid = String.Empty;

        private String _baseUrl;
        /// <summary>
        /// Stays null until a CCM reply carries code 100 or 200; IsSessionIdEmpty reports this
        /// state.
        /// </summary>
        private String _altairSessionId;

        private int defaultHttpTimeout = 30000;

        /// <summary>
        /// Holds the PID from the previous CCGS reply that had one; it is null until then.
        /// </summary>
        private String processID; 
        /// <summary>
        /// GenerateUrl copies these values into every request, so they must be set before the first
        /// action; RoleId is not read by this class.
        /// </summary>
        public String ActionGuid { get; set; }
        public String ClientId { get; set; }
        public String DeviceType { get; set; }
        public String DeviceId { get; set; }
        public String NetSpeed { get; set; }
        public String PartnerUri { get; set; }
        public String Ring2ConfGuid { get; set; }
        public String Ring2UserGuid { get; set; }
        public String RoleId { get; set; }

        public bool IsCCMSuccessful { get; private set; }
        public bool IsCCGSSuccessful { get; private set; }
        public bool IsCallEnded { get; private set; }

        public AltairMonitor(String baseUrl)
        {
            _baseUrl = baseUrl;
            IsCallEnded = false;
            IsCCMSuccessful = false;
            IsCCGSSuccessful = false;

        }

        /// <summary>
        /// Performs one round trip: build the URL, fetch it with the fixed timeout, and parse the
        /// reply text into the key/value map.
        /// </summary>
        private Dictionary<String, String> Operation(String congoAction, String sessionid, String txid, String randomString)
        {
            String url = GenerateUrl(congoAction, sessionid, txid, randomString);
            String response = Utils.QueryUrl(url, defaultHttpTimeout);
            return ParseResponse(response);
        }

        /// <summary>
        /// Every action gets the common parameters. CCM adds ActionGuid, CCGS adds the session id,
        /// and CLUPNAM adds ActionGuid, the escaped leg id, a fixed 1, the escaped display name and
        /// the session id. Any other action name gets only the common part. Only the leg id and
        /// display name are escaped; all other values are appended as given.
        /// </summary>
        private String GenerateUrl(String congoAction, String sessionid, String txGuid, String randomString)
        {
            String url = _baseUrl + "/d?";
            url += "C20A0001=" + congoAction;
            url += "&C20A0031=" + this.Ring2ConfGuid;
            url += "&C20A0029=" + this.Ring2UserGuid;
            url += "&C20A0021=" + this.PartnerUri;
            url += "&C20A0004=" + this.NetSpeed;
            url += "&C20A0006=" + txGuid;
            url += "&C20A0003=" + this.ClientId;
            url += "&C20A0008=" + this.DeviceType;
            url += "&_RND=" + randomString;
            url += "&C20A0022=" + this.DeviceId;

            switch (congoAction)
            {
                case "CCM":
                    url += "&C20A0028=" + this.ActionGuid;
                    break;

                case "CCGS":
                    url += "&C20A0002=" + sessionid;
                    break;

                case "CLUPNAM":
                    url += "&C20A0028=" + this.ActionGuid;
                    url += "&C20A0032=" + Uri.EscapeDataString(_legid ?? String.Empty);
                    url += "&C20A0043=1"; // assume always user is leader, maybe need to get role from CLNAM
                    url += "&C20A0058=" + Uri.EscapeDataString(_newDisplayName ?? String.Empty);
                    url += "&C20A0002=" + sessionid;
                    break;
            }

            return url;
        }

        /// <summary>
        /// Splits the reply on CR and LF, dropping empty lines. Only lines with exactly one '=' are
        /// kept. For example, "_ERROR_=200" becomes ERROR→200, while "A=b=c" is skipped. A reply
        /// with no lines at all gives null, not an empty map.
        /// </summary>
        private Dictionary<String, String> ParseResponse(String response)
        {
            Dictionary<String, String> dict = null;
            String[] rs = response.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (rs != null && rs.Length > 0)
            {
                dict = new Dictionary<String, String>();

                foreach (String e in rs)
                {
                    String[] varpair = e.Replace("\r", "").Split('=');
                    if (varpair != null && varpair.Length == 2)
                    {
                        // Dictionary.Add throws ArgumentException if the same trimmed key appears
                        // twice in one reply.
                        dict.Add(varpair[0].Trim('_'), varpair[1].Trim('_'));
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// A reply of 100 or 200 marks CCM as successful and stores the session id for the later
        /// CCGS and CLUPNAM calls. A reply of 404 marks the call as ended.
        /// </summary>
        public void CCMState(String _txId, String randomString)
        {
            IsCCMSuccessful = false;

            Dictionary<String, String> retVal = Operation("CCM", "", _txId, randomString);
            Logger.Log(retVal[ERROR_KEY]);
            // Any other code leaves IsCCMSuccessful false (it was reset above) and IsCallEnded
            // unchanged.
            switch (retVal[ERROR_KEY])
            {
                case "100":
                case "200":
                    IsCCMSuccessful = true;
                    _altairSessionId = retVal[SESSION_ID_KEY];
                    break;

                case "404":
                    IsCallEnded = true;
                    break;
            }
        }

        /// <summary>
        /// Hands the parsed reply back to the caller, which reads its L[...] entries. The ERROR
        /// code decides whether the caller keeps polling, re-runs CCM because IsCCMSuccessful was
        /// cleared, or stops because IsCallEnded is set.
        /// </summary>
        public void CCGSState(String _txId, String randomString, out Dictionary<String, String> result)
        {
            IsCCGSSuccessful = false;

            result = Operation("CCGS", _altairSessionId, _txId, randomString);

            Logger.Log(result[ERROR_KEY]);
            switch (result[ERROR_KEY])
            {
                //Case where worker threads are still active on CSA server
                case "100":
                    // For example, three 100 replies with no 200 between them bring the counter to
                    // 3, which clears both flags and forces a new CCM.
                    ccgsCounter++;
                    if (ccgsCounter == 3)
                    {
                        IsCCGSSuccessful = false;
                        IsCCMSuccessful = false;
                    }
                    break;


                case "200":
                    //Reset global counter variable if CCGS error response is 200
                    ccgsCounter = 0;
                    IsCCGSSuccessful = true;
                    break;


                // Case when session has expired on CSA
                case "307":
                case "406":
                case "403":
                    IsCCGSSuccessful = false;
                    IsCCMSuccessful = false;
                    break;

                case "404":
                    // processID still holds the PID from the previous reply, because it is updated
                    // only after this switch. A different PID clears both flags so that CCM runs
                    // again, and the call is not marked as ended.
                    if (processID != String.Empty)
                    {
                        if (processID != result[PID])
                        {
                            IsCCMSuccessful = false;
                            IsCCGSSuccessful = false;
                            break;
                        }

                    }
                    IsCallEnded = true;
                    IsCCGSSuccessful = false;
                    break;

                default:
                    IsCCGSSuccessful = false;
                    break;
            }

            #region get process ID
            
            // This must run after the switch, so that a 404 is compared against the earlier PID
            // and not the one in this reply.
            if (result.ContainsKey(AltairMonitor.PID))
            {
                processID = result[AltairMonitor.PID];
            }
            #endregion
        }

        public void CLUPNAMState(String legid, String displayname, String _txId, String randomString)
        {
            // The leg and name are kept in fields because GenerateUrl reads them there. They are
            // added to the URL escaped as query data.
            _legid = legid;
            _newDisplayName = displayname;

            Operation("CLUPNAM", _altairSessionId, _txId, randomString);
        }

        /// <summary>
        /// Returns true before the first successful CCM, which the caller uses to decide whether to
        /// pause before re-authenticating.
        /// </summary>
        public bool IsSessionIdEmpty()
        {
            return String.IsNullOrEmpty(_altairSessionId);
        }
    }
}
