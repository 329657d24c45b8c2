using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using System.Collections.Generic;
using EldeTix;

//JALVOTIX
namespace com.nordelor.jalvotix.adaptor {
	public static class OrionAdaptor {
				
		#region fields

		#region consts

		// ReSharper disable InconsistentNaming

		public const string ORION_LOGIN_POST_CONTENT_TYPE = "application/x-www-form-urlencoded";
		private const string ACCESSCODE_LEADER = "ACCESSCODE_LEADER";
		private const string ACCESSCODE_PARTICIPANT = "ACCESSCODE_PARTICIPANT";
		private const string ACTION = "ACTION";
		private const string CLIENTID = "CLIENTID";
		private const string DEVICE_IMEI = "DEVICE_IMEI";
		private const string DEVICE_TYPE = "DEVICE_TYPE";
		private const string DISPLAYNAME_USER = "DISPLAYNAME_USER";
		private const string EMAIL= "EMAIL";
		private const string PARTNER_URI = "PARTNER_URI";
		private const string REGISTRATION_TTL = "REGISTRATION_TTL";
		private const string REGISTRATION_URI = "REGISTRATION_URI";
		private const string REQ_SEQ = "REQ_SEQ";
		private const string DELEGATE_LIST_COUNT = "DELEGATE_LIST_COUNT";
		private const string LOGIN_ALIAS = "LOGIN_ALIAS";
		private const string USER_PASSWORD = "USER_PASSWORD";
		private const string DEVICE_EMAIL_LIST = "DEVICE_EMAIL_LIST";

		private const string REDIRECT_URL = "REDIRECT_URL";

		public const string ORION_PRIMARY = "ORION_PRIMARY";
		public const string ORION_BACKUP = "ORION_BACKUP";

		// ReSharper restore InconsistentNaming

		public const string NORDELOR_HOME_BACKUP = "NORDELOR_HOME_BACKUP";
		public const string NORDELOR_HOME_PRIMARY = "NORDELOR_HOME_PRIMARY";

		public const string LOGIN_GUID = "LOGIN_GUID";
		// ReSharper disable InconsistentNaming
		public const string LOGIN_METHOD = "LOGIN_METHOD";
		// ReSharper restore InconsistentNaming
	
		public const string LOGIN_METHOD_MISALIN = "MisaLin";
		public const string LOGIN_METHOD_SAML2 = "SAML2";
		public const string R2USER_GUID= "R2USER_GUID";
		public const string R2USER_GUID_SSO_AUTO_PROV_TOKEN = "AUTO_PROVISION";
		public const string STATUS = "STATUS";
		public const string STATUSMSG = "STATUSMSG";
		public const string EXTERNAL_IP_ADDRESS = "EXTERNAL_IP_ADDRESS";
		public const string TXID = "TXID";
		public const string ____LAST_REFRESH_TS = "____LAST_REFRESH_TS";

		//Orion
		public const string ACTION_VALUE_GET_LOGIN_METHOD = "GET_LOGIN_METHOD";
		public const string ACTION_VALUE_PROV_AUTODETECT = "PROV_AUTODETECT";
		public const string ACTION_VALUE_PROV_BOOTSTRAP = "PROV_BOOTSTRAP";
		public const string ACTION_VALUE_USER_BIND_TO_DEVICE = "USER_BIND_TO_DEVICE";
		public const string ACTION_VALUE_USER_PROFILE_LOOKUP = "USER_PROFILE_LOOKUP";
		public const string ACTION_VALUE_USER_DELEGATE_LIST_LOOKUP = "USER_DELEGATE_LIST_LOOKUP";
		public const string ACTION_VALUE_USER_DELEGATE_PROFILE_LOOKUP = "USER_DELEGATE_PROFILE_LOOKUP";

		public const int RESPONSE_STATUS_OK_200 = 200;
		public const int RESPONSE_STATUS_USE_CACHED_PROFILE_202 = 202;
		public const int RESPONSE_STATUS_PROVISIONING_PENDING_100 = 100;
		public const int RESPONSE_STATUS_SERVICE_NOT_ALLOWED_7401 = 7401;
		public const int RESPONSE_STATUS_CHALLENGE_USER_7404 = 7404;
		public const int RESPONSE_STATUS_NOT_FOUND_7003404 = 7003404;
		public const int RESPONSE_STATUS_SWITCHING_DEVICES_NOT_ALLOWED_7003401 = 7003401;
		public const int RESPONSE_STATUS_REGISTRATION_FAILED_210 = 210;
		public const int RESPONSE_STATUS_MALFORMED_REQUEST_7400 = 7400;
		public const int RESPONSE_STATUS_INVALID_ARGUMENTS_7416 = 7416;
		public const int RESPONSE_STATUS_UNKNOWN_VERB_7405 = 7405;
		public const int RESPONSE_STATUS_ACCOUNT_DOES_NOT_EXIST_7002404 = 7002404;
		public const int RESPONSE_STATUS_CONFERENCE_DOES_NOT_EXIST_7004404 = 7004404;
		public const int RESPONSE_STATUS_SERVER_ERROR_7500 = 7500;
		
		public const int FAKE_RESPONSE_NO_RESPONSE = -1;
		public const int FAKE_RESPONSE_FORCE_LOGIN = -2;
		public const int FAKE_RESPONSE_NO_SERVER_NAMES = -3;
		public const int FAKE_RESPONSE_NO_USER_IN_RESPONSE = -4;
		public const int FAKE_RESPONSE_NO_R2USER_GUID_IN_RESPONSE = -5;
		public const int FAKE_RESPONSE_MISC_ERROR_CANNOT_LOGIN = -6;
		public const int FAKE_RESPONSE_NO_CONFERENCES_IN_PROFILE = -7;
		public const int FAKE_RESPONSE_TIMEOUT = -8;
		public const int FAKE_RESPONSE_CONNECT_FAILURE = -9;
		public const int FAKE_RESPONSE_WEB_EXCEPTION = -10;
		public const int FAKE_RESPONSE_PROFILE_REFRESH_TOO_SOON = -11;
		public const int FAKE_RESPONSE_VERSION_NOT_SUPPORTED = -12;
		public const int FAKE_RESPONSE_DELEGATE_DOWNLOAD_PROBLEM = -13;
		public const int FAKE_RESPONSE_SSO_AUTO_PROV_IN_PROGRESS = -14;

		private static Thread orionThread = null;

		private static Brand brand = new Brand();

		private static string protocol = "https";

		private static AccessCodePair accessCodePair = new AccessCodePair();
		private static string loginEmail = string.Empty;
		private static string loginMethod = string.Empty;
		private static string loginGuid = string.Empty;
		private static string lastServerNameTried = string.Empty;

		// this holds the most recent profile from the server side
		// it is the base for future calculations e.g. LastRefreshTs, and delegates
		// note: this may hold newer data than the actual cacheProfile i.e. the one in memory
		// cachedProfile is only updated when new data is saved to settings files
		// status can still be pending, etc.
		private static OrionProfile cachedProfile = OrionProfile.NoResponse;

		public static string LoginEmail {
			get { return loginEmail; }
		}

		public static string LoginMethod {
			get {return loginMethod;}
		}

		public static string LoginGuid {
			get {return loginGuid;}
		}

		public static OrionProfile CachedProfile {
			get {
				return cachedProfile;
			}
			set {
				cachedProfile = value;
				//apply dialInSelectionStatus values as we merge newly downloaded conferences into the profile
				if (cachedProfile != null) {
					//if for some reason the profile contains no conferences we don't want to remove the settings files, we should preserve the old values!
					if (0 < cachedProfile.ConferenceList.Count) {
						DialInSelection.ApplyDialInSelectionStatusesFromSettingsFiles(cachedProfile.ConferenceList);
					}
					//apply XP custom properties where they were indicated in the profile
					XpClientPack.CachedXpClientPack = cachedProfile.XpClientPack;
					//stop/start altair monitoring depending on allow flag
					if (!AllowAltairMonitor) {
						AltairAdapter.StopAllConferenceMonitor();
					}
				}
				// value is dereferenced without a null check, so assigning null throws here after
				// the field has already been set.
				Logger.Log("CachedProfile has been set, new status=" + value.Status);
			}
		}

		public static bool IsCsaEnabled() {
			bool result = false;
			// Any conference with OutlookAddinFullControl "1" is enough. Null entries are skipped.
			if (CachedProfile != null && CachedProfile.ConferenceList != null && CachedProfile.ConferenceList.Count > 0) {
				foreach (var conf in cachedProfile.ConferenceList)
				{
					if (conf != null && "1" == conf.OutlookAddinFullControl)
					{
						result = true;
					}
				}
			}
			return result;
		}

		public static bool IsEnterMyMeetingButtonEnabled() {
			bool result = false;
			if (CachedProfile != null && CachedProfile.ConferenceList != null) {
				foreach (var conf in cachedProfile.ConferenceList) {
					// Unlike IsCsaEnabled, a null conference entry would throw here.
					if ("1" == conf.OutlookAddinFullControl) {
						result = true;
						break;
					}
				}
			}
			return result;
		}

		public static bool IsJoinButtonEnabled(Conference argConference) {
			bool result = false;
			if (CachedProfile != null && CachedProfile.ConferenceList != null) {
				// The conference must still be in the cached list, but the flags are read from the
				// argument, not from the cached copy.
				var foundConference = CachedProfile.ConferenceList.Find(c => c.R2ConfGuid == argConference.R2ConfGuid);
				if (foundConference != null && "1" == argConference.OutlookAddinFullControl && "1" == argConference.DialoutAll && "1" == argConference.DialoutFastjoin) {
					result = true;
				}
			}
			return result;
		}

		public static bool IsClientLoggedIn() {
			var result = false;
			if (cachedProfile != null && RESPONSE_STATUS_OK_200 == cachedProfile.Status) {
				result = true;
			}
			return result;
		}

		public static string ExternalIpAddress() {
			string result = string.Empty;
			if (IsClientLoggedIn()) {
				result = cachedProfile.ExternalIpAddress;
			}
			return result;
		}

		public static bool IsDelegateAllowed() {
			// Throws if CachedProfile is null. Delegates count only for a logged-in (200) profile.
			return (RESPONSE_STATUS_OK_200 == CachedProfile.Status) && CachedProfile.IsDelegatesAllowed;
		}

		public static bool IsDnrDropdownsEnabled() {
			var result = false;
			if (CachedProfile.XpClientPack != null)
			{
				// Defaults to enabled when the key is absent, but only once a client pack has been
				// cached.
				var intValue = XpClientPack.GetCachedOverridableIntValue(@"ALLOW_DNR_DROPDOWNS", 1);
				if (1 == intValue)
				{
					result = true;
				}
			}
			return result;
		}

		private static int orionMainIterations = 0;

		private static OrionMessage orionMessage = null;
		public static OrionMessage OrionMessage {
			get {
				return orionMessage;
			}
		}

		#endregion
		#endregion

		#region methods

		#region public

		public static void Init(Brand argBrand) {
			//store brandname etc
			brand = argBrand;
			//read local app settings
			AppSettings.ReadAppSettingsFromSettingsFiles();
			//update the 'suppress' variables to be false, so upgrade nags ARE displayed (unless MOSS value override suppresses them)
			AppSettings.UpgradeRequiredSuppress = false;
			// Reset at every start so that upgrade prompts can appear again in this session.
			AppSettings.UpgradeAvailableSuppress = false;
			//read prior settings, including the profile last received from the Orion DO
			ReadOrionProfileFromSettingsFiles();

			Logger.Log(@"Initial CachedProfile.ConferenceList.Count=" + CachedProfile.ConferenceList.Count + @" conferences");

			if (null == cachedProfile.XpClientPack) {
				Logger.Log(@"Initial CachedProfile.XpClientPack is null");
			} else {
				Logger.Log(@"Initial CachedProfile.XpClientPack contains data");
			}

		}
		
		public static void Start() {
			try {
				// Each call makes a new thread and overwrites orionThread, so an older thread
				// still running is no longer tracked.
				orionThread = new Thread(OrionMain);
				orionThread.IsBackground = true;
				orionThread.Priority = ThreadPriority.Lowest;
				orionThread.Name = "Orion";
				orionThread.Start();
			} catch (Exception e) {
				Logger.Log("Exception caught when starting orionThread: " + e.StackTrace);
				if (null != orionThread) {
				    try {
                        orionThread.Abort();
				    } catch (Exception e1) {
				        Logger.Log("Problem aborting orionThread: " + e1.StackTrace);
				    } finally {
                        orionThread = null;
				    }
				} else {
					Logger.Log("Thread seems to have been cleaned up despite Exception during start, because there was no Orion thread to abort (it is null)");
				}
			}
		}

		/// <summary>
		/// Stop attempts to stop the background orion thread, and waits up to X seconds far it to stop.
		/// If the background thread doesn't stop by then we try to leave it running.
		/// </summary>
		public static void Stop() {
			Logger.Log(@"OrionAdaptor.Stop() was called");
			// Interrupt takes effect only while the thread is blocked, for example in
			// Thread.Sleep. A request already under way keeps running until its own timeout.
			if (null != orionThread && IsOrionThreadRunning) {
				try {
					orionThread.Interrupt();
				} catch (Exception e) {
					Logger.LogException(@"Caught exception when trying to interrupt orionThread", e);
				} finally {
					// Waits up to THREAD_STOP_TIME_MILLIS, 2000 ms by default, for the worker to
					// leave its sleep or request. The reference is dropped even if the thread is
					// still running.
					var customThreadTime = XpClientPack.GetCachedOverridableIntValue(@"THREAD_STOP_TIME_MILLIS", Constants.DEFAULT_THREAD_STOP_TIME_MILLIS);
					orionThread.Join(customThreadTime);
					orionThread = null;
				}
			}
			if (IsOrionThreadRunning) {
				Logger.LogWarning(@"Orion thread was still running when stop had completed");
			}
		}

		public static void StartWithCredentials(AccessCodePair newAccessCodePair) {
			try {
                //cleanup
			    if (IsOrionThreadRunning) {
					Logger.LogWarning(@"Orion thread was still running when stop had completed");
			    }
				Logger.Log(@"Starting the Orion thread with credentials");
				accessCodePair = newAccessCodePair;
				//clear the login guid because we are login with regular credentials
				loginGuid = string.Empty;
				// set this to 0 because it is about the next provautodetection
				AppSettings.ResetReqSeq();
				Start();
			}
			catch(Exception e)
			{
				Logger.LogException(@"Problem starting the Orion thread with credentials", e);
			}
		}

		public static void StartWithLoginGuid() {
			try {
                //cleanup
			    if (IsOrionThreadRunning) {
					Logger.LogWarning(@"Orion thread was still running when stop had completed");
			    }
				Logger.Log(@"Starting the Orion thread with loginGuid");
				//clearly the login aspect (unless it's not actually cleared elsewhere)
				accessCodePair = new AccessCodePair();
				// set this to 0 because it is about the next provautodetection
				AppSettings.ResetReqSeq();
				Start();
			} catch (Exception e) {
				Logger.LogException(@"Problem starting the Orion thread with credentials", e);
			}
		}

		#endregion

		#region threadworker

		/// <summary>
		/// Worker loop run on the background Orion thread. Each pass fetches a profile, appends
		/// delegated conferences and hands the result to processOrionProfile, which decides through
		/// keepRunning whether to go round again. Only the pending-provisioning paths set it to
		/// true.
		/// </summary>
		private static void OrionMain() {
			//used to break out of loop
			var keepRunning = true;
			// Measured once before the loop, so "Signed In" is tracked only when this run started
			// with no stored R2UserGuid and with credentials or a login guid. Refreshes of a
			// session that already exists never track it.
			var doingFreshLogin = string.IsNullOrEmpty(AppSettings.R2UserGuid) && ( accessCodePair.IsPairComplete() || (string.Empty != Utils.NonNullString(LoginGuid)));
			var loginSuccess = false;
			try {
				while (keepRunning) {
					//be default we don't keep running unless some error state keeps us looping
					keepRunning = false;

					++orionMainIterations;
					Logger.Log(@"Starting new loop in OrionMain, orionMainIterations=" + orionMainIterations +
							   @", R2UserGuid=" + AppSettings.R2UserGuid);

					var orionProfile = OrionProfile.NoResponse;

					try {
						var isNewLogin = false;
						//get the orion profile, e.g. for us as a user
						if (brand.Environment == Constants.Environment.TestPending) {
							//set this up to return pending so we can debug pending mode
							orionProfile = new OrionProfile(RESPONSE_STATUS_PROVISIONING_PENDING_100);
							Logger.LogWarning(@"Setting lastOrionProfile to PENDING as a test");
						} else {
							var txId = Utils.NewGuid();
							orionProfile = getProfile(orionProfile, txId);
							//set isNewLogin flag to regular login again (it will already be off unless we did a loginGuid login with the next step
							isNewLogin = string.IsNullOrEmpty(AppSettings.R2UserGuid) && (accessCodePair.IsPairComplete() || (string.Empty != Utils.NonNullString(LoginGuid)));
							// Runs for every outcome. appendDelegatedConferences does nothing
							// unless the status is 200 or 202 and delegates are allowed, and it
							// can replace the profile with DelegateDownloadProblem.
							appendDelegatedConferences(ref orionProfile, txId); //yep this goes here no matter what happened above
						}
						Logger.Log(@"Profile fetch attempt is complete, status=" + orionProfile.Status + @", length=" + orionProfile.HttpPayload.Length + @" bytes, now starting to process the profile");

						processOrionProfile(ref keepRunning, ref loginSuccess, ref orionProfile, isNewLogin);
						if (doingFreshLogin) {
							if (loginSuccess) {
								trackSignedIn();
							}
						}

					} catch (ThreadInterruptedException e) {
						Logger.LogException(@"Caught thread interrupt (inner) in OrionMain method", e);
						// finish loop
						keepRunning = false;
					} catch (Exception e) {
						Logger.LogException(@"Caught exception in OrionAdaptor's Main method", e);
						// force not to keep looping
						keepRunning = false;
						// sleep between profile refreshes, to make it less likely to happen again, while still allowing eventual reconnect
						try {
							// sleepBetweenProfileRefreshes only logs now, so this catch does not
							// actually pause before the thread ends.
							sleepBetweenProfileRefreshes();
						} catch (ThreadInterruptedException e1) {
							Logger.LogException(@"Caught ThreadInterruptedException when sleeping after exception in inner catch block in OrionMain", e1);
						} catch (Exception e1) {
							Logger.LogException(@"Caught exception when sleeping after exception in inner catch block in OrionMain", e1);
						}
					}
					Logger.Log(@"Iteration " + orionMainIterations + @" of the OrionMain while() loop has ended");
				} // while
				Logger.Log(@"OrionMain method has ended");
			} catch (Exception e) {
				Logger.LogException(@"Caught exception (outer) in OrionMain method", e);
			}
		}

		private static void trackSignedIn() {
			//segment fields
			var segmentEmail = LoginEmail;
			var segmentSignInMethod = LoginMethod;
			//segment dictionary
			var segmentProperties = new Dictionary<string, string>(){
				{"email", segmentEmail},
				{"signInMethod", segmentSignInMethod}
			};
			//put it togther
			AnalyticsAdaptor.Track(@"Signed In", segmentProperties);
		}

		/// <summary>
		/// Returns the profile it was given, so the caller can put it in place of the last profile
		/// in one step.
		/// </summary>
		private static OrionProfile logOutAndSetLastOrionProfile(OrionProfile orionProfileToSet, bool clearCachedUserSettings, string logoutMessage, string logMessage) {
			var result = orionProfileToSet;
			LogOut(result, logoutMessage, clearCachedUserSettings);
			Logger.LogWarning(logMessage);
			return result;
		}

		private static void processOrionProfile(ref bool keepRunning, ref bool isLoginSuccess, ref OrionProfile lastOrionProfile, bool isLastOrionProfileNewLogin) {
			//NOTE: this code is really important as it is what makes this OrionProfile actually useful
			//this place should keep the pieces together after we try to work out what the result is from 
			//the #### variety of server side possibilities (see OrionProfile enumerated values that are fake results)
			switch (lastOrionProfile.Status) {
				case RESPONSE_STATUS_OK_200: {
					var newUser = lastOrionProfile.User;
					// A 200 with no user or no R2UserGuid cannot be used as a session, so it is
					// turned into a synthetic failure profile and cached settings are cleared. The
					// next launch then asks for login again.
					if (null == newUser || string.IsNullOrEmpty(newUser.R2UserGuid))
					{
                        //can't open the profile because there was no User or no R2UserGuid so there is a problem and we need to force another login
                        OrionProfile newProfile;
						string logoutMessage;
						string logMessage;
						if (null == newUser)
						{
							newProfile = OrionProfile.NoUserInResponse;
							logoutMessage = "LOGIN_MESSAGE_MISC_STATUS_CODES";
							logMessage = "Profile was 200-OK but did not contain User, so replaced it with NoUserInResponse instead, to trigger login.";
						}
						else
						{
							// newUser exists, but there is no r2UserGuid (the login token), making it unusable
							newProfile = OrionProfile.NoR2UserGuidInResponse;
							logoutMessage = "LOGIN_MESSAGE_MISC_STATUS_CODES";
							logMessage = "Profile was 200-OK but did not contain R2USER_GUID, so replaced it with NoR2UserGuidInResponse instead, to trigger login.";
						}
						lastOrionProfile = logOutAndSetLastOrionProfile(newProfile, true, logoutMessage, logMessage);
						keepRunning = false;
					}
					else
					{
						//really log into this good profile
						cacheNewProfile(lastOrionProfile);
						//no longer need to repeatedly loop
						keepRunning = false;
						//xp custom properties
						//NOTE: we need to allow these to come in because prior to this Milestone, they were specified using special local settings
						//that used the default Constants (Constants.XP_UPGRADE_URL etc) but the getters on AppSettings don't default properly yet
						//this CHANGE came in with 20.4.16f
						AppSettings.UpgradeUrl = XpClientPack.GetCachedOverridableStringValue(@"UPGRADE_URL", string.Empty);
						AppSettings.MinimumVersion = XpClientPack.GetCachedOverridableStringValue(@"MINIMUM_VERSION", string.Empty);
						AppSettings.CurrentVersion = XpClientPack.GetCachedOverridableStringValue(@"CURRENT_VERSION", string.Empty);
						AppSettings.SegmentWriteKey = XpClientPack.GetCachedOverridableStringValue(@"SEGMENT_WRITE_KEY", string.Empty);

						//update the 'suppress' variables to be false, so upgrade nags ARE displayed
						AppSettings.UpgradeRequiredSuppress = false;
						AppSettings.UpgradeAvailableSuppress = false;

						//BILLING CODE SETTINGS
						//use xp features to update local settings (but only if the user is newly logging in)
						if (isLastOrionProfileNewLogin) {
							switch (PromptForBillingCode_Server) {
								case "prompt":
									AppSettings.PromptBillingCode = true;
									break;
								case "optional":
									AppSettings.PromptBillingCode = false;
									break;
								default:
									//do nothing
									break;
							}
						}

						//version etc

						if (IsUpgradeRequired()) {
							//the addin is too old
							lastOrionProfile = logOutAndSetLastOrionProfile(OrionProfile.VersionNotSupported, false, "LOGIN_MESSAGE_VERSION_NOT_SUPPORTED", "Profile was 200-OK but installed version is not supported, so replaced it with VersionNotSupported instead, to trigger login.");
							keepRunning = false;
						} else {
							// have loaded profileOut into Settings, so sleep, then continue OrionMain loop
							isLoginSuccess = true;
							sleepBetweenProfileRefreshes();
						}

						// Runs for both the upgrade-required and the success paths.
						CsaServerAdaptor.Restart(brand);
					}
					break;
				}
				case RESPONSE_STATUS_USE_CACHED_PROFILE_202: {
					//no action from server, maybe there was an error mapping clientID etc (like in old 0.3 clients)
					//as of 5.x clients this means profile is not yet current, but is still working
					if (RESPONSE_STATUS_OK_200 == cachedProfile.Status) {
						//client has a valid profile, so sleep, then continue OrionMain loop
						isLoginSuccess = true;
						sleepBetweenProfileRefreshes();
						keepRunning = false;
					} else {
						//client has no valid profile, so do login stuff, then exit OrionMain loop
						LogOut(lastOrionProfile, "LOGIN_MESSAGE_NO_CACHED_PROFILE_60003", true);
						//it is intentional that we do not sleepBetweenProfileRefreshes() here
						keepRunning = false;
					}
					break;
				}
				case FAKE_RESPONSE_SSO_AUTO_PROV_IN_PROGRESS:
					ssoAutoProvInProgress(lastOrionProfile);
					// SSO auto-provisioning still running is reported as a success, so the
					// fresh-login tracking in OrionMain fires. R2UserGuid has already been
					// cleared, so the next start goes through autodetect again.
					isLoginSuccess = true;
					keepRunning = false;
					break;
				case RESPONSE_STATUS_PROVISIONING_PENDING_100:
					provisioningPending(lastOrionProfile);
					// The only path that loops at once. provisioningPending has already slept for
					// the REQ_SEQ-based interval, and the next pass repeats autodetect because
					// R2UserGuid was cleared.
					keepRunning = true;
					break;
				case RESPONSE_STATUS_SERVICE_NOT_ALLOWED_7401:
				case RESPONSE_STATUS_SWITCHING_DEVICES_NOT_ALLOWED_7003401:
					LogOut(lastOrionProfile, "LOGIN_MESSAGE_NOT_ALLOWED", true);
					keepRunning = false;
					break;
				case RESPONSE_STATUS_REGISTRATION_FAILED_210:
					// Registration failure logs out but keeps the user's cached settings (false).
					LogOut(lastOrionProfile, "LOGIN_MESSAGE_REGISTRATION_FAILED_210", false);
					keepRunning = false;
					break;
				case RESPONSE_STATUS_CHALLENGE_USER_7404:
				case RESPONSE_STATUS_NOT_FOUND_7003404:
					LogOut(lastOrionProfile, "LOGIN_MESSAGE_NOT_FOUND", true);
					keepRunning = false;
					break;
				case FAKE_RESPONSE_FORCE_LOGIN:
					LogOut(lastOrionProfile, string.Empty, true);
					keepRunning = false;
					break;
				case FAKE_RESPONSE_DELEGATE_DOWNLOAD_PROBLEM:
					// Replaced with the shared DelegateDownloadProblem instance so that later
					// reference-equality checks against it match.
					lastOrionProfile = OrionProfile.DelegateDownloadProblem;
					LogOut(lastOrionProfile, "LOGIN_MESSAGE_DELEGATE_DOWNLOAD_PROBLEM", true);
					keepRunning = false;
					break;
				case FAKE_RESPONSE_NO_SERVER_NAMES:
				case FAKE_RESPONSE_NO_USER_IN_RESPONSE:
				case FAKE_RESPONSE_NO_R2USER_GUID_IN_RESPONSE:
				case RESPONSE_STATUS_UNKNOWN_VERB_7405:
				case RESPONSE_STATUS_MALFORMED_REQUEST_7400:
				case RESPONSE_STATUS_INVALID_ARGUMENTS_7416:
				case RESPONSE_STATUS_ACCOUNT_DOES_NOT_EXIST_7002404:
				case RESPONSE_STATUS_CONFERENCE_DOES_NOT_EXIST_7004404:
					// All these codes collapse into one profile and one generic login message. The
					// original status code reaches only the log written before this point.
					lastOrionProfile = OrionProfile.MiscErrorCannotLogin;
					LogOut(lastOrionProfile, "LOGIN_MESSAGE_MISC_STATUS_CODES", true);
					keepRunning = false;
					break;
				case RESPONSE_STATUS_SERVER_ERROR_7500:
					//moved here because we don't want to log out the user anymore if they have a good profile but session manager reports 7500
					if (RESPONSE_STATUS_OK_200 == cachedProfile.Status) {
						sendOrionMessage(lastOrionProfile.Status, "LOGIN_MESSAGE_SERVER_ERROR");
						sleepBetweenProfileRefreshes();
					} else {
						LogOut(lastOrionProfile, "LOGIN_MESSAGE_SERVER_ERROR", true);
					}
					keepRunning = false;
					break;
				default:
					//this no longer means log out per se, it can mean keep whatever profile data we have (if any),
					//e.g. FAKE_RESPONSE_NO_RESPONSE i.e. -1 normally indicates a connection problem or an incomplete server response

					var message = string.Empty;
					switch (lastOrionProfile.Status) {
						case FAKE_RESPONSE_CONNECT_FAILURE:
							message = "LOGIN_MESSAGE_CONNECT_FAILURE";
							break;
						case FAKE_RESPONSE_TIMEOUT:
							message = "LOGIN_MESSAGE_TIMEOUT";
							break;
						case FAKE_RESPONSE_WEB_EXCEPTION:
							message = "LOGIN_MESSAGE_WEB_EXCEPTION";
							break;
						case FAKE_RESPONSE_NO_RESPONSE:
						default:
							message = "LOGIN_MESSAGE_UNKNOWN_STATUS";
							break;
					}
					//if cachedProfile is good then don't log out just sleep and update ui
					if (cachedProfile.Status == RESPONSE_STATUS_OK_200 || cachedProfile.Status == RESPONSE_STATUS_PROVISIONING_PENDING_100) {
						sendOrionMessage(lastOrionProfile.Status, message);
						//be consistent about whether we call sleepBetweenProfileRefreshes() here
						if (RESPONSE_STATUS_OK_200 == cachedProfile.Status) {
							sleepBetweenProfileRefreshes();
							keepRunning = false;
						} else if (RESPONSE_STATUS_PROVISIONING_PENDING_100 == cachedProfile.Status) {
							// Pending keeps looping after the back-off sleep, the same as the
							// PROVISIONING_PENDING_100 case above.
							sleepBetweenPendingProvAutoDetects();
							keepRunning = true;
						}
					} else {
						// With no good or pending cached profile, a transport failure is treated
						// as a logout and clears cached settings.
						LogOut(lastOrionProfile, message, true);
						keepRunning = false;
					}
					break;
			}
		}

		private static OrionProfile getProfile(OrionProfile argLastOrionProfile, string argTxId) {
			// An empty R2UserGuid means no session token. Autodetect runs only if credentials or a
			// login guid are there to send; otherwise ForceLogin makes the login UI appear.
			if (string.IsNullOrEmpty(AppSettings.R2UserGuid)) {
				// no access token, need to execute PROV_AUTODETECT or force login
				if ( accessCodePair.IsPairComplete( ) || (string.Empty != Utils.NonNullString(LoginGuid))) {
					//have login data, so do provautodetect and bind to get an access token
					argLastOrionProfile = provAutoDetectAndBind(argTxId);
				} else {
					//have NO login data, so invalidate the profile, which forces the login box to be triggered
					argLastOrionProfile = OrionProfile.ForceLogin;
					Logger.Log("Setting lastOrionProfile to ForceLogin, because no R2USER_GUID or credentials are available.");
				}
			} else {
				//have an r2userguid, so do the normal refresh of the profile, using this r2userguid
				argLastOrionProfile = refreshProfile();
			}
			return argLastOrionProfile;
		}

		public static bool IsUpgradeRequired() {
			var result = false;
			// Version checks apply only in Prod and Sflab, so other environments never report an
			// upgrade as required or available.
			if (brand.Environment == Constants.Environment.Prod || brand.Environment == Constants.Environment.Sflab) {
				if (string.Empty != AppSettings.MinimumVersion) {
					var clientVersion = new ClientVersion(brand.BUILD_NUMBER);
					var serverMinimumVersion = new ClientVersion(AppSettings.MinimumVersion);
					// Only an exact -1 from CompareTo counts as older. This relies on
					// ClientVersion returning -1, 0 or 1 rather than just any negative number.
					if (-1 == clientVersion.CompareTo(serverMinimumVersion)) {
						result = true;
					}
				}
			}
			return result;
		}

		public static bool IsUpgradeAvailable() {
			var result = false;
			if (brand.Environment == Constants.Environment.Prod || brand.Environment == Constants.Environment.Sflab) {
				if (string.Empty != AppSettings.CurrentVersion && string.Empty != AppSettings.UpgradeUrl) {
					var clientVersion = new ClientVersion(brand.BUILD_NUMBER);
					var serverCurrentVersion = new ClientVersion(AppSettings.CurrentVersion);
					if (-1 == clientVersion.CompareTo(serverCurrentVersion)) {
						result = true;
					}
				}
			}
			return result;
		}

		public static void GetLoginMethod(string email) {
			//fire off a thread to get the login method
			Thread getLoginMethodThread = null;
			try {
				getLoginMethodThread = new Thread(() => {
					try {
						GetLoginMethodBgThreadExec(email);
					} catch (Exception exception) {
						Logger.LogException(@"Caught exception on the getLoginMethodThread (this exception might have already been logged): ", exception);
					}
				});
				getLoginMethodThread.IsBackground = true;
				getLoginMethodThread.Priority = ThreadPriority.Lowest;
				getLoginMethodThread.Name = "GetLoginMethod";
				Logger.Log(@"Starting getLoginMethodThread");
				getLoginMethodThread.Start();
				Logger.Log(@"getLoginMethodThread started OK");
			} catch (Exception e) {
				Logger.Log("Exception caught when starting getLoginMethod thread: " + e.StackTrace);
				//send a message saying the LoginMethod was found, and the response was generic, and we dunno whats going on
				GetLoginMethodResult.Helper.OnGetLoginMethodUpdated(EventArgs.Empty);
				if (null != getLoginMethodThread) {
				    try {
						getLoginMethodThread.Abort();
				    } catch (Exception e1) {
				        Logger.Log("Problem aborting getLoginMethodThread: " + e1.StackTrace);
				    } finally {
                        getLoginMethodThread = null;
				    }
				} else {
					Logger.Log("Thread seems to have been cleaned up despite Exception during start, because there was no getLoginMethodThread to abort (it is null)");
				}
			}
		}

		private static void GetLoginMethodBgThreadExec(string email) {
			//do provauto stuff first, because by default this is the primary and backup hostname, but can it be overridden by appsettings to be a dev/staging hostname
			var txId = Utils.NewGuid();
			loginEmail = email;             
			loginMethod = string.Empty;
			loginGuid = string.Empty;
			lastServerNameTried = string.Empty;
			// Looked up again on each use because in Dev the host can be overridden from the
			// settings files.
			Logger.Log("Trying primary getLoginMethodResult server:" + LookupProvAutodetectHostname()); //must look this up after cachedProfile is done
			lastServerNameTried = LookupProvAutodetectHostname();
			var loginMethodResult = getLoginMethodFromOneServer(email, LookupProvAutodetectHostname(), txId);//see function for how we get this hostname, can change if debugging/testing
			Logger.Log(@"Primary getLoginMethodResult.Status="+ loginMethodResult.Status); //have lookup each time because it is overrideable, so we want it get a different value each time
			// Negative statuses are the synthetic transport failures, so only those fall through
			// to the backup host. A server status such as 7404 from the primary is kept.
			if(0 > loginMethodResult.Status) { //normally if cachedProfile is null this is -1 i.e. FAKE_RESPONSE_NO_RESPONSE (corresponds to NoResponse enum value)
				Logger.Log("Trying backup getLoginMethodResult server:" + brand.ProvAutoDetectBackup); //no need to look this up, there is no backup hostname override
				// Recorded so that Saml2SignInUrl points the browser at the host that actually
				// answered the lookup.
				lastServerNameTried = brand.ProvAutoDetectBackup;
				loginMethodResult = getLoginMethodFromOneServer(email, brand.ProvAutoDetectBackup, txId); //think we will never get good status here from the prime loginMethodResult
				Logger.Log("Backup getLoginMethodResult.Status="+ loginMethodResult.Status);
			}

			//whether we received good or bad response, update the login values so that the UI appears correct
			switch (loginMethodResult.Status) {
				case RESPONSE_STATUS_OK_200:
					loginMethod = loginMethodResult.LoginMethod;
					//read the LOGIN_GUID if there is one
					loginGuid = loginMethodResult.LoginGuid;
					break;
				default:
					//do nothing
					break;
			}

			//send a message to the UI, it will respond by running UpdateUiAfterGetLoginMethod() which uses GetLoginMethod() to work out what was determined
			GetLoginMethodResult.Helper.OnGetLoginMethodUpdated(EventArgs.Empty);
		}

		private static GetLoginMethodResult getLoginMethodFromOneServer(string email, string hostName, string txId) {
			var result = GetLoginMethodResult.NoResponse;
			try {
				var url = new Url(protocol, hostName, @"/orion/cs_autoprovisioning.aspx?");
				var payload = generateGetLoginMethodPayload(email, txId); //have to create this again because we run through the different servers
				// The default of 100 seconds is multiplied by 1000 before being passed to
				// PostToUrl.
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS);
				Logger.Log(@"geLoginMethod timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"geLoginMethod " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_GET_LOGIN_METHOD, @"REQUEST", txId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"geLoginMethod httpPayload received");
				result = new GetLoginMethodResult(httpPayload);
				var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				logData = LogData.CreateLogData(null, null, result.Status, responseFull, ACTION_VALUE_GET_LOGIN_METHOD, @"RESPONSE", txId);
				Logger.Log(logData, Constants.LogLevel.Profile);
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during GET_LOGIN_METHOD, status=" + webExcepStatus.ToString() + ", stacktrace follows", e);
				switch (webExcepStatus) {
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.SendFailure:
					case WebExceptionStatus.ConnectionClosed:
					case WebExceptionStatus.TrustFailure:
					case WebExceptionStatus.SecureChannelFailure:
					case WebExceptionStatus.KeepAliveFailure:
						result = GetLoginMethodResult.ConnectFailure;
						break;
					case WebExceptionStatus.Timeout:
						result = GetLoginMethodResult.Timeout;
						break;
					default:
						result = GetLoginMethodResult.WebException;
						break;
				}
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during GET_LOGIN_METHOD", e);
			}
			return result;
		}


        /////////////////
		public static string Saml2SignInUrl() {
			var result = string.Empty;
			// Uses whichever host was tried last. That is normally the one from GetLoginMethod,
			// but refreshes and binds overwrite it.
			var url = new Url(protocol, lastServerNameTried, @"/orion/cs_login_saml2.aspx?");
			result = url.UrlString;
			return result;
		}
		
		//used on the same url as we redirect the browser to using Saml2SignInUrl() above, to log in
		public static byte[] Saml2SignInPostData()
		{
			var txId = Utils.NewGuid(); //generated in exactly the same manner as the old provAutoDetect, for consistency across all responses etc
			var encoder = new ASCIIEncoding();
			var payload = GenerateSamlLoginPayload(txId);
			var finalResult = encoder.GetBytes(payload);
			return finalResult;
		}

		/////////////////
		public static bool IsSuccessfulIdpAuthRedirectUrl(Uri theUri) {
			var isSsoRedirect = false;
			if (null != theUri) {
				// Prefix match against the redirect URL. The first read of
				// SuccessfulSsoIdpAuthRedirectUrl can make a blocking PROV_BOOTSTRAP request.
				isSsoRedirect = theUri.ToString().StartsWith(SuccessfulSsoIdpAuthRedirectUrl);
			}
			return isSsoRedirect;
		}

		#endregion

		#region profilelookup

		//do PROV_AUTODETECT and USER_BIND_TO_DEVICE, to get an R2USER_GUID (and cache it, although got fresh from server) and a new ORION_PRIMARY hostname
		//send all output to the OrionProfile object and return that
		//uses server-side score by default to return us a r2userguid and hostname to work with, we do not use the hostname returned from server directly
		private static OrionProfile provAutoDetectAndBind(string argTxId) {
			Logger.Log(@"Attempting provAutoDetectAndBind, orionMainIterations=" + orionMainIterations);
			var result = OrionProfile.NoResponse;
			//every time we do provautodetect, the REQ_SEQ needs to be incremented
			AppSettings.IncrementReqSeq();
			//do provAutoDetect, to get the first Orion hostname and R2USER_GUID
			ProvAutoDetectResult lastProvAutoDetectResult = ProvAutoDetectResult.NoResponse;
			Logger.Log(@"Trying primary provAutoDetect server:" + LookupProvAutodetectHostname()); //must look this up after cachedProfile is done
			lastProvAutoDetectResult = makeProvAutoDetectAttempt(lastProvAutoDetectResult, LookupProvAutodetectHostname(), argTxId); //note that if the return status is somehow positive but no r2userguid was extracted this will fail because it does not set status negative in that case
			Logger.Log(@"Primary lastProvAutoDetectResult.Status=" + lastProvAutoDetectResult.Status + @", orionMainIterations=" + orionMainIterations); //have this code after lookup each time because it is overrideable, so should get a different value each time
			// As in GetLoginMethodBgThreadExec, only transport failures, which have negative
			// statuses, move on to the backup host.
			if (0 > lastProvAutoDetectResult.Status) { //normally if cachedProfile is null this is -1 i.e. FAKE_RESPONSE_NO_RESPONSE (corresponds to NoResponse enum value)
				Logger.Log(@"Trying backup provAutoDetect server:" + brand.ProvAutoDetectBackup); //no need to look this up, hostname overrides are not possible
				lastProvAutoDetectResult = makeProvAutoDetectAttempt(lastProvAutoDetectResult, brand.ProvAutoDetectBackup, argTxId); //note that if the return status is somehow positive but no r2userguid was extracted this will fail because it does not set status negative in that case
				Logger.Log(@"Backup lastProvAutoDetectResult.Status=" + lastProvAutoDetectResult.Status + @", orionMainIterations=" + orionMainIterations);
			}
			
			if (RESPONSE_STATUS_OK_200 == lastProvAutoDetectResult.Status) {
				// The AUTO_PROVISION token in place of a real guid means SSO provisioning is not
				// finished. The guid stays empty so that the next run repeats autodetect rather
				// than binding.
				if (R2USER_GUID_SSO_AUTO_PROV_TOKEN == lastProvAutoDetectResult.R2UserGuid) {
					result = OrionProfile.SsoAutoProvInProgress;
					AppSettings.R2UserGuid = string.Empty;
					Logger.Log(@"Detected SsoAutoProvInProgress, changing status to " + result.Status);
				} else {
					//use the provautodetect result to hold the r2userguid (which login token we will send next)
					AppSettings.R2UserGuid = lastProvAutoDetectResult.R2UserGuid; //makeProvAutoDetectRequest() already checked that the r2userguid is not empty

					//do USER_BIND_TO_DEVICE, using each serverName to try to bind to a device, after this is done a profile should be present
					var serverNameList = lastProvAutoDetectResult.ServerList;
					Logger.Log(@"lastProvAutoDetectResult.ServerList.Count=" + lastProvAutoDetectResult.ServerList.Count);
					// An empty server list leaves NoServerNames in place because the loop below
					// then has nothing to run.
					if (0 == lastProvAutoDetectResult.ServerList.Count) {
						Logger.LogWarning(@"The PROV_AUTODETECT returned no server names, so returning OrionProfile.NoServerNames");
						result = OrionProfile.NoServerNames;
					}
					var trial = 0;
					foreach (var serverName in serverNameList) {
						trial++;
						lastServerNameTried = serverName;
						Logger.Log(@" provAutoDetectAndBind: trying server " + trial + @":" + serverName);
						result = getUserBindToDevice(serverName, argTxId); //makeProvAutoDetectRequest() already checked that allowed servernames are not empty
						// A negative status means the next server should be tried. The first
						// non-negative answer, even an error code, ends the search. If every
						// server fails, the last failure is returned.
						if (0 > result.Status) {
							Logger.Log(@"provAutoDetectAndBind: no response from server, or problem connecting to server " + trial + @":" + serverName + @", status=" + result.Status);
						} else {
							Logger.Log(@"provAutoDetectAndBind: got status " + result.Status + @" from server " + trial + @":" + serverName);
							break;
						}
					}
				}
			} else {
				result = new OrionProfile(lastProvAutoDetectResult.Status);
			}
			return result;
		}

		private static ProvAutoDetectResult makeProvAutoDetectAttempt(ProvAutoDetectResult padr, string hostName, string argTxId) {
			// An unset or unknown method leaves padr as it was passed in, NoResponse (-1). That
			// makes provAutoDetectAndBind try the backup host and then fail.
			switch (loginMethod) {
				case LOGIN_METHOD_MISALIN:
					padr = getProvAutodetect(accessCodePair, hostName, argTxId);
					break;
				case LOGIN_METHOD_SAML2:
					padr = getProvAutodetect(loginGuid, hostName, argTxId);
					break;
				default: {
					Logger.LogWarning(@"loginMethod was not one of the expected values:  " + loginMethod + @", so login will not be attempted.");
					break;
				}
			}
			return padr;
		}

		//AKA do login
		private static ProvAutoDetectResult getProvAutodetect(AccessCodePair accessCodePair, string hostName, string txId) {
			return getProvAutodetect(accessCodePair, string.Empty, hostName, txId);
		}

		private static ProvAutoDetectResult getProvAutodetect(string loginGuid, string hostName, string txId) {
			return getProvAutodetect(null, loginGuid, hostName, txId);
		}

		private static ProvAutoDetectResult getProvAutodetect(AccessCodePair accessCodePair, string loginGuid, string hostName, string txId) {
			var result = ProvAutoDetectResult.NoResponse;
			try {
				var url = new Url(protocol, hostName, @"/orion/cs_autoprovisioning.aspx?");
				var payload = string.Empty;
				// Exactly one of accessCodePair and loginGuid must be supplied. Both or neither
				// throws, and the general catch below returns NoResponse.
				if (null != accessCodePair && string.Empty == Utils.NonNullString(loginGuid)) {
					payload = generateProvAutoDetectPayload(accessCodePair, txId); //have to create this again because we run through the different servers
				} else if (null == accessCodePair && string.Empty != Utils.NonNullString(loginGuid)) {
					payload = generateProvAutoDetectPayload(loginGuid, txId); //have to create this again because we run through the different servers
				} else {
					throw new Exception(@"Incorrect arguments were provided to getProvAutodetect.  Login will not be attempted.");
				}
				// With no override the timeout is 100 seconds, turned into 100000 ms below.
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS);
				Logger.Log(@"provAutoDetect timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				//do not write the password to the log
				var loggedPayload = payload;
				if (null != accessCodePair && !string.IsNullOrEmpty(accessCodePair.AccessCodeParticipant)) {
					// The participant code is sent as USER_PASSWORD, so it is masked in the logged
					// copy only. The real payload still carries it.
					loggedPayload = payload.Replace(@"&USER_PASSWORD=" + Uri.EscapeDataString(accessCodePair.AccessCodeParticipant), @"&USER_PASSWORD=********");
				}
				var requestHeader = @"provAutoDetect " + url.UrlString + Environment.NewLine + loggedPayload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_PROV_AUTODETECT, @"REQUEST", txId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"provAutoDetect httpPayload received");
				result = new ProvAutoDetectResult(httpPayload);
				var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				logData = LogData.CreateLogData(null, null, result.Status, responseFull, ACTION_VALUE_PROV_AUTODETECT, @"RESPONSE", txId);
				Logger.Log(logData, Constants.LogLevel.Profile);
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during PROV_AUTODETECT, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
				switch (webExcepStatus) {
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.SendFailure:
					case WebExceptionStatus.ConnectionClosed:
					case WebExceptionStatus.TrustFailure:
					case WebExceptionStatus.SecureChannelFailure:
					case WebExceptionStatus.KeepAliveFailure:
						result = ProvAutoDetectResult.ConnectFailure;
						break;
					case WebExceptionStatus.Timeout:
						result = ProvAutoDetectResult.Timeout;
						break;
					default:
						result = ProvAutoDetectResult.WebException;
						break;
				}
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during PROV_AUTODETECT", e);
			}
			return result;
		}

		private static OrionProfile getUserBindToDevice(string argHostName, string argTxId) {
			var result = OrionProfile.NoResponse;
			try {
				var url = new Url(protocol, argHostName, @"/orion/cs_jalvotix.aspx?");
				var payload = generateUserBindToDevicePayload(argTxId); //have to create this again because we run through the different servers
				// Default of 100 seconds, with no minimum enforced here.
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"USER_BIND_TO_DEVICE_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_USER_BIND_TO_DEVICE_REQUEST_TIMEOUT_SECONDS);
				Logger.Log(@"userBindToDevice timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"userBindToDevice " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_USER_BIND_TO_DEVICE, @"REQUEST", argTxId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"getUserBindToDevice httpPayload received");
				result = new OrionProfile(httpPayload);
				var resultStatus = result.Status;
				var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				// Reads Account and User before the status check, so this code relies on a non-200
				// OrionProfile still having non-null Account and User. A null reference here would
				// be reported as NoResponse.
				logData = LogData.CreateLogData(result.Account.UfkAccount, result.User.UfkUser, resultStatus, responseFull, ACTION_VALUE_USER_BIND_TO_DEVICE, @"RESPONSE", argTxId);
				Logger.Log(logData, Constants.LogLevel.Profile);
				if (result.Status != RESPONSE_STATUS_OK_200) {
					//keep only the status if it was not a 200
					result = new OrionProfile(resultStatus);
				}
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during USER_BIND_TO_DEVICE, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
				switch (webExcepStatus) {
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.SendFailure:
					case WebExceptionStatus.ConnectionClosed:
					case WebExceptionStatus.TrustFailure:
					case WebExceptionStatus.SecureChannelFailure:
					case WebExceptionStatus.KeepAliveFailure:
						result = OrionProfile.ConnectFailure;
						break;
					case WebExceptionStatus.Timeout:
						result = OrionProfile.Timeout;
						break;
					default:
						result = OrionProfile.WebException;
						break;
				}
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during USER_BIND_TO_DEVICE", e);
			}
			return result;
		}

		private static OrionProfile refreshProfile() {
			var result = OrionProfile.NoResponse;
			//strategy: we now have a pretty good cachedProfile so we should keep using this hostname
			var serverNameList = cachedProfile.ServerList;
			Logger.Log("Attempting to refresh profile, orionMainIterations=" + orionMainIterations + @", there are " + serverNameList.Count + @" servers to try in the CachedProfile's list ");
			if (0 == serverNameList.Count) {
				Logger.LogWarning(@"Logging out because refreshProfile can't find any entries in CachedProfile.serverList");
				result = OrionProfile.NoServerNames;
			} else {
				var trial = 0;
				foreach (var serverName in serverNameList) {
					trial++;
					lastServerNameTried = serverName;
					Logger.Log(@" refreshProfile: trying server " + trial + @":" + serverName);
					// Sends the cached profile's timestamp so the server can reply 202 when
					// nothing has changed.
					var profileLastRefreshTs = cachedProfile.LastRefreshTs;
					result = getUserProfileLookup(serverName, profileLastRefreshTs); //makeProvAutoDetectRequest() already checked that allowed servernames are not empty
					if (0 > result.Status) {
						Logger.Log(@"refreshProfile: no response from server, or problem connecting to server " + trial + @":" + serverName + @", status=" + result.Status);
					} else {
						Logger.Log(@"refreshProfile: got status " + result.Status + @" from server " + trial + @":" + serverName);
						break;
					}
				}
			}
			return result;
		}

		private static OrionProfile getUserProfileLookup(string hostName, string lastRefreshTs) {
			var url = new Url(protocol, hostName, @"/orion/cs_jalvotix.aspx?");
			var txId = Utils.NewGuid();
			var payload = generateUserProfileLookupPayload(lastRefreshTs, txId);
			var result = OrionProfile.NoResponse;
			try {
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS);
				if(Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS > payloadTimeout) {
					Logger.LogWarning("Using hardcoded minimum for USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS because value in profile was "+ payloadTimeout);
					// With no override the timeout is 100 seconds; anything under 60 is raised to 60, e.g. an override of 30
					// becomes 60 and 60 * 1000 = 60000 ms goes to PostToUrl.
					payloadTimeout = Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS; //minimum is 30 seconds we force at least 60
				}
				Logger.Log(@"userProfileLookup timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"userProfileLookup " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_USER_PROFILE_LOOKUP, @"REQUEST", txId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"userProfileLookup httpPayload received");
				result = new OrionProfile(httpPayload);
				var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				logData = LogData.CreateLogData(result.Account.UfkAccount, result.User.UfkUser, result.Status, responseFull, ACTION_VALUE_USER_PROFILE_LOOKUP, @"RESPONSE", txId);
				Logger.Log(logData, Constants.LogLevel.Profile);
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during USER_PROFILE_LOOKUP, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
				switch (webExcepStatus) {
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.SendFailure:
					case WebExceptionStatus.ConnectionClosed:
					case WebExceptionStatus.TrustFailure:
					case WebExceptionStatus.SecureChannelFailure:
					case WebExceptionStatus.KeepAliveFailure:
						result = OrionProfile.ConnectFailure;
						break;
					case WebExceptionStatus.Timeout:
						result = OrionProfile.Timeout;
						break;
					default:
						result = OrionProfile.WebException;
						break;
				}
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during USER_PROFILE_LOOKUP", e);
			}
			return result;
		}

		private static void appendDelegatedConferences(ref OrionProfile argLastOrionProfile, string argTxId) {
			try {
				if (null != argLastOrionProfile) {
					// A 202 reply also needs delegates appended, since the delegate list and
					// profiles are refreshed on their own timestamps.
					if (RESPONSE_STATUS_OK_200 == argLastOrionProfile.Status || RESPONSE_STATUS_USE_CACHED_PROFILE_202 == argLastOrionProfile.Status) {
						if (argLastOrionProfile.IsDelegatesAllowed) {
							//do the delegate download... if it not available, displayerr (no internet access/not allowed by softswitch)
							Logger.Log(@"Need to download delegate list from the server");

							//read in any cached list and get its last refresh ts
							var listLastRefreshTs = string.Empty;
							var cachedDelegateList = readCachedDelegateList();
							if (null != cachedDelegateList) {
								listLastRefreshTs = cachedDelegateList.LastRefreshTs;
							}
							Logger.Log(@"listLastRefreshTs=" + listLastRefreshTs);

							//NOTE: the returned value may be good (sent 200 or 202) or be DelegateDownloadProblem 
							var newDelegateList = getUserDelegateListLookup(listLastRefreshTs, argTxId);
							var newDelegateProfileList = new List<OrionProfile>();
							Logger.Log(@"newDelegateList status=" + newDelegateList.Status);
							switch (newDelegateList.Status)
							{
								case FAKE_RESPONSE_NO_RESPONSE:
								case FAKE_RESPONSE_TIMEOUT:
								case FAKE_RESPONSE_CONNECT_FAILURE:
								case FAKE_RESPONSE_WEB_EXCEPTION:
								// Transport failures and 202 both fall back to the cached list.
								// Only a cached list whose status is 200 is accepted, and without
								// one the delegate download has failed.
								case RESPONSE_STATUS_USE_CACHED_PROFILE_202:
									//hostname cannot be updated and otherwise we generally mean the same thing, 
									//so use the data we have in the cache as long as it is good.
									if (null != cachedDelegateList && cachedDelegateList.Status == RESPONSE_STATUS_OK_200)
									{
										Logger.Log("The cached delegate list is OK, so using that");
										newDelegateList = cachedDelegateList;
									}
									else
									{
										//nothing in cache to fall back on
										Logger.LogWarning("There was no good cachedDelegateList to fall back on, so this is a delegateDownloadProblem");
										newDelegateList = OrionUserDelegateList.DelegateDownloadProblem;
									}
									break;
								case RESPONSE_STATUS_OK_200:
									//good list received, so use it in preference
									Logger.Log("Using latest delegate list received from server with status 200");
									break;
								default:
									//default means server response with status codes that display the "general" error message and signs you out
									Logger.LogWarning("The status code of the newDelegateList indicates a delegateDownloadProblem");
									newDelegateList = OrionUserDelegateList.DelegateDownloadProblem;
									break;
							}

							// Reference comparison with the shared sentinel instance.
							if (OrionUserDelegateList.DelegateDownloadProblem == newDelegateList) {
								//we still don't have a good latest list from the server, so we still have a delegateDownloadProblem
								argLastOrionProfile = OrionProfile.DelegateDownloadProblem;
							}
							else
							{
								//by now we have acquired a delegate list either from server or from cache, so try to load/update all the profiles
								for (var cacheFileItemId = 1;
									 cacheFileItemId <= newDelegateList.DelegateListCount;
									 cacheFileItemId++) {
									// Delegate entries are numbered from 1 to match the d1..dN
									// settings file keys, and this list is indexed from 0.
									var delegatedR2UserGuid = newDelegateList.DelegatedR2UserGuidList[cacheFileItemId - 1];

									//read in any cached list and get its last refresh ts
									var thisProfileLastRefreshTs = string.Empty;
									var cachedDelegateProfile = readCachedDelegateProfile(delegatedR2UserGuid);
									if (null != cachedDelegateProfile) {
										thisProfileLastRefreshTs = cachedDelegateProfile.LastRefreshTs;
									}
									Logger.Log("For profile " + delegatedR2UserGuid + ", lastRefreshTs=" + thisProfileLastRefreshTs);
								
									//NOTE: the returned value may be good (sent 200 or 202) or be DelegateDownloadProblem 
									var newDelegateProfile = getUserDelegateProfileLookup(delegatedR2UserGuid, thisProfileLastRefreshTs, argTxId);
									switch (newDelegateProfile.Status)
									{
										case FAKE_RESPONSE_NO_RESPONSE:
										case FAKE_RESPONSE_TIMEOUT:
										case FAKE_RESPONSE_CONNECT_FAILURE:
										case FAKE_RESPONSE_WEB_EXCEPTION:
										case RESPONSE_STATUS_USE_CACHED_PROFILE_202:
											//hostname cannot be updated and otherwise we generally mean the same thing, 
											//so use the data we have in the cache as long as it is good.
											if (null != cachedDelegateProfile && cachedDelegateProfile.Status == RESPONSE_STATUS_OK_200)
											{
												Logger.Log("Using cachedDelegatedProfile");
												newDelegateProfile = cachedDelegateProfile;
											}
											else
											{
												//nothing in cache to fall back on
												Logger.LogWarning("There was no good cachedDelegateProfile to fall back on, so this is a delegateDownloadProblem");
												newDelegateProfile = OrionProfile.DelegateDownloadProblem;
											}
											break;
										case RESPONSE_STATUS_OK_200:
											//good profile received, so use it in preference
											Logger.Log("Using latest delegate profile received from server with status 200 for user with r2UserGuid "+ delegatedR2UserGuid);
											break;
										default:
											//default means server response with status codes that display the "general" error message and signs you out
											Logger.LogWarning("The status code of newDelegatedProfile for delegate "+cacheFileItemId+", r2UserGuid "+delegatedR2UserGuid+", indicates a delegateDownloadProblem");
											newDelegateProfile = OrionProfile.DelegateDownloadProblem; 
											break;
									}

									// One delegate that cannot be loaded is skipped rather than
									// failing the whole profile, so the other delegates'
									// conferences still show.
									if (OrionProfile.DelegateDownloadProblem == newDelegateProfile) {
										//we have a problem, don't add it to the new delegateProfileList - we need to keep going in case there a more profiles to download
										Logger.LogWarning("Could not download the delegated profile for "+ newDelegateList.DisplayNameUserList[cacheFileItemId - 1] +" with r2UserGuid="+delegatedR2UserGuid);
									} else {
										//we have a good profile, so add it to the list
										newDelegateProfileList.Add(newDelegateProfile);
									}
								}

								// Always true here because this branch never sets the problem
								// profile. The delegate list and profiles are attached to whatever
								// main profile came back.
								if (OrionProfile.DelegateDownloadProblem != argLastOrionProfile) {
									//by now we have acquired all delegate profiles either from server or from cache, so update the argLastOrionProfile 
									//so that the addin knows that it has a new list that can be cached, and any conferences from the delegate profiles
									//that should be appended to the conference display list
									argLastOrionProfile.DelegateProfileList = newDelegateProfileList;
									argLastOrionProfile.DelegateList = newDelegateList;
									//add any other delegate conferences from any valid profiles to the primary profile, so that they
									//all display in the drop-down/list
									foreach (var delegateProfileItem in newDelegateProfileList) {
										foreach (var confItem in delegateProfileItem.ConferenceList) {
											confItem.IsDelegatedToMe = true;
											// Delegated conferences are appended to the main list
											// and flagged so they can be told apart.
											// WriteCachedProfileToSettingsFiles saves them
											// separately under the d keys.
											argLastOrionProfile.ConferenceList.Add(confItem);
										    Logger.Log("Added conference "+confItem.AccessCodeLeader+" to lastOrionProfile.ConferenceList, total is now " +
                                                   argLastOrionProfile.ConferenceList.Count);
										}
									}
								}
							}
							// Returns early so that the "no delegated profiles" log line below is
							// written only when delegates were not fetched at all.
							return;
						}
					}
				}
				Logger.Log("No delegated profiles need to be fetched from the server");
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during getDelegatedConferences, stack trace follows:", e);
				// Any exception while fetching delegates replaces the whole main profile.
				// processOrionProfile then logs the user out.
				argLastOrionProfile = OrionProfile.DelegateDownloadProblem;
			}
		}

		private static OrionUserDelegateList getUserDelegateListLookup(string lastRefreshTs, string argTxId) {
			var url = new Url(protocol, lastServerNameTried, @"/orion/cs_jalvotix.aspx?");
			var payload = generateUserDelegateListLookupPayload(lastRefreshTs, argTxId);
			// If the HTTP payload is empty or an exception is thrown, the result stays
			// FAKE_RESPONSE_NO_RESPONSE (-1). The caller then falls back to the cache.
			var result = new OrionUserDelegateList(FAKE_RESPONSE_NO_RESPONSE);
			try {
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS);
				if(Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS > payloadTimeout) {
					Logger.LogWarning("Using hardcoded minimum for USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS because value in profile was "+ payloadTimeout);
					// Same floor as the profile lookup: the delegate list request shares the
					// USER_PROFILE_LOOKUP timeout key and is never given less than 60 seconds.
					payloadTimeout = Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS; //minimum is 30 seconds we force at least 60
				}
				Logger.Log(@"userDelegateListLookup timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"userDelegateListLookup " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_USER_DELEGATE_LIST_LOOKUP, @"REQUEST", argTxId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"userDelegateListLookup httpPayload received");
				// Transport errors are not mapped to Timeout or ConnectFailure here. All failures
				// come back as -1, and the caller treats them the same as 202.
				if (!string.IsNullOrEmpty(httpPayload)) {
					//there is real text in the httpPayload, so we should be able to read a 2xx status from the server
					result = new OrionUserDelegateList(httpPayload);
					Logger.Log(@"Downloaded delegate list from the server, delegateListCount=" + result.DelegateListCount);
				    var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				    logData = LogData.CreateLogData(null, null, result.Status, responseFull, ACTION_VALUE_USER_DELEGATE_LIST_LOOKUP, @"RESPONSE", argTxId);
				    Logger.Log(logData, Constants.LogLevel.Profile);
				}
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during USER_DELEGATE_LIST_LOOKUP, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during USER_DELEGATE_LIST_LOOKUP", e);
			}
			return result;
		}

		private static OrionProfile getUserDelegateProfileLookup(string argDelegatedR2UserGuid, string argLastRefreshTs, string argTxId) {
			var result = OrionProfile.NoResponse;
			// Sent to the last server tried, which after a bind or refresh is the server that
			// answered the main profile request.
			var url = new Url(protocol, lastServerNameTried, @"/orion/cs_jalvotix.aspx?");
			var payload = generateUserDelegateProfileLookupPayload(argDelegatedR2UserGuid, argLastRefreshTs, argTxId); //same url is used for both
			try {
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS", Constants.DEFAULT_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS);
				if(Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS > payloadTimeout) {
					Logger.LogWarning("Using hardcoded minimum for USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS because value in profile was "+ payloadTimeout);
					// Same floor again for each delegate profile request, which also reads the
					// USER_PROFILE_LOOKUP timeout key.
					payloadTimeout = Constants.MINIMUM_USER_PROFILE_LOOKUP_REQUEST_TIMEOUT_SECONDS; //minimum is 30 seconds we force at least 60
				}
				Logger.Log(@"userDelegateProfileLookup timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"userDelegateProfileLookup " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_USER_DELEGATE_PROFILE_LOOKUP, @"REQUEST", argTxId); //don't have ufkR2User or ufkAccount yet
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"userDelegateProfileLookup httpPayload received");
				if (!string.IsNullOrEmpty(httpPayload)) {
					//there is real text in the httpPayload, so we should be able to read a 2xx status from the server
					result = new OrionProfile(httpPayload);
				    var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				    logData = LogData.CreateLogData(null, null, result.Status, responseFull, ACTION_VALUE_USER_DELEGATE_PROFILE_LOOKUP, @"RESPONSE", argTxId);
				    Logger.Log(logData, Constants.LogLevel.Profile);
				}
			} catch (WebException e) {
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during USER_DELEGATE_PROFILE_LOOKUP, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
			} catch (Exception e) {
				Logger.LogException(@"Caught exception during USER_DELEGATE_PROFILE_LOOKUP", e);
			}
			return result;
		}

		private static OrionUserDelegateList readCachedDelegateList() {
			OrionUserDelegateList result = null;
			// Key d0 holds the delegate list. An empty read means no list is cached and gives
			// null.
			var httpPayload = Utils.ReadEncryptedBinaryValueFromSettingsFiles(@"d0");
			if (string.Empty != httpPayload) {
				result = new OrionUserDelegateList(httpPayload);
			}
			return result;
		}

		private static OrionProfile readCachedDelegateProfile(string delegatedR2UserGuid) {
			OrionProfile result = null;
			var cachedDelegateList = readCachedDelegateList();
			if (null != cachedDelegateList) {
				// The profile's d key depends on its position in the cached list, so it matches
				// only while the list and the d files were written together by
				// WriteCachedProfileToSettingsFiles.
				for (var cacheItemNumber = 1; cacheItemNumber <= cachedDelegateList.DelegatedR2UserGuidList.Count; cacheItemNumber++) {
					var candidateDelegatedR2UserGuid = cachedDelegateList.DelegatedR2UserGuidList[cacheItemNumber - 1];
					if (candidateDelegatedR2UserGuid == delegatedR2UserGuid) {
						//read this candidate because it is the one we are looking for
						var httpPayload = Utils.ReadEncryptedBinaryValueFromSettingsFiles(@"d" + cacheItemNumber);
						if (string.Empty != httpPayload) {
							result = new OrionProfile(httpPayload);
						}
						break;
					}
				}
			}
			return result;
		}
		#endregion

		#region profileprocessing

		private static void cacheNewProfile(OrionProfile newProfile) {
			var lastStatus = CachedProfile.Status;
			//1.2.0 decided to switch to the R2USER_GUID value that comes back in the profile, instead of the last input taken from provAutoDetect; fixes the double logout issue when doing loginGuid logins
			AppSettings.R2UserGuid = newProfile.User.R2UserGuid;
			// Must come before WriteCachedProfileToSettingsFiles, which writes the cachedProfile
			// field, not newProfile.
			CachedProfile = newProfile;
			//write the cachedProfile out to the settings files
			WriteCachedProfileToSettingsFiles();
			//update ownership of instrfkexp in segmentio for analytics
			AnalyticsAdaptor.Identify();
			if (RESPONSE_STATUS_OK_200 == lastStatus) {
				//if we are already logged in don't alert every x mins
				if (orionMainIterations > 1) {
					sendOrionMessage(newProfile.Status, "LOGOUT_MESSAGE_SUCCESSFULLY_REFRESHED_PROFILE");
				}
			} else {
				sendOrionMessage(newProfile.Status, "LOGOUT_MESSAGE_SUCCESSFULLY_LOGGED_IN_AS");
			}
		}

		private static void provisioningPending(OrionProfile newProfile) {
			var lastStatus = CachedProfile.Status;
			//1.2.0 set r2userguid to empty because we do not want to keep pinging the server with an r2userguid that no longer belongs to us
			AppSettings.R2UserGuid = string.Empty;
			CachedProfile = newProfile;
			//write the cachedProfile out to the settings files
			WriteCachedProfileToSettingsFiles();
			//update ownership of instrfkexp in segmentio for analytics
			AnalyticsAdaptor.Identify();
			//update the 'suppress' variables to be false, so upgrade nags ARE displayed
			AppSettings.UpgradeRequiredSuppress = false;
			AppSettings.UpgradeAvailableSuppress = false;
			// Announced only when entering pending, not on every retry.
			if (RESPONSE_STATUS_PROVISIONING_PENDING_100 != lastStatus) {
				//if we are already pending don't alert every x mins
				sendOrionMessage(newProfile.Status, "LOGOUT_MESSAGE_PROFILE_PENDING");
			}
			//do not log person out, we just don't have access for them yet
			sleepBetweenPendingProvAutoDetects();
		}

		private static void ssoAutoProvInProgress(OrionProfile newProfile) {
			AppSettings.R2UserGuid = string.Empty;
			CachedProfile = newProfile;
			//write the cachedProfile out to the settings files
			WriteCachedProfileToSettingsFiles();
			//update ownership of instrfkexp in segmentio for analytics
			AnalyticsAdaptor.Identify();
			//update the 'suppress' variables to be false, so upgrade nags ARE displayed
			AppSettings.UpgradeRequiredSuppress = false;
			AppSettings.UpgradeAvailableSuppress = false;
			sendOrionMessage(newProfile.Status, string.Empty);
		}

		public static void LogOut(OrionProfile newProfile, string loginMessage, bool clearCachedUserSettings) {
			//clear this here so we login again when we loop (full login or loginGuid login must be reset)
			AppSettings.R2UserGuid = string.Empty;
			//reset this value because we are going to need a good post to provautodetect after this
			AppSettings.ResetReqSeq();
			// The logout status profile is also written to the p file, so the next Init reads the
			// logged-out state back in.
			CachedProfile = newProfile;
			//write the cachedProfile out to the settings files
			WriteCachedProfileToSettingsFiles();
			//update ownership of instrfkexp in segmentio for analytics
			AnalyticsAdaptor.Identify();
			//just to be safe... i guess either logout only happens immediately after a proper login so this should already be empty
			accessCodePair = new AccessCodePair();
			loginGuid = string.Empty;
			//clear the cache on logout if the boolean is set
			if (clearCachedUserSettings) {
				AppSettings.ClearCachedAppSettingsOnLogout(); //welcome message count
				EditableJoinNumber.ClearManuallyAddedNumbersFromSettingsFiles(); //custom join numbers
				DialInSelection.ClearDialInSelectionStatusesFromSettingsFiles(); //dialin selection
				ClearManuallyAddedBillingCodesFromSettingsFiles(); //invoicing
				InviteTemplate.ClearCachedInviteImages(); //invite images
			}
			//debug log and ui update
			Logger.Log("Logout completed (status=" + newProfile.Status + ")");
			//we input the login message so we can be tailored depending on the reason for logout
			sendOrionMessage(newProfile.Status, loginMessage);
		}

		//not really where this function should go, it is only accessed by the logout functionality
		public static void ClearManuallyAddedBillingCodesFromSettingsFiles() {
			try {
				Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(@"b", string.Empty);
			} catch (Exception e) {
				Logger.LogException(@"Could not clear manually added billing codes", e);
			}
		}

		private static void sendOrionMessage(int statusCode, string message) {
			// The UI reads the latest message through the OrionMessage property. A new message
			// replaces the old one, with no queue.
			orionMessage = new OrionMessage(statusCode, message);
			Logger.Log("Sent: " + orionMessage.ToString());
		}
		#endregion

		#region profile refreshing (sleep)

		private static void sleepBetweenProfileRefreshes() {
			// Does nothing apart from logging, so after a 200 or 202 OrionMain returns at once and
			// the thread ends. The only loop that repeats is the pending one, which keeps
			// keepRunning true.
			Logger.Log("Sleeping between profile refreshes has been removed, so no sleep or wait action has been performed.");
		}

		private static void sleepBetweenPendingProvAutoDetects() {
			//we need a way to disable this to test pending mode, otherwise pending errors occur for days
			//or slow down the heartbeat so odp doesn't do bad things due to softswitch issues leading to a DOS attack
			var seconds = calcOdpIntervalSeconds();
			if (brand.Environment == Constants.Environment.TestPending) {
				// In the TestPending environment the back-off is fixed at 30 seconds, whatever the
				// REQ_SEQ.
				seconds = 30; //don't want this to be 600
			}
			Logger.Log(@"Going to sleep between pending provAutoDetects for " + seconds + @" seconds");
			// This Sleep is the only real wait in the refresh loop and runs on the Orion thread.
			// Stop() interrupts it, and the ThreadInterruptedException is caught in OrionMain,
			// which ends the loop.
			System.Threading.Thread.Sleep(seconds * 1000);
			Logger.Log(@"Sleeping between pending provAutoDetects has ended");
		}

		private static int calcOdpIntervalSeconds() {
			var result = 60; //default 60 seconds
			//remember that the req_seq is zero when not connected and increments with every provautodetect
			if (AppSettings.ReqSeq > 11) {
				//10mins for anything above numeric value 11
				result = 10 * 60;
			} else if (AppSettings.ReqSeq > 5) {
				//5mins for 6-11
				result = 5 * 60;
			} else {
				//1min for 1-5
				result = 60;
			}
			return result;
		}
		#endregion

		#region payloads

		private static string generateGetLoginMethodPayload(string email, string txId) {
			var result = string.Empty;
			result += @"ACTION=GET_LOGIN_METHOD";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&TXID=" + txId;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&LOGIN_ALIAS=" + Uri.EscapeDataString(Utils.NonNullString(email));
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			return result;
		}

		/// <summary>
		/// Uses the login guid from the last GetLoginMethod. Reading
		/// SuccessfulSsoIdpAuthRedirectUrl may make a bootstrap request the first time.
		/// </summary>
		public static string GenerateSamlLoginPayload(string txId) {
			var result = string.Empty;
			result += @"LOGIN_GUID=" + loginGuid;
			result += @"&REDIRECT_URL=" + SuccessfulSsoIdpAuthRedirectUrl;
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&TXID=" + txId;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			return result;
		}

		private static string generateProvAutoDetectPayload(AccessCodePair accessCodePair, string txId) {
			var result = string.Empty;
			result += @"ACTION=PROV_AUTODETECT";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&TXID=" + txId;
			result += @"&REQ_SEQ=" + AppSettings.ReqSeq.ToString();
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			// A device email list takes the place of the alias and password pair, and only one of
			// the two is ever sent.
			if (!string.IsNullOrEmpty(accessCodePair.DeviceEmailList)) {
				result += @"&DEVICE_EMAIL_LIST=" + accessCodePair.DeviceEmailList;
			} else {
				result += @"&LOGIN_ALIAS=" + Uri.EscapeDataString(Utils.NonNullString(accessCodePair.AccessCodeLeader));
				result += @"&USER_PASSWORD=" + Uri.EscapeDataString(Utils.NonNullString(accessCodePair.AccessCodeParticipant));
			}
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			return result;
		}

		private static string generateProvAutoDetectPayload(string loginGuid, string txId) {
			var result = string.Empty;
			result += @"ACTION=PROV_AUTODETECT";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&TXID=" + txId;
			result += @"&REQ_SEQ=" + AppSettings.ReqSeq.ToString();
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&LOGIN_GUID=" + loginGuid;
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			return result;
		}

		private static string generateProvBootstrapPayload(string argTxId) {
			var result = string.Empty;
			result += @"ACTION=PROV_BOOTSTRAP";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&TXID=" + argTxId;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			return result;
		}

		private static string generateUserBindToDevicePayload(string argTxId) {
			var result = string.Empty;
			result += @"ACTION=USER_BIND_TO_DEVICE";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&R2USER_GUID=" + AppSettings.R2UserGuid;
			result += @"&TXID=" + argTxId;
			result += @"&REGISTRATION_TTL=" + registrationTtlSeconds;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&REGISTRATION_URI=" + Utils.RegistrationUri;
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			return result;
		}

		private static string generateUserProfileLookupPayload(string argLastRefreshTs, string argTxId) {
			var result = string.Empty;
			result += @"ACTION=USER_PROFILE_LOOKUP";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&R2USER_GUID=" + AppSettings.R2UserGuid;
			result += @"&TXID=" + argTxId;
			result += @"&REGISTRATION_TTL=" + registrationTtlSeconds;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&REGISTRATION_URI=" + Utils.RegistrationUri;
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			result += @"&____LAST_REFRESH_TS=" + argLastRefreshTs;
			return result;
		}

		private static string generateUserDelegateListLookupPayload(string argLastRefreshTs, string argTxId) {
			var result = string.Empty;
			result += @"ACTION=USER_DELEGATE_LIST_LOOKUP";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&R2USER_GUID=" + AppSettings.R2UserGuid;
			// A new TXID is generated here, so the argTxId passed in is not used in this request.
			result += @"&TXID=" + Utils.NewGuid();
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			result += @"&____LAST_REFRESH_TS=" + argLastRefreshTs;
			return result;
		}

		private static string generateUserDelegateProfileLookupPayload(string delegatedR2UserGuid, string lastRefreshTs, string argTxId) {
			var result = string.Empty;
			result += @"ACTION=USER_DELEGATE_PROFILE_LOOKUP";
			result += @"&PARTNER_URI=" + LookupPartnerUri();
			result += @"&R2USER_GUID=" + delegatedR2UserGuid;
			result += @"&TXID=" + argTxId;
			result += @"&CLIENTID=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix);
			result += @"&DEVICE_TYPE=" + Utils.GetDeviceType();
			result += @"&DEVICE_IMEI=" + Utils.GetDeviceImei();
			result += @"&____LAST_REFRESH_TS=" + lastRefreshTs;
			return result;
		}

		public static string LookupProvAutodetectHostname() {
			var result = brand.ProvAutoDetectPrimary;
			//only a dev build may override the hostname from the settings files
			if (brand.Environment == Constants.Environment.Dev) {
				var settingsValue = Utils.ReadStringValueFromSettings(@"PROV_AUTODETECT_HOSTNAME");
				if (string.Empty != settingsValue) {
					Logger.Log(@"overriding default provAutodetectHostname, using settings file value instead: " + settingsValue);
					result = settingsValue;
				}
			}
			return result;
		}

		public static string LookupPartnerUri() {
			var result = brand.PartnerUri;
			//only a dev build may override the partner uri from the settings files
			if (brand.Environment == Constants.Environment.Dev) {
				var settingsValue = Utils.ReadStringValueFromSettings(PARTNER_URI);
				if (string.Empty != settingsValue) {
					Logger.Log(@"overriding default partnerUri, using settings files value instead: " + settingsValue);
					result = settingsValue;
				}
			}
			return result;
		}
		#endregion

		#region settings files

		public static void WriteCachedProfileToSettingsFiles() {
			Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(@"p", cachedProfile.HttpPayload);
			Logger.Log(@"Wrote new profile to the user's settings files OK");
			//remove the old delegate files before writing the current ones
			ClearCachedDelegates();
			if (cachedProfile.IsDelegatesAllowed) {
				var delegateListKey = @"d0";
				// Assumes DelegateList is set whenever delegates are allowed. d0 is the list and
				// d1..dN are the profiles, in the same order as DelegatedR2UserGuidList.
				Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(delegateListKey, cachedProfile.DelegateList.HttpPayload);
				Logger.Log(@"Wrote delegateList to user's settings file as " + delegateListKey);
				for (var itemNumber = 1; itemNumber <= cachedProfile.DelegateProfileList.Count; itemNumber++) {
					var delegateProfile = cachedProfile.DelegateProfileList[itemNumber - 1];
					// The key follows the guid's position in the guid list, so a delegate skipped
					// during download does not shift the later ones.
					var delegatedR2UserGuid = delegateProfile.User.R2UserGuid;
					var guidIndex = cachedProfile.DelegateList.DelegatedR2UserGuidList.IndexOf(delegatedR2UserGuid);
					if (0 > guidIndex) {
						Logger.LogWarning(@"Delegate profile " + itemNumber + @", r2UserGuid=" + delegatedR2UserGuid + @" is not in the delegate list, so it was not written");
						continue;
					}
					var delegateProfileKey = @"d" + (guidIndex + 1).ToString();
					Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(delegateProfileKey, delegateProfile.HttpPayload);
					Logger.Log(@"Wrote delegateProfile " + itemNumber + @", r2UserGuid=" + delegatedR2UserGuid + @" to user's settings file as file " + delegateProfileKey);
				}
			}
		}

		public static void ReadOrionProfileFromSettingsFiles() {
			Logger.Log(@"Attempting to read profile from the user's settings files and store it to CachedProfile variable");
			var httpPayload = Utils.ReadEncryptedBinaryValueFromSettingsFiles(@"p");
			Logger.Log(@"Read CachedProfile from settings files, length=" + httpPayload.Length);
			// An empty or missing p file still produces a profile object, whose status decides
			// whether the user counts as logged in.
			var profile = new OrionProfile(httpPayload);
			Logger.Log(@"CachedProfile status='" + profile.Status + @"',StatusMsg='" + profile.StatusMsg + @"'");
			readDelegatedConferencesFromCache(profile);
			// One cached delegate profile that cannot be read makes the whole start-up profile
			// DelegateDownloadProblem, and IsClientLoggedIn then returns false.
			if (OrionUserDelegateList.DelegateDownloadProblem == profile.DelegateList) {
				CachedProfile = OrionProfile.DelegateDownloadProblem;
			} else {
				CachedProfile = profile;
			}
		}

		private static void readDelegatedConferencesFromCache(OrionProfile profile) {
			try {
				var cachedDelegateList = readCachedDelegateList();
				var delegateProfileList = new List<OrionProfile>();
				if (null != cachedDelegateList) {
					var delegateCount = cachedDelegateList.DelegatedR2UserGuidList.Count;
					Logger.Log(@"There are " + delegateCount + @" delegate profiles to load from cache");
					for (var itemNumber = 1; itemNumber <= delegateCount; itemNumber++) {
						var delegatedR2UserGuid = cachedDelegateList.DelegatedR2UserGuidList[itemNumber - 1];
						var delegateProfile = readCachedDelegateProfile(delegatedR2UserGuid);
						if (null != delegateProfile && RESPONSE_STATUS_OK_200 == delegateProfile.Status) {
							delegateProfileList.Add(delegateProfile);
							foreach (var conf in delegateProfile.ConferenceList) {
								conf.IsDelegatedToMe = true;
								profile.ConferenceList.Add(conf);
							}
						} else {
							Logger.LogWarning(@"Could not load good delegate profile " + itemNumber + @", r2UserGuid=" + delegatedR2UserGuid + @" from cache");
							profile.DelegateList = OrionUserDelegateList.DelegateDownloadProblem;
						}
						Logger.Log(@"Added conferences for delegate " + itemNumber + @", r2UserGuid=" + delegatedR2UserGuid + @" to main conference list");
					}
					Logger.Log(@"All cached conferences were loadaed and added to main conference list OK");
				}
				// The cached list is attached only if every delegate profile loaded. Otherwise the
				// sentinel set above stays in place.
				if (OrionUserDelegateList.DelegateDownloadProblem != profile.DelegateList) {
					profile.DelegateList = cachedDelegateList;
					profile.DelegateProfileList = delegateProfileList;
				}
			} catch (Exception e) {
				Logger.LogException(@"Caught exception when reading delegates/conferences from cache, stack trace follows:", e);
				profile.DelegateList = OrionUserDelegateList.DelegateDownloadProblem;
			}
		}

		public static void ClearCachedDelegates() {
			try {
				// The path is built directly here, so it has to match wherever Utils keeps the
				// settings files for the d* deletion to reach them.
				var settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\");
				// The pattern matches every file whose name starts with d, including d0 and all
				// delegate profile files.
				var delegateFilePattern = @"d*";
				var settingsDirectory = new DirectoryInfo(settingsFolder);
				foreach (var delegateFile in settingsDirectory.GetFiles(delegateFilePattern)) {
					try {
						delegateFile.Delete();
					} catch (Exception e) {
						Logger.LogException(@"Caught exception when trying to delegate delegate cache file " + delegateFile.FullName + @", stack trace follows:", e);
					}
				}
				Logger.Log(@"Cleared cached delegates settings files OK");
			} catch (Exception e) {
				Logger.LogException(@"Caught exception when trying to delete user's delegates settings files , stack trace follows", e);
			}
		}
		#endregion

		#region Wrapper Properties

		public static bool IsOrionThreadRunning
		{
			get
			{
				var result = false;
				if (null != orionThread)
				{
					var threadState = orionThread.ThreadState;
					// Unstarted, running, waiting and aborted threads all count as running. Only
					// Stopped counts as not running.
					result = ThreadState.Stopped != threadState;
				}
				return result;
			}
		}

		private static string registrationTtlSeconds
		{
			get
			{
				var result = string.Empty; //12 hours for production (matches doubling strategy where profiles expire after 6 hours)
				var intValue = XpClientPack.GetCachedOverridableIntValue(@"PROFILE_REFRESH_INTERVAL_SECONDS", Constants.DEFAULT_PROFILE_REFRESH_INTERVAL_SECONDS);
				// Values below one hour are raised to 3600. The TTL sent is twice the interval:
				// the default 43200 gives "86400", and an override of 600 becomes 3600 and gives
				// "7200".
				if (Constants.MINIMUM_PROFILE_REFRESH_INTERVAL_SECONDS > intValue)
				{
					Logger.LogWarning("Used minimum value for sleep time between profile refreshes because cached profile value was " + intValue);
					intValue = Constants.MINIMUM_PROFILE_REFRESH_INTERVAL_SECONDS;
				}
				// The doubled value is returned as a string because it is concatenated straight
				// into the REGISTRATION_TTL field of the bind and lookup payloads.
				result = (2 * intValue).ToString();
				Logger.Log("registrationTtlSeconds=" + result);
				return result;
			}
		}

		public static int AllowAltairMonitor_Server
		{
			get
			{
				// Anything other than 0, 2 or 4, or an exception while reading, counts as 0, which
				// means the local setting is used.
				int result = 0; //where 0=unknown i.e. respect local settings, 2=on, 4=off
				try
				{
					if (cachedProfile.XpClientPack != null)
					{
						result = CachedProfile.XpClientPack.GetOverridableIntValue(@"UI_F_LOCALNAMES_TO_SERVER", 0);
					}
				}
				catch (Exception e)
				{
					Logger.LogException(@"Caught exception when looking up UI_F_LOCALNAMES_TO_SERVER from profile, stack strace follows:", e);
				}
				//accept only 0, 2, 4
				switch (result)
				{
					case 0:
					case 2:
					case 4:
						//do nothing
						break;
					default:
						result = 0; //fudge it to 0 if result is anything else
						break;
				}
				return result;
			}
		}

		public static bool AllowAltairMonitor
		{
			get
			{
				bool result = false; //default
				switch (AllowAltairMonitor_Server)
				{
					case 2:
						result = true;
						break;
					case 4:
						result = false;
						break;
					default:
						//local setting
						result = AppSettings.AllowAltairMonitorLocal;
						break;
				}
				return result;
			}
		}

		public static string PromptForBillingCode_Server {
			get {
				var result = @"skip";
				try {
					// A null capability or feature value throws here, is logged, and leaves
					// "skip". Matching is case-insensitive because of ToLower.
					result = CachedProfile.XpUserCap.FeatureProjectCodePrompt;
					result = result.ToLower();
				}
				catch (Exception e) {
					Logger.LogException(@"Caught exception when looking up FEATURE_PROJECT_CODE_PROMPT from profile, stack strace follows:", e);
				}
				//accept only certain valid values, otherwise use default
				switch (result) {
					case @"skip":
					case @"required":
					case @"optional":
					case @"prompt":
						//do nothing
						break;
					default:
						result = @"skip"; //fudge it to skip if result is anything else
						break;
				}
				return result;
			}
		}

		#endregion

		#region thread (tcp connection) to CSA server 

		public static ProvBootstrapResult GetProvBootstrap(string hostName)
		{
			var result = ProvBootstrapResult.NoResponse;
			try
			{
				var url = new Url(protocol, hostName, @"/orion/cs_autoprovisioning.aspx?");
				var txId = Utils.NewGuid();
				var payload = generateProvBootstrapPayload(txId);
				// Unlike the other autodetect calls, the fallback here is 30 seconds, i.e. 30000
				// ms.
				var payloadTimeout = XpClientPack.GetCachedOverridableIntValue(@"PROV_AUTODETECT_REQUEST_TIMEOUT_SECONDS", 30);
				Logger.Log(@"provBootstrap timeoutSeconds = " + payloadTimeout + @", orionMainIterations=" + orionMainIterations);
				var requestHeader = @"provBootstrap " + url.UrlString + Environment.NewLine + payload;
				var logData = LogData.CreateLogData(null, null, 0, requestHeader, ACTION_VALUE_PROV_BOOTSTRAP, @"REQUEST", txId);
				Logger.Log(logData, Constants.LogLevel.Profile);
				var httpPayload = Utils.PostToUrl(url.UrlString, payload, payloadTimeout * 1000, ORION_LOGIN_POST_CONTENT_TYPE);
				Logger.Log(@"provBootstrap httpPayload received");
				result = new ProvBootstrapResult(httpPayload);
				var responseFull = httpPayload + Environment.NewLine + @"===END===================================================";
				logData = LogData.CreateLogData(null, null, result.Status, responseFull, ACTION_VALUE_PROV_BOOTSTRAP, @"RESPONSE", txId);
				Logger.Log(logData, Constants.LogLevel.Profile);
			}
			catch (WebException e)
			{
				var webExcepStatus = e.Status;
				Logger.LogException(@"Caught WebException during PROV_BOOTSTRAP, status=" + webExcepStatus.ToString() + @", stacktrace follows", e);
				switch (webExcepStatus)
				{
					case WebExceptionStatus.NameResolutionFailure:
					case WebExceptionStatus.ConnectFailure:
					case WebExceptionStatus.SendFailure:
					case WebExceptionStatus.ConnectionClosed:
					case WebExceptionStatus.TrustFailure:
					case WebExceptionStatus.SecureChannelFailure:
					case WebExceptionStatus.KeepAliveFailure:
						result = ProvBootstrapResult.ConnectFailure;
						break;
					case WebExceptionStatus.Timeout:
						result = ProvBootstrapResult.Timeout;
						break;
					default:
						result = ProvBootstrapResult.WebException;
						break;
				}
			}
			catch (Exception e)
			{
				Logger.LogException(@"Caught exception during PROV_BOOTSTRAP", e);
			}
			return result;
		}

		private static string successfulSsoIdpAuthRedirectUrl = null;

		private static string SuccessfulSsoIdpAuthRedirectUrl {
			get {
				// Resolved once, on first use, then cached for the process. An empty result is
				// replaced by the built-in URL, so later reads never repeat the bootstrap request.
				if (null == successfulSsoIdpAuthRedirectUrl) {
					InitSuccessfulSsoIdpAuthRedirectUrl();
				}
				return successfulSsoIdpAuthRedirectUrl;
			}
		}

		private static void InitSuccessfulSsoIdpAuthRedirectUrl()	{
			var result = string.Empty;
			var provAutodetectHostname = LookupProvAutodetectHostname(); //must look this up after cachedProfile is done
			try {
				var provBootstrapResult = GetProvBootstrap(provAutodetectHostname);
				if (RESPONSE_STATUS_OK_200 == provBootstrapResult.Status) {
					// Only a 200 bootstrap reply is read for the redirect key. Failures fall
					// through to the default below.
					result = Utils.StringValueFromKey(provBootstrapResult.KeyValueBootstrapResult, "OUTLOOK_SSO_REDIRECT_URL");
				}
			} catch (Exception e) {
				Logger.LogException("error attempting to get ssoRedirectUrl from PROV_BOOTSTRAP, stack trace follows : ", e);
			}
			if (string.Empty == Utils.NonNullString(result)) {
				result = "https://meet.conferencing.example/outlook-sso/";
			}
			successfulSsoIdpAuthRedirectUrl = result;
		}
		#endregion
		#endregion
	}
}
