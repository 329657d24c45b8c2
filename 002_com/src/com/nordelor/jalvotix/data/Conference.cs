/*
 * Conference holds one conference read from a profile XML element, sorts its dial-in numbers into
 * three pools, and builds invite texts, dial-in lists and a participant fastjoin URL from that
 * data. The constructor reads everything once, including LongDescription, so later changes to the
 * labels or selections do not change what it loaded. Invite text methods all pick a template
 * through getInviteTemplate, and each except SnipTagIsAvailable logs any failure and returns an
 * empty string. Per-conference checkbox states are stored in AppSettings as comma-separated
 * "key=value" strings. Static dictionaries keyed by R2ConfGuid hold runtime state shared by every
 * instance.
 */
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System;
using System.Globalization;

namespace com.nordelor.jalvotix.data
{
	/// <summary>
	/// Instance members describe one conference; the static members below act as process-wide
	/// caches keyed by R2ConfGuid, so two Conference objects with the same R2ConfGuid share those
	/// cache entries.
	/// </summary>
	public class Conference
	{
		/// <summary>
		/// These defaults are read by the constructor to build longDescription, so assigning
		/// LabelLeader or LabelParticipant after construction does not change LongDescription.
		/// </summary>
		private string    labelLeader = "leader";
		private string    labelParticipant = "participant";
		private string    fastjoinHoverText;
		/// <summary>
		/// IsBtWebjoinLinkEnabled returns this when the conference has no saved entry, and also
		/// writes it into AppSettings as that conference's new entry.
		/// </summary>
		private const bool defaultBtWebJoinLinkCheckedStatus = false;

		/// <summary>
		/// Element names for paths into the profile XML; CONFERENCE_COUNT is read as a
		/// sub-attribute of the CC element by ParseConferenceCount.
		/// </summary>
		private class ConferenceElements
		{
			public static string ELEM_CC         = "CC";
			public static string CONFERENCE_COUNT = "_CONFERENCE_COUNT";
			public static string ELEM_CONF       = "CONF";
		}

		/// <summary>
		/// Sub-attribute names under one CONF element; the constructor reads each into the field of
		/// matching name.
		/// </summary>
		private class ConferenceAttributeToXmlProfile
		{
			public static string ACCESSCODE_LEADER			= "ACCESSCODE_LEADER";
			public static string ACCESSCODE_PARTICIPANT		= "ACCESSCODE_PARTICIPANT";
			public static string CONFERENCE_NAME			= "CONFERENCE_NAME";
			public static string R2CONF_GUID				= "R2CONF_GUID";
			public static string VCF_UF1					= "VCF_UF1";
			public static string GUID_JOIN_LEADER			= "GUID_JOIN_LEADER";
			public static string GUID_JOIN_PARTICIPANT		= "GUID_JOIN_PARTICIPANT";
			public static string AG_L_JOIN					= "AG_L_JOIN";
			public static string DIALOUT_ALL				= "CONFERENCE_FEATURE_DIALOUT_ALL";
			public static string OUTLOOK_ADDIN_FULLCONTROL	= "CONFERENCE_FEATURE_OUTLOOK_ADDIN_FULLCONTROL";
			public static string DIALOUT_FASTJOIN			= "CONFERENCE_FEATURE_DIALOUT_FASTJOIN";
			public static string SHOW_FASTJOIN_LINK			= "CONFERENCE_FEATURE_SHOW_FASTJOIN_LINK";
			public static string DEFAULT_PROJECT_CODE		= "DEFAULT_PROJECT_CODE";
			public static string SHORTCODE_PARTICIPANT		= "SHORTCODE_PARTICIPANT";
		}

		/// <summary>
		/// Every field starts empty and stays empty when the constructor cannot find the CONF
		/// element, so readers see empty strings rather than null in that case.
		/// </summary>
		private string accessCodeLeader                     = string.Empty;
		private string accessCodeParticipant                = string.Empty;
		private string conferenceName                       = string.Empty;
		private string r2ConfGuid                           = string.Empty;
		private string vcfUf1                               = string.Empty;
		private string guidJoinLeader                       = string.Empty;
		private string guidJoinParticipant                  = string.Empty;
		private string agLJoin                              = string.Empty;
		private string dialoutAll                           = string.Empty;
		private string outlookAddinFullControl              = string.Empty;
		private string dialoutFastjoin                      = string.Empty;
		private string showFastjoinLink                     = string.Empty;
		private string defaultProjectCode                   = string.Empty;
		private string shortcodeParticant                   = string.Empty;
		/// <summary>
		/// Empty lists so the getters never return null; the constructor swaps in fresh lists once
		/// the CONF element is found.
		/// </summary>
		private List<DialIn> availableDialInList            = new List<DialIn>(0);
		private List<DialIn> defaultDialInList              = new List<DialIn>(0);
		private List<DialIn> primaryDialInList              = new List<DialIn>(0);
		private bool dialInDeleted;
		private string longDescription                      = string.Empty;
		/// <summary>
		/// The two default ids come from the first two primary-pool dial-ins at construction;
		/// primaryDialInId and secondaryDialInId are separate selections that callers set, and
		/// PrimaryDialInText may overwrite primaryDialInId.
		/// </summary>
		private string defaultPrimaryDialInId               = string.Empty;
		private string defaultSecondaryDialInId             = string.Empty;
		private string primaryDialInId                      = string.Empty;
		private string secondaryDialInId                    = string.Empty;
		private bool isDelegatedToMe;
		private bool isDelegatedLeaderCodeTagEnabled;
		private bool hideDialInNumbers;
		public string OwnerDisplayName                      = string.Empty;
		public string OwnerR2UserGuid                       = string.Empty;
		/// <summary>
		/// getInviteTemplate tries this culture name first when choosing a template.
		/// </summary>
		private string selectedCultureName                  = System.Globalization.CultureInfo.InvariantCulture.Name;
		/// <summary>
		/// Reads the _CONFERENCE_COUNT sub-attribute under CC, returning 0 when it cannot be read,
		/// which callers can use as the upper bound of the conference index passed to the
		/// constructor.
		/// </summary>
		public static int ParseConferenceCount( XmlElement profileXmlElement )
		{
			string[]   profilePath           = { ConferenceElements.ELEM_CC };
			XmlElement confCcXmlElement      = OrionXmlHelper.GetObjectElement( profileXmlElement, profilePath );
			int        conferenceCount       = OrionXmlHelper.GetSubAttributeElementIntValue( confCcXmlElement, ConferenceElements.CONFERENCE_COUNT, 0 );
			return conferenceCount;
		}

		public string LabelLeader {
			get { return labelLeader; }
			set { labelLeader = value; }
		}

		public string LabelParticipant {
			get { return labelParticipant; }
			set { labelParticipant = value; }
		}

		public string FastjoinHoverText {
			get { return fastjoinHoverText; }
			set { fastjoinHoverText = value; }
		}

		public string AccessCodeLeader {
			get { return accessCodeLeader; }
		}
			
		public string AccessCodeParticipant {
			get { return accessCodeParticipant; }
		}
			
		public string ConferenceName {
			get { return conferenceName; }
		}
			
		public string R2ConfGuid {
			get { return r2ConfGuid; }
		}

		public string VcfUf1 {
			get { return vcfUf1; }
		}

		public string GuidJoinLeader {
			get { return guidJoinLeader; }
		}
			
		public string GuidJoinParticipant {
			get { return guidJoinParticipant; }
		}
			
		public string AgLJoin {
			get { return agLJoin; }
		}
			
		public string DialoutAll {
			get { return dialoutAll; }
		}

		public string OutlookAddinFullControl {
			get { return outlookAddinFullControl; }
		}

		public string DialoutFastjoin {
			get { return dialoutFastjoin; }
		}

		public string ShowFastjoinLink {
			get { return showFastjoinLink; }
		}

		public string DefaultProjectCode {
			get { return defaultProjectCode; }
		}

		public string ShortcodeParticant {
			get { return shortcodeParticant; }
		}

		/// <summary>
		/// Returns the list field itself, so items a caller adds or removes change what
		/// DialInListText and the primary and secondary lookups see.
		/// </summary>
		public List<DialIn> AvailableDialInList {
			get { return availableDialInList; }
		}

		public List<DialIn> DefaultDialInList {
			get { return defaultDialInList; }
		}

		public List<DialIn> PrimaryDialInList {
			get { return primaryDialInList; }
		}

		public bool DialInDeleted {
			get { return dialInDeleted; }
			set { dialInDeleted = value; }
		}

		/// <summary>
		/// Built once in the constructor as name, newline, then leader and participant codes, for
		/// example "Team\nleader: 1234  participant: 5678"; it stays empty if the CONF element was
		/// missing.
		/// </summary>
		public string LongDescription {
			get {
				return longDescription;
			}
		}
			
		public string DefaultPrimaryDialInId {
			get { return defaultPrimaryDialInId; }
		}
			
		public string DefaultSecondaryDialInId {
			get { return defaultSecondaryDialInId; }
		}
			
		public string PrimaryDialInId {
			get { return primaryDialInId; }
			set { primaryDialInId = value; }
		}

		public string SecondaryDialInId {
			get { return secondaryDialInId; }
			set { secondaryDialInId = value; }
		}
			
		/// <summary>
		/// True only when the full-control feature value is exactly "1"; any other value, including
		/// empty, gives false.
		/// </summary>
		public bool AllowMonitor {
			get { return string.Equals(OutlookAddinFullControl, "1"); }
		}
			
		public bool IsDelegatedToMe {
			get { return isDelegatedToMe; }
			set { isDelegatedToMe = value; }
		}
			
		public bool IsDelegatedLeaderCodeTagEnabled {
			get { return isDelegatedLeaderCodeTagEnabled; }
			set { isDelegatedLeaderCodeTagEnabled = value; }
		}
			
		public bool HideDialInNumbers {
			get { return hideDialInNumbers; }
			set { hideDialInNumbers = value; }
		}

		/// <summary>
		/// String forms of a hide-all checkbox state, matching what bool.ToString produces.
		/// </summary>
		public const string HIDE_ALL_DIALIN_NUMBERS_CHECKED = "True";
		public const string HIDE_ALL_DIALIN_NUMBERS_UNCHECKED = "False";

		public string SelectedCultureName {
			get { return selectedCultureName; }
			set { selectedCultureName = value; }
		}

		/// <summary>
		/// Reads conference number conferenceIndex under CC, copies its sub-attributes into fields,
		/// then loads its dial-ins and derives the default ids; when the element is absent the
		/// object keeps all empty values.
		/// </summary>
		public Conference( XmlElement profileXmlElement, int conferenceIndex )
		{
			// Path segments are combined by OrionXmlHelper; the index is written into the element
			// name in brackets, like "CONF[2]".
			string[]   profileCcPath           = { ConferenceElements.ELEM_CC, "CONF[" + conferenceIndex + "]" };
			XmlElement confCcXmlElement        = OrionXmlHelper.GetObjectElement( profileXmlElement, profileCcPath );
			if (confCcXmlElement != null) {
				this.accessCodeLeader          = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.ACCESSCODE_LEADER          );
				this.accessCodeParticipant     = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.ACCESSCODE_PARTICIPANT     );
				this.conferenceName            = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.CONFERENCE_NAME                  );
				this.r2ConfGuid                = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.R2CONF_GUID                     );
				this.vcfUf1                    = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.VCF_UF1                         );
				this.guidJoinLeader            = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.GUID_JOIN_LEADER               );
				this.guidJoinParticipant       = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.GUID_JOIN_PARTICIPANT          );
				this.agLJoin                   = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.AG_L_JOIN                     );
				this.dialoutAll                = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.DIALOUT_ALL                  );
				this.outlookAddinFullControl   = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.OUTLOOK_ADDIN_FULLCONTROL     );
				this.dialoutFastjoin           = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.DIALOUT_FASTJOIN             );
				this.showFastjoinLink          = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.SHOW_FASTJOIN_LINK           );
				this.defaultProjectCode        = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.DEFAULT_PROJECT_CODE          );
				this.shortcodeParticant        = OrionXmlHelper.GetSubAttributeElementStringValue( confCcXmlElement, ConferenceAttributeToXmlProfile.SHORTCODE_PARTICIPANT          );

				//set the description for the first time
				this.longDescription = ConferenceName + "\n" + labelLeader + ": " + AccessCodeLeader + "  " + labelParticipant + ": " + accessCodeParticipant;

				//instantiate dialins
				int dialInCount = OrionXmlHelper.GetSubAttributeElementIntValue( confCcXmlElement, "_DIALIN_COUNT", 0 );
				// New lists replace the initial ones, so each constructed conference starts with
				// empty pools before the dial-ins are sorted.
				availableDialInList = new List<DialIn>();
				primaryDialInList = new List<DialIn>();
				defaultDialInList = new List<DialIn>();

				if (0 < dialInCount) {
					// Dial-in indexes run from 1 to the count inclusive; with _DIALIN_COUNT 3 the
					// paths end in DI[1], DI[2] and DI[3]. A count of 0 or a missing value skips
					// the loop.
					for ( int dnrIndex = 1; dnrIndex <= dialInCount; dnrIndex++ ) {
						string[]   dialInArrayString = { ConferenceElements.ELEM_CC, "CONF[" + conferenceIndex + "]", "DI[" + dnrIndex + "]" };
						XmlNode    dialInXmlElement  = OrionXmlHelper.GetObjectElement( profileXmlElement, dialInArrayString );
						DialIn     anotherDialInNumber = new DialIn( dialInXmlElement );
						// Each dial-in goes into exactly one pool by its type id, so one DI
						// element never appears in two lists.
						switch( anotherDialInNumber.DnrgTypeId ) {
							case DialIn.DNRG_TYPE_AVAILABLE_POOL:  availableDialInList.Add( anotherDialInNumber );   break;
							case DialIn.DNRG_TYPE_DEFAULT_POOL:  defaultDialInList.Add( anotherDialInNumber );     break;
							case DialIn.DNRG_TYPE_PRIMARY_POOL:  primaryDialInList.Add( anotherDialInNumber );     break;
							// A dial-in with any other type id is logged and kept in no list.
							default:   Logger.LogWarning( "Orion response contained DNR " + anotherDialInNumber.DnrVcfUf1 + " with unexpected DnrgTypeId=" + anotherDialInNumber.DnrgTypeId ); break;
						}
					}
				}

				//for any elements of Default dialins list, look for the same in availableDialInList, and set the IsInDefaultDialInList flag
				if (primaryDialInList.Count >= 1) {
					// The first and second primary-pool entries become the default primary and
					// secondary ids; with only one primary entry the secondary default stays
					// empty.
					defaultPrimaryDialInId = primaryDialInList[0].UfkDialin;
				}
				if (primaryDialInList.Count >= 2) {
					defaultSecondaryDialInId = primaryDialInList[1].UfkDialin;
				}
				// For each default-pool dial-in, every available-pool dial-in with the same
				// UfkDialin is flagged, so duplicates in the available pool are all marked.
				foreach( DialIn defaultDialIn in defaultDialInList )
				{
					List<DialIn> matchingAvailableDialInList = availableDialInList.FindAll(dialIn => dialIn.UfkDialin == defaultDialIn.UfkDialin);
					foreach( DialIn avialableDialIn in matchingAvailableDialInList ) {
						avialableDialIn.IsInDefaultDialInList = true;
					}						
				}	// end foreach defaultDialIn
			}	//end if cclement not null
		}
			
		/// <summary>
		/// Uses the format "{0}", which inserts each shown dial-in's text unchanged.
		/// </summary>
		public string DialInListText()
		{
			return DialInListText("{0}");
		}


		/// <summary>
		/// Joins the invite body text of available dial-ins whose SelectionStatus is the show
		/// value, one per line; with format "- {0}" and two shown items the result is "- A" newline
		/// "- B". Dial-ins in the other pools are never included, and the result is empty when none
		/// is shown.
		/// </summary>
		public string DialInListText( string dialinListFormat ) 
		{
			string dialinListText = string.Empty; 

			foreach( DialIn dialIn in availableDialInList )
			{
				if (dialIn.SelectionStatus == DialIn.DNR_SELECTION_STATUS_SHOW)
				{
					if ( !string.IsNullOrEmpty( dialinListText )) {
						dialinListText += Environment.NewLine;
					}
					// A format such as "{1}" makes string.Format throw; the text is then appended
					// raw, so one bad format does not drop the item.
					try {
						dialinListText += string.Format(dialinListFormat, dialIn.InviteBodyText);
					} catch (Exception e) {
						Logger.Log("caught an error when trying to format dialinListText, use without formatting instead. Error details: " + e.Message);
						dialinListText += dialIn.InviteBodyText;
					}
				}
			}
			return dialinListText;
		}
			
		/// <summary>
		/// Finds the selected primary dial-in in the available pool by UfkDialin and returns its
		/// subject text, or an empty string when the available pool is empty.
		/// </summary>
		public string PrimaryDialInText( bool indented )
		{
			string                       primaryDialInText = string.Empty; 
			DialIn                       primaryDialIn     = null;

			if (! string.IsNullOrEmpty( primaryDialInId )) 
			{
				primaryDialIn = AvailableDialInList.Find( dialIn => dialIn.UfkDialin == primaryDialInId );
			}
			// When no id is set or the id matches no available dial-in, the first available
			// dial-in is used instead.
			if (primaryDialIn == null && availableDialInList.Count > 0) 
			{
				primaryDialIn = availableDialInList[0];
				// Stores the fallback's id, so after this call PrimaryDialInId names the dial-in
				// actually used.
				primaryDialInId = primaryDialIn.UfkDialin;
			}

			if (primaryDialIn != null) 
			{
				primaryDialInText = primaryDialIn.InviteSubjectText( indented );
			}

			return primaryDialInText;
		}

		/// <summary>
		/// Unlike PrimaryDialInText there is no fallback: an empty or unmatched secondaryDialInId
		/// yields an empty string and leaves the id as it was.
		/// </summary>
		public string SecondaryDialInText( bool indented )
		{
			string                       secondaryDialInText = string.Empty; 
			DialIn                       secondaryDialIn     = null;

			if (! string.IsNullOrEmpty( secondaryDialInId )) 
			{
				secondaryDialIn = AvailableDialInList.Find( dialIn => dialIn.UfkDialin == secondaryDialInId );
			}

			if (secondaryDialIn != null) 
			{
				secondaryDialInText = secondaryDialIn.InviteSubjectText( indented );
			}

			return secondaryDialInText;
		}

		/// <summary>
		/// Returns the chosen template's body with this conference substituted in; no template or
		/// any exception gives an empty string after logging.
		/// </summary>
		public string InviteBodyText(List<InviteTemplate> inviteTemplateList) 
		{
			string inviteBodyText = string.Empty;

			try 
			{
				InviteTemplate template = getInviteTemplate(inviteTemplateList);
				if (template != null)
				{
					inviteBodyText = template.SubstitutedInviteBodyText(this);
				}
				else
				{
					Logger.LogWarning("No Invite Template can be found for conference " + r2ConfGuid);
				}
			} 
			catch (Exception ex)
			{
				Logger.LogException("Problem getting the invite body text for conference " + r2ConfGuid, ex);
			}

			return inviteBodyText;
		}

		/// <summary>
		/// A non-empty saved subject in AppSettings replaces the template's subject before
		/// substitution; an empty or missing saved subject leaves it as it is.
		/// </summary>
		private void replaceTemplateSubjectFromSettings(InviteTemplate inviteTemplate)
		{
			string savedTemplateSubject = AppSettings.SavedTemplateSubject;
			if (!string.IsNullOrEmpty(savedTemplateSubject))
			{
				inviteTemplate.TemplateSubject = savedTemplateSubject;
			}
		}

		/// <summary>
		/// Picks a template in three steps: exact IetfRfc4646 match on the selected culture, or on
		/// the current UI culture when none is selected; then defaultInviteTemplate; otherwise
		/// null.
		/// </summary>
		private InviteTemplate getInviteTemplate(List<InviteTemplate> inviteTemplateList) 
		{
			InviteTemplate inviteTemplate = null;
			string cultureName = string.Empty;

			string nonNullNoSpacesString = Utils.NonNullNoSpacesString(selectedCultureName);
			Logger.Log("for this conf, selectedCultureName=" + nonNullNoSpacesString);

			// The selected name is passed through Utils.NonNullNoSpacesString first, and only a
			// non-empty result counts as a selection.
			if (string.Empty != nonNullNoSpacesString)
			{
				cultureName = nonNullNoSpacesString;
			}
			else
			{
				cultureName = Utils.GetCurrentCultureInfo().Name;
				Logger.Log("selectedCultureName was not set, so falling back to detected JALVOTIX UI language of " + cultureName + " instead");
			}

			Logger.Log("getting invite template for " + cultureName);
			// Matching is exact string equality, so a template tagged with a different form of the
			// culture name does not match.
			inviteTemplate = inviteTemplateList.Find( item => item.IetfRfc4646 == cultureName );

			if (inviteTemplate == null)
			{
				Logger.LogWarning("unable to find invite template for '" + cultureName
					+ "' so attempting to find template in hardcoded default language instead ("
					+ DetectedUiCulture.FallBackLanguage.Name + ")");
				
				// Falls back when no template matches the culture; with one template in the list
				// that template is used whatever its language.
				inviteTemplate = defaultInviteTemplate( inviteTemplateList );
			}

			if (inviteTemplate == null)
			{
				Logger.LogWarning("unable to find any invite template, including any in the hardcoded default language, so returning null");
			}

			return inviteTemplate;
		}

		private CultureInfo getCultureInfo(string name)
		{
			CultureInfo		ci = DetectedUiCulture.FallBackLanguage ;

			try	
			{
				ci = CultureInfo.GetCultureInfo(name);
			} 
			catch (Exception ex) 
			{
				Logger.LogException("Caught exception when trying to instantiate CultureInfo for '" + name + "'", ex);
			}

			return ci;
		}

		/// <summary>
		/// With exactly one template it returns that one; otherwise it looks for the fallback
		/// language by name and returns null when that is absent or the list is empty.
		/// </summary>
		private static InviteTemplate defaultInviteTemplate( List<InviteTemplate> inviteTemplateList)
		{
			InviteTemplate inviteTemplate = null;

			if (1 == inviteTemplateList.Count) 
			{
				inviteTemplate = inviteTemplateList[0];
			}
			else
			{
				string RFC4646_en_us = DetectedUiCulture.FallBackLanguage.Name;
				inviteTemplate = inviteTemplateList.Find(item => item.IetfRfc4646 == RFC4646_en_us);
			}

			return inviteTemplate;
		}

		/// <summary>
		/// Returns the template subject as stored, with no saved-subject override and no
		/// substitution, or an empty string when no template is found or an exception is thrown.
		/// </summary>
		public string RawInviteSubject(List<InviteTemplate> inviteTemplateList)
		{
			string rawInviteSubject = string.Empty;
			try
			{
				InviteTemplate template = getInviteTemplate(inviteTemplateList);
				if (template != null)
				{
					rawInviteSubject = template.TemplateSubject;
				}
				else
				{
					Logger.LogWarning("No Invite Template can be found for conference " + r2ConfGuid);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Problem getting the invite subject line for conference " + r2ConfGuid, ex);
			}

			return rawInviteSubject;
		}


		/// <summary>
		/// Returns the subject after the saved-subject override and substitution for this
		/// conference; failures are logged and yield an empty string.
		/// </summary>
		public string InviteSubject(List<InviteTemplate> inviteTemplateList)
		{
			string inviteSubject = string.Empty;
			try
			{
				InviteTemplate template = getInviteTemplate(inviteTemplateList);
				if (template != null)
				{
					// The override must run before substitution so that the saved subject, not the
					// template's own, gets this conference's values.
					replaceTemplateSubjectFromSettings(template);

					inviteSubject = template.SubstitutedInviteSubject(this);
				}
				else
				{
					Logger.LogWarning("No Invite Template can be found for conference " + r2ConfGuid);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Problem getting the invite subject line for conference " + r2ConfGuid, ex);
			}

			return inviteSubject;
		}

		/// <summary>
		/// All three feature values must be exactly "1"; any other value, including empty, leaves
		/// the link off.
		/// </summary>
		public bool IsParticipantFastJoinLinkEnabled()
		{
			bool isFastjoinEnabled = false;

			if ( "1" == DialoutAll && "1" == DialoutFastjoin && "1" == ShowFastjoinLink)
			{
				isFastjoinEnabled = true;
			}

			return isFastjoinEnabled;
		}

		/// <summary>
		/// Builds the link as server base plus path, with "$pg" in the path replaced by
		/// ShortcodeParticant; base "B" and path "/j/$pg" with short code "42" give "B/j/42".
		/// </summary>
		public string ParticipantFastJoinUrl()
		{
			string fastjoinUrl = string.Empty;
			try
			{
				// Both values come from XpClientPack and default to an empty string when absent.
				string serverBase = XpClientPack.GetCachedOverridableStringValue( "FASTJOIN_SERVER_BASE", string.Empty );
				string pgPath = XpClientPack.GetCachedOverridableStringValue( "FASTJOIN_SHORTCODE_PARTICIPANT_URL", string.Empty );

				if (string.Empty != serverBase) {
					// Every "$pg" occurrence is replaced; a path with no "$pg" is appended
					// unchanged.
					pgPath = pgPath.Replace("$pg", this.ShortcodeParticant);
					fastjoinUrl = serverBase + pgPath;
				}
				else
				{
					Logger.LogWarning("There was no serverBase value in the XpCLientPack so could not construct the participant fastjoin link");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Caught exception when trying to construct participant fastjoin", ex);
			}

			return fastjoinUrl;
		}

		/// <summary>
		/// Reads this conference's saved checkbox state from a string like "g1=True,g2=False"; when
		/// absent it returns false and also appends "guid=False" to the setting, so calling this
		/// registers the conference.
		/// </summary>
		public bool IsBtWebjoinLinkEnabled()
		{
			bool savedStatusFound = false;
			bool savedStatus = false;

			try 
			{
				string confsAndCheckBoxValues = Utils.NonNullString(AppSettings.BtWebjoinLinkConfs);
				// RemoveEmptyEntries drops empty pieces, so a trailing or doubled comma adds no
				// entry.
				string[] splitList = confsAndCheckBoxValues.Split( new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
				if (splitList != null)
				{
					for (int i = 0; i < splitList.Length; i++) 
					{
						string confKeyValue = splitList[i];
						if (null != confKeyValue)
						{
							string[] splitItem = confKeyValue.Split( new string[] {"="}, StringSplitOptions.None);

							// The loop does not stop at the first match, so if a guid appears
							// twice the later entry wins.
							if (splitItem[0] == this.r2ConfGuid)
							{
								savedStatusFound = true;
								string statusAsString = splitItem[1];
								// Boolean.Parse accepts "True" or "False" in any letter case;
								// other text, or an entry with no "=" so that splitItem[1] does
								// not exist, throws and is caught below, skipping the registration
								// step.
								Boolean statusAsBoolean = Boolean.Parse(statusAsString);
								savedStatus = statusAsBoolean;
							}
						}
					}	//end for
				}

				// Only a conference with no entry is added, so repeated calls do not grow the
				// setting.
				if (!savedStatusFound)
				{
					savedStatus = defaultBtWebJoinLinkCheckedStatus;
					// The saved form uses bool.ToString, giving "True" or "False".
					string statusItem = this.r2ConfGuid + "=" + savedStatus.ToString();
					if (string.Empty == confsAndCheckBoxValues)
					{
						confsAndCheckBoxValues = statusItem;
					}
					else
					{
						confsAndCheckBoxValues = confsAndCheckBoxValues + "," + statusItem;
					}

					AppSettings.BtWebjoinLinkConfs = confsAndCheckBoxValues;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Caught exception when trying to read partner Webjoin link status from AppSettings for conf " + this.r2ConfGuid, ex);
			}

			return savedStatus;
		}

		/// <summary>
		/// Rewrites the setting with this conference's entry set to the new state; an entry must
		/// already exist, for example one added by IsBtWebjoinLinkEnabled, or nothing is saved and
		/// a warning is logged.
		/// </summary>
		public void SetBtWebjoinLinkCheckboxStatus(bool checkBoxStatus)
		{
			bool savedStatusFound = false;

			try 
			{
				string confsAndCheckBoxValues = Utils.NonNullString(AppSettings.BtWebjoinLinkConfs);
				string[] splitList = confsAndCheckBoxValues.Split( new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
				string updatedEntireString = string.Empty;
								if (splitList != null)
				{
					for (int i = 0; i < splitList.Length; i++) 
					{
						string confKeyValue = splitList[i];
						if (null != confKeyValue)
						{
							string[] splitItem = confKeyValue.Split( new string[] {"="}, StringSplitOptions.None);

							// Every entry whose key equals R2ConfGuid is rewritten; other entries
							// are copied unchanged in their original order.
							if (splitItem[0] == this.r2ConfGuid)
							{
								savedStatusFound = true;
								string newStatus = checkBoxStatus.ToString();
								confKeyValue = splitItem[0] + "=" + newStatus;
							}
							// Entries are rejoined with commas, and empty pieces removed by the
							// split are not restored.
							if (string.Empty == updatedEntireString)
							{
								updatedEntireString = confKeyValue;								
							}
							else 
							{
								updatedEntireString = updatedEntireString + "," + confKeyValue;
							}
						}
					}	//end for
				}
				// The setting is written only when a match was found, so an unknown conference
				// cannot add itself here.
				if (savedStatusFound)
				{
					AppSettings.BtWebjoinLinkConfs = updatedEntireString;
				}
				else 
				{
					Logger.LogWarning("Could not find conference within partner Webjoin link settings in AppSettings");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Caught exception when trying to save partner Webjoin link status to AppSettings for conf " + this.r2ConfGuid, ex);
			}
		}

		//for record and replay START for tags <<SNIP_START>> and <<SNIP_STOP>>in invite templates

		public bool SnipTagIsAvailable(List<InviteTemplate> inviteTemplateList) 
		{
			// True when the raw template body has both markers, in any order; no template gives
			// false. This method has no try block, so an exception from the template lookup
			// reaches the caller.
			bool snipTagExists = false;
			InviteTemplate template = getInviteTemplate(inviteTemplateList);

			if (template != null)
			{
				string inviteBodyText = template.TemplateBody;
				if (inviteBodyText.Contains("<<SNIP_START>>") && inviteBodyText.Contains("<<SNIP_STOP>>"))
				{
					snipTagExists = true;
				}
			}

			return snipTagExists;
		}

		/// <summary>
		/// Returns the cached active flag for this conference; on a miss it stores false and
		/// returns false, and a null conference returns false without touching the cache.
		/// </summary>
		public static bool GetCachedConferenceActiveState(Conference conference)
		{
			bool status = false;

			if (conference != null) 
			{
				if (cachedConferenceActiveState.ContainsKey(conference.R2ConfGuid)) 
				{
					status = cachedConferenceActiveState[conference.R2ConfGuid];
				}
				else 
				{
					// The first read creates the entry, so the cache count grows with each new
					// conference asked about.
					cachedConferenceActiveState.Add(conference.R2ConfGuid, false);
					Logger.Log("Could not find cachedConferenceActiveStatus for conference " + conference.AccessCodeLeader + " so created new one, count is now " + cachedConferenceActiveState.Count);
				}
			}
			else
			{
				Logger.LogWarning("GetCachedConferenceActiveState was called with a null conference argument, and will return null");
			}

			return status;
		}

		/// <summary>
		/// Adds or overwrites the active flag; conference must not be null because its R2ConfGuid
		/// is read directly.
		/// </summary>
		public static void SetCachedConferenceActiveState(Conference conference, bool status)
		{
			if (cachedConferenceActiveState.ContainsKey(conference.R2ConfGuid)) 
			{
				cachedConferenceActiveState[conference.R2ConfGuid] = status;
			}
			else 
			{
				cachedConferenceActiveState.Add(conference.R2ConfGuid, status);
			}

			// Setting the state to inactive also removes the conference from AltairAdapter's
			// ended-conference list.
			if (!status) 
			{
				AltairAdapter.RemoveConferenceFromEndedConferenceList( conference.R2ConfGuid );
			}
		}

		/// <summary>
		/// Same pattern as the active state: a miss stores and returns false, and a null conference
		/// returns false.
		/// </summary>
		public static bool GetCachedConferenceIgnoredState(Conference conference)
		{
			bool status = false;

			if (conference != null) 
			{
				if (cachedConferenceIgnoredState.ContainsKey(conference.R2ConfGuid)) 
				{
					status = cachedConferenceIgnoredState[conference.R2ConfGuid];
				}
				else 
				{
					cachedConferenceIgnoredState.Add(conference.R2ConfGuid, false);
					Logger.Log("Could not find cachedConferenceIgnoredStatus for conference " + conference.AccessCodeLeader + " so created new one, count is now " + cachedConferenceIgnoredState.Count);
				}
			}
			else
			{
				Logger.LogWarning("GetCachedConferenceIgnoredState was called with a null conference argument, and will return null");
			}

			return status;
		}

		/// <summary>
		/// Adds or overwrites the ignored flag, logging the new value first; conference must not be
		/// null.
		/// </summary>
		public static void SetCachedConferenceIgnoredState(Conference conference, bool status)
		{
			Logger.Log("Ignored="+status+" for conf "+conference.AccessCodeLeader);

			if (cachedConferenceIgnoredState.ContainsKey(conference.R2ConfGuid)) 
			{
				cachedConferenceIgnoredState[conference.R2ConfGuid] = status;
			}
			else 
			{
				cachedConferenceIgnoredState.Add(conference.R2ConfGuid, status);
			}
		}

		/// <summary>
		/// Returns the cached start-time caption; a miss stores and returns an empty string, and
		/// null returns an empty string.
		/// </summary>
		public static string GetCachedConferenceCallStartTimeCaption(Conference conference)
		{
			string caption = string.Empty;

			if (conference != null) 
			{
				if (cachedConferenceCallStartTimeCaption.ContainsKey(conference.R2ConfGuid)) 
				{
					caption = cachedConferenceCallStartTimeCaption[conference.R2ConfGuid];
					Logger.Log("Found existing cachedConferenceCallStartTimeCaption for conference " + conference.AccessCodeLeader);
				}
				else 
				{
					cachedConferenceCallStartTimeCaption.Add(conference.R2ConfGuid, string.Empty);
					Logger.Log("Could not find cachedConferenceCallStartTimeCaption for conference " + conference.AccessCodeLeader + " so created new one, count is now " + cachedConferenceCallStartTimeCaption.Count);
				}
			}
			else
			{
				Logger.LogWarning("cachedConferenceCallStartTimeCaption was called with a null conference argument, and will return the empty string");
			}

			return caption;
		}

		public static void SetCachedConferenceCallStartTimeCaption(Conference conference, string csaTsCaption)
		{
			if (cachedConferenceCallStartTimeCaption.ContainsKey(conference.R2ConfGuid)) 
			{
				cachedConferenceCallStartTimeCaption[conference.R2ConfGuid] = csaTsCaption;
			}
			else 
			{
				cachedConferenceCallStartTimeCaption.Add(conference.R2ConfGuid, csaTsCaption);
			}
		}

		/// <summary>
		/// Returns the cached auto-hide time; DateTime.MinValue means none has been set, both for a
		/// new entry and for a null conference.
		/// </summary>
		public static DateTime GetCachedConferenceAutoHideDateTimeUtc(Conference conference)
		{
			DateTime autoHideDate = DateTime.MinValue;

			if (conference != null) 
			{
				if (cachedConferenceCsaAutoHideDateTimeUtc.ContainsKey(conference.R2ConfGuid)) 
				{
					autoHideDate = cachedConferenceCsaAutoHideDateTimeUtc[conference.R2ConfGuid];
					Logger.Log("Found existing cachedConferenceCsaAutoHideDateTime for conference " + conference.AccessCodeLeader);
				}
				else 
				{
					cachedConferenceCsaAutoHideDateTimeUtc.Add(conference.R2ConfGuid, DateTime.MinValue);
					Logger.Log("Could not find cachedConferenceCsaAutoHideDateTime for conference " + conference.AccessCodeLeader + " so created new one, count is now " + cachedConferenceCsaAutoHideDateTimeUtc.Count);
				}
			}
			else
			{
				Logger.LogWarning("cachedConferenceCsaAutoHideDateTime was called with a null conference argument, and will return 0");
			}

			return autoHideDate;
		}

		/// <summary>
		/// Adds or overwrites the auto-hide time; conference must not be null.
		/// </summary>
		public static void SetCachedConferenceCsaAutoHideDateTimeUtc(Conference conference, DateTime dt)
		{
			if (cachedConferenceCsaAutoHideDateTimeUtc.ContainsKey(conference.R2ConfGuid)) 
			{
				cachedConferenceCsaAutoHideDateTimeUtc[conference.R2ConfGuid] = dt;
			}
			else 
			{
				cachedConferenceCsaAutoHideDateTimeUtc.Add(conference.R2ConfGuid, dt);
			}
		}

		/// <summary>
		/// These caches live for the process and are shared by every Conference; entries are never
		/// removed here.
		/// </summary>
		private static Dictionary<string, bool> cachedConferenceActiveState = new Dictionary<string, bool>();
		private static Dictionary<string, string> cachedConferenceCallStartTimeCaption = new Dictionary<string, string>();
		private static Dictionary<string, DateTime> cachedConferenceCsaAutoHideDateTimeUtc = new Dictionary<string, DateTime>();
		private static Dictionary<string, bool> cachedConferenceIgnoredState = new Dictionary<string, bool>();

		/// <summary>
		/// Public map from conference key to a hide-all state string; CacheHideAllDNRsChecked
		/// writes its whole content to AppSettings.
		/// </summary>
		public static Dictionary<string, string> CachedConferenceHideAllDialinsState = new Dictionary<string, string>();

		/// <summary>
		/// Serializes the map as "key=value" pairs joined by commas in dictionary order, for
		/// example "g1=True,g2=False"; an empty map stores an empty string.
		/// </summary>
		public static void CacheHideAllDNRsChecked()
		{
			string confsAndCheckBoxValues = string.Empty;
			foreach (string key in Conference.CachedConferenceHideAllDialinsState.Keys)
			{
				if (string.Empty != confsAndCheckBoxValues)
				{
					confsAndCheckBoxValues += ",";
				}
				string statusAsString = CachedConferenceHideAllDialinsState[key];
				confsAndCheckBoxValues += key + "=" + statusAsString;
			}
			AppSettings.ConfHideAllDNRsChecked = confsAndCheckBoxValues;
		}
	}
}
