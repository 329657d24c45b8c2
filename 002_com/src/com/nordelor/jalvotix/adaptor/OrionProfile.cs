/*
 * Turns an XML profile payload into a typed, read-only view of a user's profile, and also supplies
 * shared status-only instances for outcomes where no parsed profile exists. The string constructor
 * parses the document once. It reads the status fields and builds the partner, account, user,
 * client-pack and user-cap objects. From those it then derives the delegate flag, the conference
 * list, the filtered invite templates, the join-from list, the preferred country and language
 * codes, and the server list. Later steps read settings from objects built earlier, so the order
 * of the steps matters. Parsing also resets a static cache on Conference that every conference
 * shares.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
    public class OrionProfile
    {
        /// <summary>
        /// Negative codes for outcomes that have no parsed profile; each value is distinct so
        /// callers can switch on Status, and -1 doubles as the status of an unparsed or failed
        /// payload.
        /// </summary>
        private const int noResponseStatus = -1;
        private const int forceLoginStatus = -2;
        private const int noServerNamesStatus = -3;
        private const int noUserInResponseStatus = -4;
        private const int noR2UserGuidInResponseStatus = -5;
        private const int noConferencesInProfileStatus = -7;
        private const int miscErrorCannotLoginStatus = -6;
        private const int connectFailureStatus = -9;
        private const int timeoutStatus = -8;
        private const int webExceptionStatus = -10;
        private const int profileRefreshTooSoonStatus = -11;
        private const int versionNotSupportedStatus = -12;
        private const int delegateDownLoadProblemStatus = -13;
        private const int ssoAutoProvInProgressStatus = -14;

        /// <summary>
        /// One shared instance per code above, built through the int constructor; every caller that
        /// asks for, say, Timeout gets the same object, so its lists and delegate properties are
        /// shared as well.
        /// </summary>
        private static OrionProfile noResponse = new OrionProfile(noResponseStatus);
        private static OrionProfile forceLogin = new OrionProfile(forceLoginStatus);
        private static OrionProfile noServerNames = new OrionProfile(noServerNamesStatus);
        private static OrionProfile noUserInResponse = new OrionProfile(noUserInResponseStatus);
        private static OrionProfile noR2UserGuidInResponse = new OrionProfile(noR2UserGuidInResponseStatus);
        private static OrionProfile noConferencesInProfile = new OrionProfile(noConferencesInProfileStatus);
        private static OrionProfile miscErrorCannotLogin = new OrionProfile(miscErrorCannotLoginStatus);
        private static OrionProfile connectFailure = new OrionProfile(connectFailureStatus);
        private static OrionProfile timeout = new OrionProfile(timeoutStatus);
        private static OrionProfile webException = new OrionProfile(webExceptionStatus);
        private static OrionProfile profileRefreshTooSoon = new OrionProfile(profileRefreshTooSoonStatus);
        private static OrionProfile versionNotSupported = new OrionProfile(versionNotSupportedStatus);
        private static OrionProfile delegateDownLoadProblem = new OrionProfile(delegateDownLoadProblemStatus);
        private static OrionProfile ssoAutoProvInProgress = new OrionProfile(ssoAutoProvInProgressStatus);

        /// <summary>
        /// Kept exactly as given, even when parsing later fails.
        /// </summary>
        private string httpPayload = string.Empty;
        /// <summary>
        /// Stays -1 unless a STATUS value is parsed; the constructor's catch also forces it back to
        /// -1.
        /// </summary>
        private int status = noResponseStatus;
        private string statusMsg = string.Empty;
        private string externalIpAddress = string.Empty;

        private string txid = string.Empty;

        // bits of the profile i'll be using
        private Partner partner;
        private Account account;
        private User user;
        private XpClientPack xpClientPack;
        private XpUserCap xpUserCap;

        private List<Conference> conferenceList = new List<Conference>();
        private List<InviteTemplate> inviteTemplateList = new List<InviteTemplate>();
        /// <summary>
        /// Keys compare case-insensitively, so en and EN add to one count.
        /// </summary>
        private Dictionary<string, int> inviteTemplateCountByLanguage = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
        private List<JoinFrom> joinFromList = new List<JoinFrom>();
        private List<string> serverList = new List<string>();
        private string mostSpecificIso3166_3 = string.Empty;
        private string mostSpecificIetfRfc4646 = string.Empty;
        private string lastRefreshTs = string.Empty;
        private int delegatesAllowed = 0;
        /// <summary>
        /// Not filled by parsing; it stays NoResponse until a caller sets DelegateList.
        /// </summary>
        private OrionUserDelegateList delegateList = OrionUserDelegateList.NoResponse;
        /// <summary>
        /// Likewise left empty by parsing and replaced only through the setter.
        /// </summary>
        private List<OrionProfile> delegateProfileList = new List<OrionProfile>();

        public string HttpPayload {
            get { return httpPayload; }
        }
        public int Status {
            get { return status; }
        }
        public string StatusMsg {
            get { return statusMsg; }
        }
        public string ExternalIpAddress {
            get { return externalIpAddress; }
        }
        public string Txid {
            get { return txid; }
        }
        public Partner Partner {
            get { return partner; }
        }
        public Account Account {
            get { return account; }
        }
        public User User {
            get { return user; }
        }
        public XpClientPack XpClientPack {
            get { return xpClientPack; }
        }
        public XpUserCap XpUserCap {
            get { return xpUserCap; }
        }
        public List<Conference> ConferenceList {
            get { return conferenceList; }
        }
        public List<InviteTemplate> InviteTemplateList {
            get { return inviteTemplateList; }
        }
        public Dictionary<string, int> InviteTemplateCountByLanguage {
            get { return inviteTemplateCountByLanguage; }
        }
        public List<JoinFrom> JoinFromList {
            get { return joinFromList; }
        }
        public List<string> ServerList {
            get { return serverList; }
        }
        public string MostSpecificIso3166_3 {
            get { return mostSpecificIso3166_3; }
        }
        public string MostSpecificIetfRfc4646 {
            get { return mostSpecificIetfRfc4646; }
        }
        public string LastRefreshTs {
            get { return lastRefreshTs; }
        }
        /// <summary>
        /// True only when ALLOW_DELEGATES was exactly 1; 0, 2, a missing setting or a null pack all
        /// give false.
        /// </summary>
        public bool IsDelegatesAllowed {
            get { return (delegatesAllowed == 1) ? true : false; }
        }
        public OrionUserDelegateList DelegateList {
            get { return delegateList; }
            set { delegateList = value; }
        }
        public List<OrionProfile> DelegateProfileList {
            get { return delegateProfileList; }
            set { delegateProfileList = value; }
        }

        /// <summary>
        /// A null or empty payload skips parsing, which leaves status at -1 and Partner, Account,
        /// User, XpClientPack and XpUserCap null.
        /// </summary>
        public OrionProfile(string httpPayload) {
            try {
                this.httpPayload = httpPayload;
                if (!String.IsNullOrEmpty(httpPayload))
                {
                    XmlElement rootElement = Utils.ToXmlElement(this.httpPayload);
                    string[] tokens = new string[] { };
                    XmlElement profileXmlElement = OrionXmlHelper.GetObjectElement(rootElement, tokens);
                    // A missing STATUS falls back to -1, the same code as no response.
                    status = OrionXmlHelper.GetSubAttributeElementIntValue(profileXmlElement, "STATUS", noResponseStatus);
                    statusMsg = OrionXmlHelper.GetSubAttributeElementStringValue(profileXmlElement, "STATUSMSG");
                    externalIpAddress = OrionXmlHelper.GetSubAttributeElementStringValue(profileXmlElement, "EXTERNAL_IP_ADDRESS");
                    txid = OrionXmlHelper.GetSubAttributeElementStringValue(profileXmlElement, "TXID");
                    lastRefreshTs = OrionXmlHelper.GetSubAttributeElementStringValue(profileXmlElement, "____LAST_REFRESH_TS");
                    
                    // objects
                    partner = new Partner(rootElement);
                    account = new Account(rootElement);
                    user = new User(rootElement);
                    xpClientPack = new XpClientPack(rootElement);
                    xpUserCap = new XpUserCap(rootElement);

                    // Must run after xpClientPack is built, because it reads ALLOW_DELEGATES from
                    // it; the steps below likewise read User, Account and XpClientPack.
                    parseIsDelegatesAllowed();

                    // The conference step reads User for the owner fields; the country step must
                    // come before setServerList, which builds its country-specific keys from the
                    // result.
                    parseConferenceList(rootElement, xpClientPack);
                    parseInviteTemplateList(rootElement);
                    parseJoinFromList(rootElement);
                    setMostSpecificIso3166_3();
                    setMostSpecificIetfRfc4646();
                    setServerList();
                }
            } catch (Exception e) {
                // Any exception from any step lands here: fields already filled keep their values,
                // later ones stay at their defaults, and status is forced to -1 so the profile
                // reads as no response.
                Logger.LogException("Problem creating an OrionProfile from the httpPayload", e);
                status = OrionProfile.noResponseStatus;
            }
        }

        // this allows me to create one whose status i want to set
        public OrionProfile(int status) {
            // Only status is set; strings stay empty, lists stay empty, and Partner, Account,
            // User, XpClientPack and XpUserCap return null.
            this.status = status;
        }

        // NoResponse singleton, used when i want to create an OrionProfile to return when
        // i'm returning from a function that returns an OrionProfile and Orion's not returned anything.
        public static OrionProfile NoResponse
        {
            get { return noResponse; }
        }

        // ForceLogin singleton, returned from a function that returns an OrionProfile
        // when a forced login is required.
        public static OrionProfile ForceLogin
        {
            get { return forceLogin; }
        }

        public static OrionProfile NoServerNames
        {
            get { return noServerNames; }
        }

        public static OrionProfile NoUserInResponse
        {
            get { return noUserInResponse; }
        }

        public static OrionProfile NoR2UserGuidInResponse
        {
            get { return noR2UserGuidInResponse; }
        }

        public static OrionProfile NoConferencesInProfile
        {
            get { return noConferencesInProfile; }
        }

        public static OrionProfile MiscErrorCannotLogin
        {
            get { return miscErrorCannotLogin; }
        }

        public static OrionProfile ConnectFailure
        {
            get { return connectFailure; }
        }

        public static OrionProfile Timeout
        {
            get { return timeout; }
        }

        public static OrionProfile WebException
        {
            get { return webException; }
        }

        public static OrionProfile ProfileRefreshTooSoon
        {
            get { return profileRefreshTooSoon; }
        }

        public static OrionProfile VersionNotSupported
        {
            get { return versionNotSupported; }
        }

        public static OrionProfile DelegateDownloadProblem
        {
            get { return delegateDownLoadProblem; }
        }

        public static OrionProfile SsoAutoProvInProgress
        {
            get { return ssoAutoProvInProgress; }
        }
        
        /// <summary>
        /// When the pack is null the flag stays 0, so delegates are not allowed.
        /// </summary>
        private void parseIsDelegatesAllowed() {
            if (this.xpClientPack != null) {
                delegatesAllowed = this.xpClientPack.GetOverridableIntValue("ALLOW_DELEGATES", 0);
            }
        }

        /// <summary>
        /// Builds one Conference per index and then overlays the per-conference hide-dial-in
        /// choices saved in AppSettings.ConfHideAllDNRsChecked. That setting is a comma list of
        /// guid=state pairs; e.g. "g1=True,g2=False,g3=x" hides dial-ins for g1, shows them for g2,
        /// and gives g3 the profile-wide default.
        /// </summary>
        private void parseConferenceList(XmlElement profileXmlElement, XpClientPack xpClientPack)
        {
            int numberOfConferences = Conference.ParseConferenceCount(profileXmlElement);
			Conference conference = null;

			// The static cache on Conference is replaced on every parse, so entries from an
			// earlier profile do not survive.
			conferenceList = new List<Conference>(numberOfConferences);
			
			// Initialize CachedConferenceHideAllDialinsState
			Conference.CachedConferenceHideAllDialinsState = new Dictionary<string, string>();

			// This is the profile-wide default: a value of 1 hides dial-in numbers on every
			// conference and any other value shows them. Saved per-conference choices below can
			// override it.
			bool hideAllPersonalDialInNumbers = (1 == xpClientPack.GetOverridableIntValue("HIDE_ALL_DIALIN_NUMBERS", 0)) ? true : false;
            // With no conferences, the saved choices are never read, so the static cache stays
            // empty.
            if (numberOfConferences > 0)
            {
                // get the list of conferences
                for (int conferenceIndex = 1; conferenceIndex <= numberOfConferences; conferenceIndex++)
                {
                    // Indexes run from 1 up to and including the count.
                    conference = new Conference(profileXmlElement, conferenceIndex);
					// Reads the User property, so user must already be built; a null user throws
					// here and the constructor's catch sets status -1.
					conference.OwnerDisplayName = User.DisplayNameUser;
					conference.OwnerR2UserGuid = User.R2UserGuid;
					conference.HideDialInNumbers = hideAllPersonalDialInNumbers;

                    conferenceList.Add(conference);
                }

				// See if user had checked HideDialInBox for any conferences, if so restore their state if the conference exists.
				string[] conferenceDisplayGuidAndHideDialInStateCsv = AppSettings.ConfHideAllDNRsChecked.Split(new char[] {','});
				if (conferenceDisplayGuidAndHideDialInStateCsv.Length > 0)
				{
					for (int i = 0; i < conferenceDisplayGuidAndHideDialInStateCsv.Length; i++)
					{
						string cachedConference = conferenceDisplayGuidAndHideDialInStateCsv[i];
						if (cachedConference != null && cachedConference.Length > 0)
						{
							// Only the first two parts are used: an entry without '=' is skipped,
							// and any text after a second '=' is ignored.
							string[] GuidAndHideDialInState = conferenceDisplayGuidAndHideDialInStateCsv[i].Split(new char[] {'='});
							if (GuidAndHideDialInState.Length > 1)
							{
								string cachedR2ConfGuid = GuidAndHideDialInState[0];
								string cachedHideDialInState = GuidAndHideDialInState[1]; 
								// Every well-formed entry is cached, even when no conference here
								// has that guid. A guid listed twice makes Add throw, and the
								// constructor's catch then turns that into status -1.
								Conference.CachedConferenceHideAllDialinsState.Add(cachedR2ConfGuid, cachedHideDialInState); 
								Conference c = conferenceList.Find(delegate(Conference existingConference) { return existingConference.R2ConfGuid == cachedR2ConfGuid; });
                                if (c != null)
                                {
                                    // The match is case-sensitive: only exactly "True" or "False"
                                    // overrides, and any other text falls back to the profile-wide
                                    // default.
                                    c.HideDialInNumbers = (cachedHideDialInState == "True") ? true : ((cachedHideDialInState == "False") ? false : hideAllPersonalDialInNumbers);
                                }
								
							}
						}
					}
				}
            }
        }

        /// <summary>
        /// Keeps only templates whose language appears in INVITE_TEMPLATE_LANGUAGE_CSV_LIST, or all
        /// of them when that list is empty, and counts the kept templates per parent language. If
        /// the filter drops every template, one en-US template is substituted.
        /// </summary>
        private void parseInviteTemplateList(XmlElement profileXmlElement)
        {
            int numberOfInviteTemplates = InviteTemplate.ParseInviteTemplateCount(profileXmlElement);

            Logger.Log("profile contains " + numberOfInviteTemplates + " invite templates before filtering");

            //
            //  the invite template list is filtered by language using the PAU Template Filter INVITE_TEMPLATE_LANGUAGE_CSV_LIST
            //      if this filter is not set (empty list) then accept all templates
            //      otherwise accept only templates whose language is in the CSV filter list
            //

            this.inviteTemplateList = new List<InviteTemplate>(numberOfInviteTemplates);

            // Replaced here so the counts reflect only this parse.
            this.inviteTemplateCountByLanguage = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);

            // use PAU Template Filter INVITE_TEMPLATE_LANGUAGE_CSV_LIST as the filter
            string inviteTemplateLanguageCsvList = this.XpClientPack.GetOverridableStringValue("INVITE_TEMPLATE_LANGUAGE_CSV_LIST", String.Empty);
            inviteTemplateLanguageCsvList = Utils.NonNullNoSpacesString(inviteTemplateLanguageCsvList);

            Logger.Log("inviteTemplateLanguageCsvList=" + inviteTemplateLanguageCsvList);

            // RemoveEmptyEntries drops blanks, so an empty setting or ",," yields no languages and
            // turns the filter off; e.g. "en-US,fr-FR" accepts just those two tags.
            string[] templateLanguagesToAcceptArray = inviteTemplateLanguageCsvList.Split(
                    new string[] { ","},
                    StringSplitOptions.RemoveEmptyEntries);

            HashSet<string> templateLanguagesToAccept = new HashSet<string>(templateLanguagesToAcceptArray, StringComparer.InvariantCultureIgnoreCase);
            Logger.Log("templateLanguagesToAccept=" + String.Join(",", templateLanguagesToAccept));

            bool isFilterSet = false;
            if (0 < templateLanguagesToAccept.Count)
            {
                isFilterSet = true;
            }

            Logger.Log("isFilterSet=" + isFilterSet);

            if (numberOfInviteTemplates > 0)
            {
                // get the list of inviteTemplates
                for (int inviteTemplateIndex = 1;
                    inviteTemplateIndex <= numberOfInviteTemplates; inviteTemplateIndex++)
                {
                    InviteTemplate baseInviteTemplate = new InviteTemplate(
                        profileXmlElement, inviteTemplateIndex, this.XpClientPack);

                    Logger.Log("processing template " + inviteTemplateIndex + " of " + numberOfInviteTemplates +
                        " (" + baseInviteTemplate.IetfRfc4646 + ")");

                    // Uses the set's case-insensitive comparer, so a template tagged en-us matches
                    // en-US in the filter.
                    if (!isFilterSet || templateLanguagesToAccept.Contains(baseInviteTemplate.IetfRfc4646))
                    {
                        Logger.Log("template " + inviteTemplateIndex + " (" + baseInviteTemplate.IetfRfc4646 + ") - " +
                            "will be shown in the UI");

                        this.inviteTemplateList.Add(baseInviteTemplate);

                        string languageVariant = baseInviteTemplate.IetfRfc4646;
                        string parentLanguageName = Utils.ParentCultureName(languageVariant);

                        Logger.Log("processing template " + inviteTemplateIndex + 
                            " (" + baseInviteTemplate.IetfRfc4646 + "): " +
                            "parentLanguageName=" + parentLanguageName);

                        // Both branches leave languageVariant equal to the parent name, so counts
                        // are always keyed by the parent; e.g. if Utils.ParentCultureName maps
                        // en-US and en-GB to en, both add to the en count.
                        if (languageVariant != parentLanguageName)
                        {
                            languageVariant = parentLanguageName;
                        }

                        // A template whose parent name is empty stays in the list but is not
                        // counted.
                        if (String.Empty != languageVariant)
                        {
                            if (this.inviteTemplateCountByLanguage.ContainsKey(languageVariant))
                            {
                                this.inviteTemplateCountByLanguage[languageVariant] =
                                    this.inviteTemplateCountByLanguage[languageVariant] + 1;
                            }
                            else
                            {
                                this.inviteTemplateCountByLanguage.Add(languageVariant, 1);
                            }
                        }
                    }
                    else
                    {
                        Logger.Log("template " + inviteTemplateIndex + " (" + baseInviteTemplate.IetfRfc4646 + ") - " +
                            "ignored");
                    }
                }

                Logger.Log("filtered invite template list has " + this.inviteTemplateList.Count + " entries");

                foreach (string key in this.inviteTemplateCountByLanguage.Keys)
                {
                    Logger.Log("for language: " + key + " there are " + 
                        this.inviteTemplateCountByLanguage[key] + " templates");
                }

                // Reached only when a filter is set and no template matched, since an unset filter
                // keeps every template.
                if (this.inviteTemplateList.Count == 0)
                {
                    //
                    //  default fallback - pick an en-US template and use it
                    //
                    InviteTemplate englishInviteTemplate = null;
                    // Templates are rebuilt from the XML rather than reused, and the first one
                    // tagged en-US in any case wins.
                    for (int inviteTemplateIndex = 1; 
                        inviteTemplateIndex <= numberOfInviteTemplates; inviteTemplateIndex++)
                    {
                        InviteTemplate substituteInviteTemplate = new InviteTemplate(
                            profileXmlElement, inviteTemplateIndex, this.XpClientPack);
                        if (substituteInviteTemplate.IetfRfc4646.Equals("en-US", StringComparison.InvariantCultureIgnoreCase))
                        {
                            englishInviteTemplate = substituteInviteTemplate;
                            break;
                        }
                    }

                    if (englishInviteTemplate != null)
                    {
                        // The fallback template is not added to the per-language counts.
                        inviteTemplateList.Add(englishInviteTemplate);
                        Logger.Log("added a " + englishInviteTemplate.IetfRfc4646 +
                            " template as default fallback because otherwise the list was empty");
                    }
                    else
                    {
                        // The list stays empty in this case and parsing carries on.
                        Logger.LogWarning("Exception:  the filtered invite template list is empty and no template can be found " +
                            "in the default fallback language (en-US).  Check the PAU template filter " +
                            "INVITE_TEMPLATE_LANGUAGE_CSV_LIST and the list of templates availble to this user");
                    }
                }
            }
        }

        private void parseJoinFromList(XmlElement profileXmlElement)
        {
            // Builds one JoinFrom per index from 1 to the count; a count of 0 leaves an empty
            // list.
            int numberOfJoinFroms = JoinFrom.ParseJoinFromCount(profileXmlElement);

            joinFromList = new List<JoinFrom>(numberOfJoinFroms);

            if (numberOfJoinFroms > 0)
            {
                // get the list of joinFroms
                for (int joinFromIndex = 1; joinFromIndex <= numberOfJoinFroms; joinFromIndex++)
                {
                    JoinFrom joinFrom = new JoinFrom(profileXmlElement, joinFromIndex);

                    joinFromList.Add(joinFrom);
                }
            }
        }


        private void setMostSpecificIso3166_3()
        {
            // The user's country wins; the account's value is used only when the user's is exactly
            // empty.
            if (string.Empty == this.User.Iso3166_3)
            {
                mostSpecificIso3166_3 = this.Account.Iso3166_3;
            }
            else
            {
                mostSpecificIso3166_3 = this.User.Iso3166_3;
            }

            Logger.Log("mostSpecificIso3166_3=" + mostSpecificIso3166_3);
        }

        private void setMostSpecificIetfRfc4646()
        {
            // Same rule for language: the user's tag unless it is empty, otherwise the account
            // default.
            if (string.Empty == this.User.IetfRfc4646)
            {
                mostSpecificIetfRfc4646 = this.Account.AccountDefaultIetfRfc4646;
            }
            else
            {
                mostSpecificIetfRfc4646 = this.User.IetfRfc4646;
            }

            Logger.Log("mostSpecificIetfRfc4646=" + mostSpecificIetfRfc4646);
        }

        /// <summary>
        /// Builds at most two entries, primary first and backup second. For each one, the
        /// country-specific key is tried first; e.g. with country USA it reads ORION_PRIMARY:USA
        /// and falls back to ORION_PRIMARY only when that value is null or empty. Relies on
        /// mostSpecificIso3166_3 having been set beforehand.
        /// </summary>
        private void setServerList() {
            bool addedAPrimaryServer = false;
            bool addedASecondaryServer = false;

            // Replaced rather than appended to, so the list holds only this profile's servers.
            serverList = new List<string>();

            //
            // ORION_PRIMARY server: try with country code first
            //
            if (string.Empty != mostSpecificIso3166_3)
            {
                addedAPrimaryServer = addServerToList("ORION_PRIMARY:" + mostSpecificIso3166_3);
            }

            if (!addedAPrimaryServer)
            {
                // if we didn't add the country code, either because i didn't have one or it wasn't there, do the one w/o the country
                addServerToList("ORION_PRIMARY");
            }

            //
            // ORION_SECONDARY server: try with country code first
            //
            if (string.Empty != mostSpecificIso3166_3)
            {
                addedASecondaryServer = addServerToList("ORION_BACKUP:" + mostSpecificIso3166_3);
            }

            if (!addedASecondaryServer)
            {
                // if we didn't add the country code, either because i didn't have one or it wasn't there, do the one w/o the country
                addServerToList("ORION_BACKUP");
            }
        }


        /// <summary>
        /// adds a server name to the serverList, if it's available in the orion profile
        /// </summary>
        private bool addServerToList(string key)
        {
            bool addedServer = false;
            
            string value = this.XpClientPack.GetOverridableStringValue(key, string.Empty);

            // A null or empty value is skipped and reports false, which makes setServerList retry
            // with the key that has no country.
            if (!String.IsNullOrEmpty(value))
            {
                serverList.Add(value);

                addedServer = true;
            }
            
            return addedServer;
        }
    }
}
