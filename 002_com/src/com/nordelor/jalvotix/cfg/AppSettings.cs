/*
 * Keeps the desktop client's per-user settings in static fields and persists them as one XML
 * string that is read from and written to the settings files through Utils.
 * ReadAppSettingsFromSettingsFiles must run first: it replaces every field with its stored value
 * or a typed fallback, then creates and saves values for the device id, request sequence and
 * analytics id when none were stored. Most property setters and the ReqSeq helpers change one
 * field and then rewrite the whole document, so each write carries every current field value.
 * Logout clears the user-specific fields and writes again, while device, sequence, version and
 * analytics values are kept.
 */
using System;
using System.Xml;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.cfg
{
	/// <summary>
	/// NOTE: When you add a setting in this class, don't forget to update the ClearCachedAppSettingsOnLogout if necessary
	/// </summary>
	public static class AppSettings
	{
		private static object lockToken = new object();

		/// <summary>
		/// Each field backs one element of the persisted XML. The initializers only hold until
		/// ReadAppSettingsFromSettingsFiles runs, which overwrites every field with the stored
		/// value or the fallback passed to its typed getter.
		/// </summary>
		private static string deviceImei = string.Empty;
		private static int reqSeq = 0;
		private static string e164Home = string.Empty;
		private static string e164Mobile = string.Empty;
		private static string e164Work = string.Empty;
		private static long upgradeRemindAfterTicks = 0;
		private static string minimumVersion = string.Empty;
		private static string currentVersion = string.Empty; // upgradeAvailable = (currentVersion > version), and upgradeRequired = (minimumVersion > version)
		private static bool upgradeRequiredSuppress = false;
		private static bool upgradeAvailableSuppress = false;
		private static string upgradeUrl = string.Empty;
		private static string r2UserGuid = string.Empty;
		private static string btWebjoinLinkConfs = string.Empty;
		private static string lastJoinNumCountryCode = string.Empty; // Keep track of user selections last time they clicked "Call From My Phone" in the Join Conference form
		private static bool allowAltairMonitorLocal = false; // This determines if the user checks the Monitor Locally checkbox by default in the Join Conferences form
		private static bool promptBillingCode = false;
		private static string savedTemplateSubject = string.Empty;
		private static string selectedInviteTemplateLanguage = string.Empty; // This is used in the background invite template service when saving the template to alfresco
		private static bool allowCSA = true;
		/// <summary>
		/// Before the first read this is true, but the read falls back to false when the
		/// PlayCSASound element is missing or unparseable, and logout also resets it to false, so
		/// the initializer and the fallbacks disagree.
		/// </summary>
		private static bool playCSASound = true;
		private static bool userOverrideCSA = false;
		private static bool userOverridePlayCSASound = false;
		private static string segmentWriteKey = string.Empty;
		private static string analyticsAnonymousId = string.Empty; // This is read from isolated storage and used as a Segment property upon CreateUser in R2UserService
		private static string confsHideAllDNRsChecked = string.Empty; // Not currently used in the desktop client, but some other user settings in here are (for now)

		/// <summary>
		/// These are the element names under the AppSettings root, used both to build and to look
		/// up values. Renaming one changes the stored format: a value saved under the old name is
		/// not found on the next read and comes back as its default.
		/// </summary>
		private const string ELEM_APP_SETTINGS = "AppSettings";
		private const string ELEM_DEVICE_IMEI = "DeviceImei";
		private const string ELEM_REQ_SEQ = "ReqSeq";
		private const string ELEM_R2USER_GUID = "R2UserGuid";
		private const string ELEM_E164_HOME = "E164Home";
		private const string ELEM_E164_MOBILE = "E164Mobile";
		private const string ELEM_E164_WORK = "E164Work";
		private const string ELEM_UPGRADE_REMIND_AFTER_TICKS = "UpgradeRemindAfterTicks";
		private const string ELEM_MINIMUM_VERSION = "MinimumVersion";
		private const string ELEM_CURRENT_VERSION = "CurrentVersion";
		private const string ELEM_UPGRADE_REQUIRED_SUPPRESS = "UpgradeRequiredSuppress";
		private const string ELEM_UPGRADE_AVAILABLE_SUPPRESS = "UpgradeAvailableSuppress";
		private const string ELEM_UPGRADE_URL = "UpgradeUrl";
		private const string ELEM_BT_WEBJOIN_LINK_CONFS = "BtWebjoinLinkConfs";
		private const string ELEM_LAST_JOIN_NUM_COUNTRY_CODE = "LastJoinNumCountryCode";
		private const string ELEM_ALLOW_ALTAIR_MONITOR_LOCAL = "AllowAltairMonitorLocal";
		private const string ELEM_PROMPT_BILLING_CODE = "PromptBillingCode";
		private const string ELEM_SAVED_TEMPLATE_SUBJECT = "SavedTemplateSubject";
		private const string ELEM_SELECTED_INVITE_TEMPLATE_LANGUAGE = "SelectedInviteTemplateLanguage";
		private const string ELEM_ALLOW_CSA = "AllowCSA";
		private const string ELEM_PLAY_CSA_SOUND = "PlayCSASound";
		private const string ELEM_OVERRIDE_CSA = "UserOverrideCSA";
		private const string ELEM_OVERRIDE_PLAY_CSA_SOUND = "UserOverridePlayCSASound";
		private const string ELEM_SEGMENT_WRITE_KEY = "SegmentWriteKey";
		private const string ELEM_ANALYTICS_ANONYMOUS_ID = "AnalyticsAnonymousId";
		private const string ELEM_CONFS_HIDE_ALL_DNRS_CHECKED = "ConfsHideAllDNRsChecked";

		/// <summary>
		/// UNDEFINED_REQ_SEQ is the int fallback used while reading, because an int field cannot
		/// hold null; the read then turns it into RESET_REQ_SEQ and saves that.
		/// </summary>
		private const int RESET_REQ_SEQ = 0;
		private const int UNDEFINED_REQ_SEQ = -1;

		/// <summary>
		/// Read-only to callers; it is only assigned while reading, where an empty value is
		/// replaced by a new id and saved at once.
		/// </summary>
		public static string DeviceImei
		{
			get { return AppSettings.deviceImei; }
		}

		/// <summary>
		/// ReadAppSettingsFromSettingsFiles() should be called in order for you to retrieve ReqSeq
		/// </summary>
		public static int ReqSeq
		{
			// Holds 0 before the first read; after a read it is never UNDEFINED_REQ_SEQ, because
			// the read replaces that value with RESET_REQ_SEQ.
			get { return AppSettings.reqSeq; }
		}

		/// <summary>
		/// Setters in this pattern assign the field, then serialize and write every setting, then
		/// log. The write reads the other fields as they are now, so setting a property before
		/// ReadAppSettingsFromSettingsFiles has run saves the initializer values for everything
		/// else.
		/// </summary>
		public static string E164Home
		{
			get { return AppSettings.e164Home; }
			set
			{
				AppSettings.e164Home = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote e164Home=" + value + " to the user's settings files");
			}
		}

		public static string E164Mobile
		{
			get { return AppSettings.e164Mobile; }
			set
			{
				AppSettings.e164Mobile = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote e164Mobile=" + value + " to the user's settings files");
			}
		}

		public static string E164Work
		{
			get { return AppSettings.e164Work; }
			set
			{
				AppSettings.e164Work = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote e164Work=" + value + " to the user's settings files");
			}
		}

		public static long UpgradeRemindAfterTicks
		{
			get { return AppSettings.upgradeRemindAfterTicks; }
			set
			{
				AppSettings.upgradeRemindAfterTicks = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote upgradeRemindAfterTicks=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// This setter changes only the in-memory value and does not call
		/// writeAppSettingsToSettingsFiles, so the new value reaches the settings files only when
		/// some later call writes the whole document.
		/// </summary>
		public static string MinimumVersion
		{
			get { return AppSettings.minimumVersion; }
			set
			{
				AppSettings.minimumVersion = value;
				Logger.Log("Wrote minimumVersion=" + value + " to the user's settings files");
			}
		}

		public static string CurrentVersion
		{
			get { return AppSettings.currentVersion; }
			set
			{
				AppSettings.currentVersion = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote currentVersion=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// Same as MinimumVersion: only memory changes here, and the value is saved with the next
		/// full write triggered elsewhere.
		/// </summary>
		public static bool UpgradeRequiredSuppress
		{
			get { return AppSettings.upgradeRequiredSuppress; }
			set
			{
				AppSettings.upgradeRequiredSuppress = value;
				Logger.Log("Wrote upgradeRequiredSuppress=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// Only memory changes here; the value is saved with the next full write.
		/// </summary>
		public static bool UpgradeAvailableSuppress
		{
			get { return AppSettings.upgradeAvailableSuppress; }
			set
			{
				AppSettings.upgradeAvailableSuppress = value;
				Logger.Log("Wrote upgradeAvailableSuppress=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// Only memory changes here; the value is saved with the next full write.
		/// </summary>
		public static string UpgradeUrl
		{
			get { return AppSettings.upgradeUrl; }
			set
			{
				AppSettings.upgradeUrl = value;
				Logger.Log("Wrote upgradeUrl=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// The log line leaves out the value, unlike most setters, so the user guid does not appear
		/// in the log.
		/// </summary>
		public static string R2UserGuid
		{
			get { return AppSettings.r2UserGuid; }
			set
			{
				AppSettings.r2UserGuid = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote R2USER_GUID to the user's settings files");
			}
		}

		public static string BtWebjoinLinkConfs
		{
			get { return AppSettings.btWebjoinLinkConfs; }
			set
			{
				AppSettings.btWebjoinLinkConfs = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote btWebjoinLinkConfs=" + value + " to the user's settings files");
			}
		}

		public static string LastJoinNumCountryCode
		{
			get { return AppSettings.lastJoinNumCountryCode; }
			set
			{
				AppSettings.lastJoinNumCountryCode = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote lastJoinNumCountryCode=" + value + " to the user's settings files");
			}
		}
		
		public static bool AllowAltairMonitorLocal
		{
			get { return AppSettings.allowAltairMonitorLocal; }
			set
			{
				AppSettings.allowAltairMonitorLocal = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote allowAltairMonitorLocal=" + value + " to the user's settings files");
			}
		}

		public static bool PromptBillingCode
		{
			get { return AppSettings.promptBillingCode; }
			set
			{
				AppSettings.promptBillingCode = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote promptBillingCode=" + value + " to the user's settings files");
			}
		}

		public static string SavedTemplateSubject
		{
			get { return AppSettings.savedTemplateSubject; }
			set
			{
				AppSettings.savedTemplateSubject = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote savedTemplateSubject=" + value + " to the user's settings files");
			}
		}

		public static string SelectedInviteTemplateLanguage
		{
			get { return AppSettings.selectedInviteTemplateLanguage; }
			set
			{
				AppSettings.selectedInviteTemplateLanguage = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote selectedInviteTemplateLanguage=" + value + " to the user's settings files");
			}
		}

		public static bool AllowCSA
		{
			get { return AppSettings.allowCSA; }
			set
			{
				AppSettings.allowCSA = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote allowCSA=" + value + " to the user's settings files");
			}
		}

		public static bool PlayCSASound
		{
			get { return AppSettings.playCSASound; }
			set
			{
				AppSettings.playCSASound = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote playCSASound=" + value + " to the user's settings files");
			}
		}

		public static bool UserOverrideCSA
		{
			get { return AppSettings.userOverrideCSA; }
			set
			{
				AppSettings.userOverrideCSA = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote UserOverrideCSA=" + value + " to the user's settings files");
			}
		}

		public static bool UserOverridePlayCSASound
		{
			get { return AppSettings.userOverridePlayCSASound; }
			set
			{
				AppSettings.userOverridePlayCSASound = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote userOverridePlayCSASound=" + value + " to the user's settings files");
			}
		}

		/// <summary>
		/// The log line leaves out the value, so the write key does not appear in the log.
		/// </summary>
		public static string SegmentWriteKey
		{
			get { return AppSettings.segmentWriteKey; }
			set
			{
				AppSettings.segmentWriteKey = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote segmentWriteKey to the user's settings files");
			}
		}

		/// <summary>
		/// Read-only to callers; it is only set by the read, which creates and saves a braced value
		/// when none was stored.
		/// </summary>
		public static string AnalyticsAnonymousId
		{
			get { return AppSettings.analyticsAnonymousId; }
		}

		/// <summary>
		/// The property name lacks the "s" of its backing field and element; the log line leaves
		/// out the value.
		/// </summary>
		public static string ConfHideAllDNRsChecked
		{
			get { return AppSettings.confsHideAllDNRsChecked; }
			set
			{
				AppSettings.confsHideAllDNRsChecked = value;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote confsHideAllDNRsChecked to the user's settings files");
			}
		}

		/// <summary>
		/// Adds one and saves at once, so the stored sequence matches memory, e.g. 4 becomes 5 and
		/// "5" is written under ReqSeq.
		/// </summary>
		public static void IncrementReqSeq()
		{
			AppSettings.reqSeq += 1;
			AppSettings.writeAppSettingsToSettingsFiles();
			Logger.Log("Incremented and wrote new reqSeq=" + AppSettings.reqSeq + " to the user's settings files");
		}

		/// <summary>
		/// Sets the sequence to RESET_REQ_SEQ (0) and saves the full document.
		/// </summary>
		public static void ResetReqSeq()
		{
			AppSettings.reqSeq = AppSettings.RESET_REQ_SEQ;
			AppSettings.writeAppSettingsToSettingsFiles();
			Logger.Log("Reset reqSeq and wrote to the user's settings files");
		}

		/// <summary>
		/// This is more coarse than the SettingsManager, which writes to settings.xml in Isolated Storage
		/// </summary>
		public static void ReadAppSettingsFromSettingsFiles()
		{
			// At install, the settings will not exist yet, so be prepared to fall back to default values

			XmlElement settingsXmlElement = null;
			// Any failure in reading or parsing leaves settingsXmlElement null. Every getter below
			// then falls back to its default, and the checks further down create a new device id
			// and analytics id and write them, replacing whatever was stored.
			try
			{
				// The "a" key must match the key used by writeAppSettingsToSettingsFiles, because
				// both sides pass the same literal.
				string appSettingsXmlStr = Utils.ReadEncryptedBinaryValueFromSettingsFiles("a");
				Logger.Log("Read persistent AppSettings from settings files");

				settingsXmlElement = Utils.ToXmlElement(appSettingsXmlStr);
			}
			catch (Exception e)
			{
				Logger.LogException("Could not read AppSettings from user's settings files or convert to xmlElement", e);
			}

			// All fields are loaded before any write below. Each write serializes every field, so
			// saving earlier would store defaults over values not yet read.
			AppSettings.deviceImei = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_DEVICE_IMEI);
			AppSettings.r2UserGuid = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_R2USER_GUID);
			AppSettings.reqSeq = AppSettings.getAppSettingIntFromXml(settingsXmlElement, AppSettings.ELEM_REQ_SEQ, AppSettings.UNDEFINED_REQ_SEQ); // NOTE: If ReqSeq exists but has an empty string value, return UNDEFINED_REQ_SEQ so that the client will reset the reqSeq while processing the login response

			AppSettings.e164Home = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_E164_HOME);
			AppSettings.e164Mobile = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_E164_MOBILE);
			AppSettings.e164Work = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_E164_WORK);
			// A missing or unparseable value gives 0.
			AppSettings.upgradeRemindAfterTicks = AppSettings.getAppSettingLongFromXml(settingsXmlElement, AppSettings.ELEM_UPGRADE_REMIND_AFTER_TICKS, 0);
			AppSettings.minimumVersion = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_MINIMUM_VERSION);
			AppSettings.currentVersion = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_CURRENT_VERSION);
			AppSettings.upgradeRequiredSuppress = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_UPGRADE_REQUIRED_SUPPRESS, false);
			AppSettings.upgradeAvailableSuppress = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_UPGRADE_AVAILABLE_SUPPRESS, false);
			AppSettings.upgradeUrl = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_UPGRADE_URL);
			AppSettings.btWebjoinLinkConfs = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_BT_WEBJOIN_LINK_CONFS);
			AppSettings.lastJoinNumCountryCode = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_LAST_JOIN_NUM_COUNTRY_CODE);
			AppSettings.allowAltairMonitorLocal = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_ALLOW_ALTAIR_MONITOR_LOCAL, false);
			AppSettings.promptBillingCode = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_PROMPT_BILLING_CODE, false);
			AppSettings.savedTemplateSubject = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_SAVED_TEMPLATE_SUBJECT);
			AppSettings.selectedInviteTemplateLanguage = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_SELECTED_INVITE_TEMPLATE_LANGUAGE);
			// allowCSA is the only bool here whose fallback is true, matching the value logout
			// resets it to.
			AppSettings.allowCSA = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_ALLOW_CSA, true);
			AppSettings.playCSASound = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_PLAY_CSA_SOUND, false);
			AppSettings.userOverrideCSA = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_OVERRIDE_CSA, false);
			AppSettings.userOverridePlayCSASound = AppSettings.getAppSettingBoolFromXml(settingsXmlElement, AppSettings.ELEM_OVERRIDE_PLAY_CSA_SOUND, false);
			AppSettings.segmentWriteKey = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_SEGMENT_WRITE_KEY);
			AppSettings.analyticsAnonymousId = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_ANALYTICS_ANONYMOUS_ID);
			AppSettings.confsHideAllDNRsChecked = AppSettings.getAppSettingStringFromXml(settingsXmlElement, AppSettings.ELEM_CONFS_HIDE_ALL_DNRS_CHECKED);

			// An empty id, whether missing, unreadable or stored empty, is replaced by
			// Utils.NewGuid() and saved right away, so later reads find the same id.
			if (string.Empty == AppSettings.deviceImei)
			{
				AppSettings.deviceImei = Utils.NewGuid();
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote deviceImei to the user's settings files because no value was found");
			}

			// Example: with no ReqSeq element the string getter returns "", int.Parse throws, the
			// int getter returns -1, and this branch stores 0 and writes it. A stored "7" instead
			// parses to 7 and skips this branch.
			if (AppSettings.UNDEFINED_REQ_SEQ == AppSettings.reqSeq) // NOTE: We cannot check if (null == AppSettings.reqSeq)
			{
				AppSettings.reqSeq = AppSettings.RESET_REQ_SEQ;
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote reqSeq=" + AppSettings.reqSeq + " to the user's settings files because no value was found");
			}

			// analyticsAnonymousId needs to be wrapped in '{' and '}'

			if (string.Empty == AppSettings.analyticsAnonymousId)
			{
				// Braces are added only when missing, so a value that already has them stays
				// unchanged: "abc" becomes "{abc}", and "{abc}" stays as it is.
				AppSettings.analyticsAnonymousId = Utils.NewGuid();

				// Wrap the device guid in '{' and '}' for correct execution at server

				if (!AppSettings.analyticsAnonymousId.StartsWith("{"))
					AppSettings.analyticsAnonymousId = "{" + AppSettings.analyticsAnonymousId;
				if (!AppSettings.analyticsAnonymousId.EndsWith("}"))
					AppSettings.analyticsAnonymousId = AppSettings.analyticsAnonymousId + "}";

				// Saved at once so the same anonymous id is read back on later starts.
				AppSettings.writeAppSettingsToSettingsFiles();
				Logger.Log("Wrote analyticsAnonymousId to the user's settings files because no value was found");
			}

			Logger.Log("Read AppSettings from user's settings files OK");
		}
		
		/// <summary>
		/// This is more coarse than the SettingsManager, which writes to settings.xml in Isolated Storage
		/// </summary>
		private static void writeAppSettingsToSettingsFiles()
		{
			// A fresh document is built on every call from the current field values, so the stored
			// string always holds the full set of settings and never a partial update.
			XmlDocument appSettingsXmlDoc = new XmlDocument();

			XmlElement deviceImeiXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_DEVICE_IMEI);
			deviceImeiXmlElem.InnerText = AppSettings.deviceImei;

			XmlElement reqSeqXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_REQ_SEQ);
			reqSeqXmlElem.InnerText = AppSettings.reqSeq.ToString();

			XmlElement r2UserGuidXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_R2USER_GUID);
			r2UserGuidXmlElem.InnerText = AppSettings.r2UserGuid;

			XmlElement e164HomeXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_E164_HOME);
			e164HomeXmlElem.InnerText = AppSettings.e164Home;

			XmlElement e164MobileXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_E164_MOBILE);
			e164MobileXmlElem.InnerText = AppSettings.e164Mobile;

			XmlElement e164WorkXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_E164_WORK);
			e164WorkXmlElem.InnerText = AppSettings.e164Work;

			XmlElement upgradeRemindAfterTicksXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_UPGRADE_REMIND_AFTER_TICKS);
			upgradeRemindAfterTicksXmlElem.InnerText = AppSettings.upgradeRemindAfterTicks.ToString();

			XmlElement minimumVersionXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_MINIMUM_VERSION);
			minimumVersionXmlElem.InnerText = AppSettings.minimumVersion.ToString();

			XmlElement currentVersionXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_CURRENT_VERSION);
			currentVersionXmlElem.InnerText = AppSettings.currentVersion.ToString();

			XmlElement upgradeRequiredSuppressXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_UPGRADE_REQUIRED_SUPPRESS);
			upgradeRequiredSuppressXmlElem.InnerText = AppSettings.upgradeRequiredSuppress.ToString();

			XmlElement upgradeAvailableSuppressXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_UPGRADE_AVAILABLE_SUPPRESS);
			upgradeAvailableSuppressXmlElem.InnerText = AppSettings.upgradeAvailableSuppress.ToString();

			XmlElement upgradeUrlXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_UPGRADE_URL);
			upgradeUrlXmlElem.InnerText = AppSettings.upgradeUrl.ToString();

			XmlElement btWebjoinLinkConfsXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_BT_WEBJOIN_LINK_CONFS);
			btWebjoinLinkConfsXmlElem.InnerText = AppSettings.btWebjoinLinkConfs.ToString();

			XmlElement lastJoinNumCountryCodeXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_LAST_JOIN_NUM_COUNTRY_CODE);
			lastJoinNumCountryCodeXmlElem.InnerText = AppSettings.lastJoinNumCountryCode.ToString();

			XmlElement allowAltairMonitorLocalXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_ALLOW_ALTAIR_MONITOR_LOCAL);
			allowAltairMonitorLocalXmlElem.InnerText = AppSettings.allowAltairMonitorLocal.ToString();

			XmlElement promptBillingCodeXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_PROMPT_BILLING_CODE);
			promptBillingCodeXmlElem.InnerText = AppSettings.promptBillingCode.ToString();

			XmlElement savedTemplateSubjectXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_SAVED_TEMPLATE_SUBJECT);
			savedTemplateSubjectXmlElem.InnerText = AppSettings.savedTemplateSubject;

			XmlElement selectedInviteTemplateLanguageXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_SELECTED_INVITE_TEMPLATE_LANGUAGE);
			selectedInviteTemplateLanguageXmlElem.InnerText = AppSettings.selectedInviteTemplateLanguage;

			XmlElement allowCSAXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_ALLOW_CSA);
			allowCSAXmlElem.InnerText = AppSettings.allowCSA.ToString();

			XmlElement playCSASoundXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_PLAY_CSA_SOUND);
			playCSASoundXmlElem.InnerText = AppSettings.playCSASound.ToString();

			XmlElement userOverrideCSAXMLElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_OVERRIDE_CSA);
			userOverrideCSAXMLElem.InnerText = AppSettings.userOverrideCSA.ToString();

			XmlElement userOverridePlayCSASoundXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_OVERRIDE_PLAY_CSA_SOUND);
			userOverridePlayCSASoundXmlElem.InnerText = AppSettings.userOverridePlayCSASound.ToString();

			XmlElement segmentWriteKeyXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_SEGMENT_WRITE_KEY);
			segmentWriteKeyXmlElem.InnerText = AppSettings.segmentWriteKey.ToString();

			XmlElement analyticsAnonymousIdXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_ANALYTICS_ANONYMOUS_ID);
			analyticsAnonymousIdXmlElem.InnerText = AppSettings.analyticsAnonymousId.ToString();

			XmlElement confsHideAllDNRsCheckedXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_CONFS_HIDE_ALL_DNRS_CHECKED);
			confsHideAllDNRsCheckedXmlElem.InnerText = AppSettings.confsHideAllDNRsChecked.ToString();

			// The root is never appended to the document. Only its OuterXml is used, which
			// serializes the root and its children without an XML declaration.
			XmlElement appSettingsRootXmlElem = appSettingsXmlDoc.CreateElement(AppSettings.ELEM_APP_SETTINGS);

			// The order of the children does not affect reading, since each value is looked up by
			// element name; it only fixes the layout of the stored string.
			appSettingsRootXmlElem.AppendChild(deviceImeiXmlElem);
			appSettingsRootXmlElem.AppendChild(reqSeqXmlElem);
			appSettingsRootXmlElem.AppendChild(r2UserGuidXmlElem);
			appSettingsRootXmlElem.AppendChild(e164HomeXmlElem);
			appSettingsRootXmlElem.AppendChild(e164MobileXmlElem);
			appSettingsRootXmlElem.AppendChild(e164WorkXmlElem);
			appSettingsRootXmlElem.AppendChild(upgradeRemindAfterTicksXmlElem);
			appSettingsRootXmlElem.AppendChild(minimumVersionXmlElem);
			appSettingsRootXmlElem.AppendChild(currentVersionXmlElem);
			appSettingsRootXmlElem.AppendChild(upgradeAvailableSuppressXmlElem);
			appSettingsRootXmlElem.AppendChild(upgradeRequiredSuppressXmlElem);
			appSettingsRootXmlElem.AppendChild(upgradeUrlXmlElem);
			appSettingsRootXmlElem.AppendChild(btWebjoinLinkConfsXmlElem);
			appSettingsRootXmlElem.AppendChild(lastJoinNumCountryCodeXmlElem);
			appSettingsRootXmlElem.AppendChild(allowAltairMonitorLocalXmlElem);
			appSettingsRootXmlElem.AppendChild(promptBillingCodeXmlElem);
			appSettingsRootXmlElem.AppendChild(savedTemplateSubjectXmlElem);
			appSettingsRootXmlElem.AppendChild(selectedInviteTemplateLanguageXmlElem);
			appSettingsRootXmlElem.AppendChild(allowCSAXmlElem);
			appSettingsRootXmlElem.AppendChild(playCSASoundXmlElem);
			appSettingsRootXmlElem.AppendChild(userOverrideCSAXMLElem);
			appSettingsRootXmlElem.AppendChild(userOverridePlayCSASoundXmlElem);
			appSettingsRootXmlElem.AppendChild(segmentWriteKeyXmlElem);
			appSettingsRootXmlElem.AppendChild(analyticsAnonymousIdXmlElem);
			appSettingsRootXmlElem.AppendChild(confsHideAllDNRsCheckedXmlElem);

			// Setting InnerText escapes XML special characters, so values containing "<" or "&"
			// round-trip through ToXmlElement intact.
			string appSettingsXmlStr = appSettingsRootXmlElem.OuterXml;
			Logger.Log("Writing persistent AppSettings to settings files");
			// This call persists the data; every setter, the ReqSeq helpers, the read fallbacks
			// and logout all end here.
			Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("a", appSettingsXmlStr);
		}

		/// <summary>
		/// We call this so that the user does not see a cached version of the previous user's  info. (For some reason, E164 settings and other persistent settings were still showing previously stored values when first logging in after another user had already logged in on the same machine)
		/// </summary> 
		public static void ClearCachedAppSettingsOnLogout()
		{
			// Only the fields tied to the signed-in user are reset. deviceImei, reqSeq,
			// r2UserGuid, the version and upgrade fields, segmentWriteKey and analyticsAnonymousId
			// are kept. A field added to the class must be added here if it holds per-user data.
			AppSettings.e164Home = string.Empty;
			AppSettings.e164Mobile = string.Empty;
			AppSettings.e164Work = string.Empty;
			AppSettings.allowAltairMonitorLocal = false;
			AppSettings.btWebjoinLinkConfs = string.Empty;
			AppSettings.lastJoinNumCountryCode = string.Empty;
			AppSettings.promptBillingCode = false;
			AppSettings.savedTemplateSubject = string.Empty;
			AppSettings.selectedInviteTemplateLanguage = string.Empty;
			AppSettings.allowCSA = true;
			AppSettings.playCSASound = false;
			AppSettings.userOverrideCSA = false;
			AppSettings.userOverridePlayCSASound = false;
			AppSettings.confsHideAllDNRsChecked = string.Empty;

			// Writes the cleared values, so the next read returns these defaults instead of the
			// previous user's values.
			AppSettings.writeAppSettingsToSettingsFiles();
		}

		/// <summary>
		/// A null element (failed read) or a missing node both throw inside the try, and the
		/// exception is logged and swallowed, so the result is an empty string and never null.
		/// </summary>
		private static string getAppSettingStringFromXml(XmlElement xmlElement, string key)
		{
			string val = string.Empty;

			XmlNode node = null;
			try
			{
				node = xmlElement.SelectSingleNode(key);
				val = node.InnerText;
				val = Utils.NonNullString(val);
			}
			catch (Exception e)
			{
				Logger.LogException("Could not get the string value of " + key + " from the AppSettings Xml, so returning empty string", e);
			}

			return val;
		}

		/// <summary>
		/// The int, long and bool getters build on the string getter. An empty result from it makes
		/// Parse throw, so a missing element yields defaultValue, e.g. ReqSeq missing gives -1.
		/// </summary>
		private static int getAppSettingIntFromXml(XmlElement xmlElement, string key, int defaultValue)
		{
			int val = defaultValue;

			try
			{
				string strVal = AppSettings.getAppSettingStringFromXml(xmlElement, key);
				val = int.Parse(strVal);
			}
			catch (Exception e)
			{
				Logger.LogException("Could not get the int value of " + key + " from the AppSettings XML, so returning defaultValue of " + defaultValue, e);
			}

			return val;
		}

		private static long getAppSettingLongFromXml(XmlElement xmlElement, string key, long defaultValue)
		{
			long val = defaultValue;

			try
			{
				string strVal = AppSettings.getAppSettingStringFromXml(xmlElement, key);
				val = long.Parse(strVal);
			}
			catch (Exception e)
			{
				Logger.LogException("Could not get the long value of " + key + " from the AppSettings XML, so returning defaultValue of " + defaultValue, e);
			}

			return val;
		}

		/// <summary>
		/// bool.Parse accepts "True" and "False" in any letter case, and that is what bool.ToString
		/// writes, so stored flags round-trip. Any other text, including "", yields defaultValue.
		/// </summary>
		private static bool getAppSettingBoolFromXml(XmlElement xmlElement, string key, bool defaultValue)
		{
			bool val = defaultValue;

			try
			{
				string strVal = AppSettings.getAppSettingStringFromXml(xmlElement, key);
				val = bool.Parse(strVal);
			}
			catch (Exception e)
			{
				Logger.LogException("Could not get the bool value of " + key + " from the AppSettings XML, so returning defaultValue of " + defaultValue, e);
			}

			return val;
		}
	}
}
