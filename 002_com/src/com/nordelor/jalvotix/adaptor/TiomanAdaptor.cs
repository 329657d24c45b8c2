/*
 * Composes requests to and parses replies from the Tioman CSA server, and builds portal URLs from
 * the cached Orion profile. A poll cycle has a fixed order: generatePollCsaServerPayload rebuilds
 * a static token-to-Conference map and emits a Request XML of Token elements, then
 * ProcessCsaPollResponse sets the shared poll-interval override from the reply's status and maps
 * each returned Token back through that map to update each conference's cached active state,
 * ignored flag and start-time caption. The URL generators read overridable cached config values,
 * log any exception and return an empty string on failure. All state is static and shared by every
 * caller, and Init supplies the brand used for the join URL's version placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;

using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
    /// <summary>
    /// Helper class to compose and parse messages to the Tioman server.
    /// </summary>
    public class TiomanAdaptor
    {
        #region Constants

        /// <summary>
        /// Query parameter names that generateUrlWithToken adds to the base URL: the encrypted
        /// credential goes under this one and the portal's relative next-page URL goes under
        /// TIOMAN_NEXT_PAGE.
        /// </summary>
        public const string TIOMAN_TOKEN = "token";
        public const string TIOMAN_NEXT_PAGE = "np";

        /* CSA POLL REQUEST: XML ELEMENTS */
        public const string TIOMAN_XML_ELEMENT_REQUEST = "Request";
        /// <summary>
        /// Used both for each token written into the poll request and for each token element read
        /// back from the response, so request and response tokens are matched by this one tag.
        /// </summary>
        public const string TIOMAN_XML_ELEMENT_TOKEN = "Token";

        /* CSA POLL RESPONSE: XML ELEMENTS */
        public const string TIOMAN_XML_ELEMENT_ACTIVE = "active";
        /// <summary>
        /// Attribute on a returned Token element that holds the call start time; it is read only
        /// when the conference ends up active.
        /// </summary>
        public const string TIOMAN_XML_ELEMENT_TS = "ts";
        /// <summary>
        /// Attribute on the response root element, parsed as whole seconds into
        /// OverrideCsaPollIntervalSeconds when the status is OK.
        /// </summary>
        public const string TIOMAN_XML_ELEMENT_OVERRIDE_CSA_INTERVAL_SECONDS = "nextPollInSecond";

        public const string PARTNER_URI = "PARTNER_URI";
        public const string R2USER_GUID = "R2USER_GUID";

        /* CSA POLL RESPONSE: XML ATTRIBUTES */
        public const string TIOMAN_XML_ATTR_STATUS = "status";
        /// <summary>
        /// Compared with == against the root's status attribute, so the match is ordinal and
        /// case-sensitive; any other value, including "ok", takes the back-off path in
        /// setCsaPollInterval.
        /// </summary>
        public const string TIOMAN_XML_ATTR_STATUS_OK = "OK";
        public const string TIOMAN_XML_ATTR_MESSAGE = "message";

        /// <summary>
        /// Sentinel meaning no server-set interval; setCsaPollInterval resets the override to this
        /// value on every OK response before it tries to parse a new one.
        /// </summary>
        public const int OVERRIDE_INTERVAL_DEFAULT = -1;

        #endregion

        #region Variables

        /// <summary>
        /// Shared by all callers and overwritten by every processed poll response.
        /// </summary>
        private static Int32 overrideCsaPollIntervalSeconds = OVERRIDE_INTERVAL_DEFAULT;
        /// <summary>
        /// Rebuilt from scratch on each payload generation and looked up when a response is
        /// processed, so a response is matched only against the tokens of the most recent request.
        /// </summary>
        private static Dictionary<string, Conference> conferenceTokens = new Dictionary<string, Conference>();

        // Brand fields
        private static Brand brand;

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the brand that GenerateJoinMonitorProxyUrl reads for $version; until Init runs,
        /// that read throws, and the URL method logs the error and returns an empty string.
        /// </summary>
        public static void Init(Brand b)
        {
            brand = b;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Poll interval as set by the server
        /// </summary>
        public static int OverrideCsaPollIntervalSeconds
        {
            get { return overrideCsaPollIntervalSeconds; }
            set { overrideCsaPollIntervalSeconds = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The token is built by CredentialEncryptor from the user's email and the conference's
        /// leader and participant access codes, then added to the base URL through Url.AddNameValue
        /// together with the relative next-page URL.
        /// </summary>
        private static string generateUrlWithToken(string baseUrl, string nextPageUrl, Conference conference, string userEmail)
        {
            nordelor.JALVOTIX_Tioman_Credential_Hasher.CredentialEncryptor credentialEncryptor = new nordelor.JALVOTIX_Tioman_Credential_Hasher.CredentialEncryptor(userEmail, conference.AccessCodeLeader, conference.AccessCodeParticipant);
            String token = credentialEncryptor.getEncryptedToken();

            Url url = new Url(baseUrl);
            url.AddNameValue(TIOMAN_TOKEN, token);
            url.AddNameValue(TIOMAN_NEXT_PAGE, nextPageUrl);

            return url.ToString();
        }

        /// <summary>
        /// Substitutes each placeholder key in the join path with its value, then joins the result
        /// to the base URL by plain string concatenation, with no separator added between them.
        /// </summary>
        private static string generateFastJoinUrl(
            string baseUrl,
            string joinMonitorUrl,
            Dictionary<string, string> replaceParams)
        {
            foreach (var p in replaceParams.Keys)
            {
                // Example: path "/j?ac=$ac&pc=$pc" with $ac="123" and $pc="a%20b" becomes
                // "/j?ac=123&pc=a%20b". Each key is replaced wherever it occurs, one key after
                // another on the running result.
                joinMonitorUrl = joinMonitorUrl.Replace(p, replaceParams[p]);
            }

            Url url = new Url(baseUrl + joinMonitorUrl);

            return url.ToString();
        }

        /// <summary>
        /// How often this client should poll the CSA server
        /// </summary>
        private static void setCsaPollInterval(XmlElement elemRoot)
        {
            // A missing status attribute throws before anything is set, so the warning is logged
            // and the interval keeps its previous value.
            try
            {
                string status = elemRoot.Attributes[TIOMAN_XML_ATTR_STATUS].Value;
                // Stays empty on the OK path; it is filled from the message attribute only on a
                // non-OK status, for the summary log line.
                string message = String.Empty;

                if (TIOMAN_XML_ATTR_STATUS_OK == status)
                {
                    // Reset the override interval first
                    OverrideCsaPollIntervalSeconds = OVERRIDE_INTERVAL_DEFAULT;
                    XmlAttribute overridePollInterval = elemRoot.Attributes[TIOMAN_XML_ELEMENT_OVERRIDE_CSA_INTERVAL_SECONDS];
                    // Without this attribute the override stays at -1 for this response.
                    if (overridePollInterval == null)
                    {
                        Logger.Log("The server did not set any value for nextPollInSecond");
                    }
                    else
                    {
                        try
                        {
                            // Example: nextPollInSecond="30" sets the override to 30; "30.5" or
                            // "abc" makes Int32.Parse throw, which is logged, and the override
                            // keeps the -1 set just before.
                            OverrideCsaPollIntervalSeconds = Int32.Parse(overridePollInterval.Value);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogWarning("Could not parse nextPollInSecond from nextPollInSecond attribute value of " + overridePollInterval.Value
                                + ", stack trace follows:", ex);
                        }
                    }
                }
                else
                {
                    // A missing message attribute is only logged, and processing goes on to the
                    // back-off step.
                    try
                    {
                        message = elemRoot.Attributes[TIOMAN_XML_ATTR_MESSAGE].Value;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when trying to get the message value from the response", ex);
                    }

                    // Any non-OK status sets the override from the cached overridable integer
                    // stored under CsaServerAdaptor.ErrorIntervalKey, with -1 passed as that
                    // lookup's default.
                    try
                    {
                        // The server is overwhelmed - take this to mean that we should back-off.
                        OverrideCsaPollIntervalSeconds = XpClientPack.GetCachedOverridableIntValue(
                            CsaServerAdaptor.ErrorIntervalKey,
                            TiomanAdaptor.OVERRIDE_INTERVAL_DEFAULT);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when processing a WebException from the CsaServer to set OverrideCsaPollIntervalSeconds", ex);
                    }
                }

                // Logged on both paths once the interval is settled, so the second line shows the
                // override's final value for this response.
                Logger.Log("status=" + status + ", message=" + message);
                Logger.Log("nextPollInSecond=" + OverrideCsaPollIntervalSeconds);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Could not parse server response, stack trace follows:", ex);
            }
        }

        /// <summary>
        /// Walks every Token element in the response; tokens not found in conferenceTokens, or
        /// mapped to null, are skipped without any log line.
        /// </summary>
        private static void setConferenceActiveStateByTokens(XmlElement elemRoot)
        {
            XmlNodeList nodeList = elemRoot.GetElementsByTagName(TIOMAN_XML_ELEMENT_TOKEN);

            foreach (XmlNode node in nodeList)
            {
                string token = node.InnerText;
                string activeValue = node.Attributes[TIOMAN_XML_ELEMENT_ACTIVE].Value;
                // Boolean.Parse accepts only "true" or "false" in any letter case; a missing
                // active attribute or any other text throws out of this method and out of
                // ProcessCsaPollResponse to its caller.
                bool active = Boolean.Parse(activeValue);
                string callStartTimeTimestamp = String.Empty;

                string timeStamp = String.Empty;
                Conference conf = null;
                bool containsKey = conferenceTokens.TryGetValue(token, out conf);

                if (containsKey && conf != null)
                {
                    // The server's active flag counts only when the conference's
                    // OutlookAddinFullControl is exactly "1"; otherwise the conference is treated
                    // as inactive even if the server sent true.
                    active = active && "1" == conf.OutlookAddinFullControl;

                    if (active)
                    {
                        try
                        {
                            timeStamp = node.Attributes[TIOMAN_XML_ELEMENT_TS].Value;
                            // Appending "Z" makes DateTime.Parse read the server timestamp as UTC;
                            // if the attribute is missing or cannot be parsed, the caption stays
                            // empty and the state update below still runs.
                            DateTime parsedCallStartTime = DateTime.Parse(timeStamp + "Z");
                            callStartTimeTimestamp = parsedCallStartTime.ToString(Constants.CSA_START_TIME_TS_PATTERN);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Could not parse dateTime from " + timeStamp + "Z", ex);
                        }
                    }

                    // Unset the ignored flag
                    if (Conference.GetCachedConferenceActiveState(conf) && !active)
                    {
                        // The ignored flag is cleared only on an active-to-inactive change; the
                        // check has to read the cached state before SetCachedConferenceActiveState
                        // below overwrites it.
                        Conference.SetCachedConferenceIgnoredState(conf, false);
                        Logger.Log("Conference with leaderCode " + conf.AccessCodeLeader + " went from active to inactive, so have set ignored=false");
                    }

                    // Written for every matched token, so an inactive conference also has its
                    // caption set to an empty string.
                    Conference.SetCachedConferenceActiveState(conf, active);
                    Conference.SetCachedConferenceCallStartTimeCaption(conf, callStartTimeTimestamp);
                    Logger.Log("Updated conference " + conf.AccessCodeLeader + ", active=" + active + ", ts=" + timeStamp);
                }
            }
        }

        #endregion

        #region URL Generation

        /// <summary>
        /// Generates the URL to the Website Portal application that carries out the business logic of modifying a conference.
        /// </summary>
        public static string GenerateModifyConferenceSettingsUrl()
        {
            // Returns an empty string when there is no cached profile, when the profile has no
            // conferences, or when any step throws; the first conference in the profile is always
            // the one used.
            string url = String.Empty;
            try
            {
                // Both values come from overridable cached config with empty defaults; an empty
                // base or relative URL is not rejected and still yields a URL with a token.
                string baseUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_LOGIN_BASE_URL", String.Empty);
                string relativeUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_MODIFY_CONF_SETTINGS_NP_REL_URL", String.Empty);

                if (OrionAdaptor.CachedProfile != null && OrionAdaptor.CachedProfile.ConferenceList.Count > 0)
                {
                    Conference confToModify = OrionAdaptor.CachedProfile.ConferenceList[0];

                    url = generateUrlWithToken(baseUrl, relativeUrl, confToModify, OrionAdaptor.CachedProfile.User.Email);
                }
            }
            catch(Exception ex)
            {
                Logger.LogException("Problem when trying to construct modifyConferenceSettings url string", ex);
            }

            return url;
        }

        /// <summary>
        /// Generates the URL to the Website Portal application that carries out the business logic of managing delegates.
        /// </summary>
        public static string GenerateManageDelegatesUrl()
        {
            string url = String.Empty;
            try
            {
                string baseUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_LOGIN_BASE_URL", String.Empty);
                string relativeUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_MANAGE_DELEGATES_NP_REL_URL", String.Empty);

                // Same first-conference choice and empty-string fallback as
                // GenerateModifyConferenceSettingsUrl; only the relative-URL key differs.
                if (OrionAdaptor.CachedProfile != null && OrionAdaptor.CachedProfile.ConferenceList.Count > 0)
                {
                    Conference firstConference = OrionAdaptor.CachedProfile.ConferenceList[0];

                    url = generateUrlWithToken(baseUrl, relativeUrl, firstConference, OrionAdaptor.CachedProfile.User.Email);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem when trying to construct generateManageDelegates url string", ex);
            }

            return url;
        }

        /// <summary>
        /// Generate the URL to the Website Portal application that carries out the business logic of viewing call history.
        /// </summary>
        public static string GenerateViewCallHistoryUrl()
        {
            string url = String.Empty;
            try
            {
                string baseUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_LOGIN_BASE_URL", String.Empty);
                string relativeUrl = XpClientPack.GetCachedOverridableStringValue("TIOMAN_CALL_HISTORY_NP_REL_URL", String.Empty);


                // Same first-conference choice and empty-string fallback as the other portal URL
                // methods, with the call-history relative URL.
                if (OrionAdaptor.CachedProfile != null && OrionAdaptor.CachedProfile.ConferenceList.Count > 0)
                {
                    Conference firstConference = OrionAdaptor.CachedProfile.ConferenceList[0];


                    url = generateUrlWithToken(baseUrl, relativeUrl, firstConference, OrionAdaptor.CachedProfile.User.Email);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem when trying to construct call history url string", ex);
            }

            return url;
        }

        /// <summary>
        /// Generates the URL to the Website Portal application so users can join R2 JALVOTIX conferences.
        /// The business logic included in the URL will join the line by reading in user/account
        /// information and then place the Outlook addin in monitor state.
        /// </summary>
        public static string GenerateJoinMonitorProxyUrl(
            Conference conference,
            string acValue,
            string joinFromNumber,
            string roomLabel,
            string billingCode)
        {
            // Passes the production environment, which in the overload below only decides whether
            // the path is logged before and after substitution.
            return GenerateJoinMonitorProxyUrl(conference, acValue, joinFromNumber, roomLabel, billingCode, Constants.Environment.Prod);
        }

        /// <summary>
        /// Generates the URL to the Website Portal application so users can join R2 JALVOTIX conferences.
        /// The business logic included in the URL will join the line by reading in user/account
        /// information and then place the Outlook addin in monitor state.
        /// </summary>
        public static string GenerateJoinMonitorProxyUrl(
            Conference conference,
            string acValue,
            string joinFromNumber,
            string roomLabel,
            string billingCode,
            Constants.Environment envi)
        {
            string url = string.Empty;
            try
            {
                string host = XpClientPack.GetCachedOverridableStringValue("WEBCLIENT_HOST", string.Empty);
                string path = XpClientPack.GetCachedOverridableStringValue("WEBCLIENT_PATH", string.Empty);

                // In Dev the raw path is logged so its placeholders can be compared with the
                // substituted URL logged at the end.
                if (envi == Constants.Environment.Dev)
                {
                    Logger.Log("original fastJoinDirectJoinMonitorUrl=" + path);
                }

                // Values are inserted as given except the billing code, which is percent-escaped,
                // e.g. "a b" becomes "a%20b". A null billing code makes EscapeDataString throw,
                // and OrionAdaptor.CachedProfile is used without a null check, so either case ends
                // in the catch with an empty result.
                Dictionary<string, string> replaceParams = new Dictionary<string, string>()
                {
                    { "$ac", acValue },
                    { "$pa", OrionAdaptor.LookupPartnerUri() },
                    { "$dn", joinFromNumber },
                    { "$nam", roomLabel },
                    { "$lc", OrionAdaptor.CachedProfile.MostSpecificIetfRfc4646 },
                    { "$pc", Uri.EscapeDataString(billingCode) },
                    { "$user_guid", OrionAdaptor.CachedProfile.User.R2UserGuid},
                    { "$version", brand.BUILD_NUMBER_UI }
                };

                // The three conference placeholders are always added, so without a conference they
                // are replaced by empty strings rather than left in the URL as literal $lg, $ug
                // and $at.
                if (conference != null)
                {
                    replaceParams.Add("$lg", conference.GuidJoinLeader);
                    replaceParams.Add("$ug", conference.OwnerR2UserGuid);
                    replaceParams.Add("$at", conference.AgLJoin);
                }
                else
                {
                    replaceParams.Add("$lg", string.Empty);
                    replaceParams.Add("$ug", string.Empty);
                    replaceParams.Add("$at", string.Empty);
                }

                url = generateFastJoinUrl(host, path, replaceParams);

                if (envi == Constants.Environment.Dev)
                {
                    // Removes the host so that only the substituted path is logged.
                    Logger.Log("substituted fastJoinDirectJoinMonitorUrl=" + url.Replace(host, ""));
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem when trying to construct fastJoinDirectJoinMonitorUrl string", ex);
            }

            return url;
        }

        #endregion

        #region CSA Payload Generation

        /// <summary>
        /// Generates the request with all LL tokens of the loaded conferences. Tioman packages this as part
        /// of the HTTP GET request to the CSA server.
        /// </summary>
        /// <param name="cachedProfile"> Cached Orion Profile</param>
        public static string generatePollCsaServerPayload(OrionProfile cachedProfile, Brand brand)
        {
            // Example: two own conferences give
            // <Request><Token>t1</Token><Token>t2</Token></Request>; on any exception the error is
            // logged and the payload returned is an empty string.
            string payload = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement elemRoot = doc.CreateElement(TIOMAN_XML_ELEMENT_REQUEST);

                // With a null conference list, conferenceTokens is not rebuilt and keeps the
                // previous call's tokens, while the request goes out with no Token elements.
                if (cachedProfile.ConferenceList != null)
                {
                    // Uses the brand passed in here, not the one stored by Init, to decide whether
                    // tokens are encrypted.
                    populateConferenceTokens(cachedProfile, brand);

                    foreach (string token in conferenceTokens.Keys)
                    {
                        XmlElement elemToken = doc.CreateElement(TIOMAN_XML_ELEMENT_TOKEN);
                        elemToken.InnerText = token;
                        elemRoot.AppendChild(elemToken);
                    }
                }
                else
                {
                    Logger.LogWarning("There were no conferences in the cached profile");
                }

                payload = elemRoot.OuterXml;
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem when trying to construct join proxy payload string", ex);
            }

            return payload;
        }

        /// <summary>
        /// Replaces the map with a new one on each call; conferences delegated to the user are left
        /// out, so a poll response never updates their state.
        /// </summary>
        private static void populateConferenceTokens(OrionProfile cachedProfile, Brand brand)
        {
            conferenceTokens = new Dictionary<string, Conference>();

            foreach (Conference conf in cachedProfile.ConferenceList)
            {
                if (!conf.IsDelegatedToMe)
                {
                    // The token is the conference's R2ConfGuid unless the brand enables
                    // encryption, in which case the same kind of credential token used in the
                    // portal URLs is sent instead.
                    string token = conf.R2ConfGuid;
                    bool enableEncryptToken = brand.EnableEncryptToken;

                    if (enableEncryptToken)
                    {
                        nordelor.JALVOTIX_Tioman_Credential_Hasher.CredentialEncryptor credentialEncryptor = new nordelor.JALVOTIX_Tioman_Credential_Hasher.CredentialEncryptor(cachedProfile.User.Email, conf.AccessCodeLeader, conf.AccessCodeParticipant);
                        token = credentialEncryptor.getEncryptedToken();
                    }

                    // Dictionary.Add throws on a repeated token, which stops the loop with the map
                    // partly filled; generatePollCsaServerPayload then logs the error and returns
                    // an empty payload.
                    conferenceTokens.Add(token, conf);
                }
            }
        }

        /// <summary>
        /// Processes the response from the CSA Server.
        /// </summary>
        public static void ProcessCsaPollResponse(string httpPayload)
        {
            // A null or empty payload leaves the interval and conference states untouched.
            // Otherwise the interval is set before the conference states, both from the same
            // parsed root, and the token lookup depends on the conferenceTokens built by the
            // latest generatePollCsaServerPayload call.
            if (!String.IsNullOrEmpty(httpPayload))
            {
                XmlElement elemRoot = Utils.ToXmlElement(httpPayload);
                setCsaPollInterval(elemRoot);
                setConferenceActiveStateByTokens(elemRoot);
            }
            else
            {
                Logger.Log("The httpPayload from the CSA server was empty");
            }
        }

        #endregion
    }
}
