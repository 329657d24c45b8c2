using System.Windows.Forms;
using System;
using System.Drawing;
using System.Media;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;

using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.forms;
using com.nordelor.jalvotix.util;


namespace com.nordelor.jalvotix.adaptor
{
	public class UiActions
	{
		// forms
		private static FrmMessageDialog frmMessageDialog = null;
		private static FrmUpgradeRequired frmUpgradeRequired = null;
		private static FrmUpgradeAvailable frmUpgradeAvailable = null;
		internal static FrmLoginMisalin frmLoginMisaLin = null;
		private static FrmChooseMyConference frmChooseMyConference = null;
		private static FrmPreview frmPreview = null;
		private static FrmPreferences frmPreferences = null;
		private static FrmAddRemoveDialIns frmAddRemoveDialIns = null;
		private static FrmChooseNumber frmChooseNumber = null;
		private static FrmChooseBillingCode frmChooseBillingCode = null;

		// conf action forms dictionary: key = Conference.R2ConfGuid, value = FrmConfAction 
		private static Dictionary<string, FrmConfAction> confActionForms = new Dictionary<string, FrmConfAction>();

		// sound player for CSA
		private static SoundPlayer csaSoundPlayer = new SoundPlayer(Properties.Resources.csa_sound);
		/// <summary>
		/// A single shared player exists for all conference alerts.
		/// </summary>
		internal static SoundPlayer CsaSoundPlayer {
			get { return csaSoundPlayer; }
		}

		// brand specified in InitialiseUi() method below
		private static Brand brand = new Brand();

		// timer
		private static Timer uiUpdateTimer = null;

		// whether update reminders are enabled, read from the client pack
		private static int updateRemindersEnabled;

		// counter for debugging purposes
		private static int verboseLogTicksRemaining = 120;

		public static int VerboseLogTicksRemaining
		{
			get { return verboseLogTicksRemaining; }
			private set { verboseLogTicksRemaining = value; }
		}

		// last orion message - to make sure we are not displaying the same OrionMessage twice
		private static OrionMessage lastOrionMessage = null;

		public static event ConferenceAlertHandler OnConferenceAlert;

		internal static void InstantiateForms(Brand argBrand)
		{
			// Read once here; later changes to the client pack do not affect upgrade reminders
			// until this runs again. A value of 0 (the default) turns reminders off unless a
			// caller overrides the flag.
			updateRemindersEnabled = XpClientPack.GetCachedOverridableIntValue("UPDATE_REMINDERS_ENABLED", 0);

			brand = argBrand;

			// make sure login/logout form is usable
			EnsureLoginLogoutFormsUsable();

			// make sure message dialog form is usable
			EnsureMessageDialogFormUsable();

			Logger.Log("Instantiated frmLoginMisaLin, frmMessageDialog");
		}

		/// <summary>
		/// Each call creates a new timer and adds the tick handler again. Calling it twice without
		/// StopUiUpdateTimer leaves the earlier timer running as well.
		/// </summary>
		public static void StartUiUpdateTimer() {
			// start the UI update timer
			Logger.Log("init_step:16");
			uiUpdateTimer = new Timer();
			Logger.Log("init_step:17");
			// note it may pick up hardcoded default value
			int intervalMs = XpClientPack.GetCachedOverridableIntValue("UI_UPDATE_TIMER_INTERVAL_MILLIS", Constants.DEFAULT_UI_UPDATE_TIMER_INTERVAL_MILLIS);
			Logger.Log("init_step:18");
			Logger.Log("uiUpdateTimer.Interval from clientpack/hardcoded default is " + intervalMs);
			// The configured interval is clamped to the range 500 to 1000 ms. For example a pack
			// value of 200 becomes 500 and 5000 becomes 1000, so the form checks run at least once
			// a second and at most twice a second.
			if (intervalMs < Constants.MIN_UI_UPDATE_TIMER_INTERVAL_MILLIS)
			{
				intervalMs = Constants.MIN_UI_UPDATE_TIMER_INTERVAL_MILLIS;
				Logger.Log("uiUpdateTimer.Interval was below hardcoded min of " + Constants.MIN_UI_UPDATE_TIMER_INTERVAL_MILLIS + ", so setting to " + Constants.MIN_UI_UPDATE_TIMER_INTERVAL_MILLIS);
			}
			if (intervalMs > Constants.MAX_UI_UPDATE_TIMER_INTERVAL_MILLIS)
			{
				intervalMs = Constants.MAX_UI_UPDATE_TIMER_INTERVAL_MILLIS;
				Logger.Log("uiUpdateTimer.Interval was above hardcoded max of " + Constants.MAX_UI_UPDATE_TIMER_INTERVAL_MILLIS + ", so setting to " + Constants.MAX_UI_UPDATE_TIMER_INTERVAL_MILLIS);
			}
			uiUpdateTimer.Interval = intervalMs;
			Logger.Log("init_step:19");
			uiUpdateTimer.Tick += new EventHandler(UiTimerTick);
			Logger.Log("init_step:20");
			uiUpdateTimer.Start();
			Logger.Log("init_step:21");
			Logger.Log("init_step:22");
			Logger.Log("UI update timer started, interval = " + uiUpdateTimer.Interval + "ms");
		}

        public static void StopUiUpdateTimer()
        {
            Logger.Log("StopUiUpdateTimer called");
            if (uiUpdateTimer != null)
            {
                try
                {
                    uiUpdateTimer.Stop();
                    Logger.Log("Stopped the UI update timer successfully");
                }
                catch (Exception ex)
                {
                    Logger.LogException("Problem stopping the UI update timer", ex);
                }
            }

            // The field is cleared even if Stop threw, so the next StartUiUpdateTimer always
            // creates a fresh timer.
            uiUpdateTimer = null;
        }

        private static int tickCount = 0;
		/// <summary>
		/// Runs on the UI thread every timer interval. Any exception is logged and swallowed so
		/// that one failing step does not stop later ticks; a failure part-way through skips the
		/// remaining steps only for that tick.
		/// </summary>
		internal static void UiTimerTick(object sender, EventArgs e)
		{
			try
			{
				tickCount++;
				// This counts down with no lower bound and goes negative once the verbose window
				// ends; LogDuringVerboseTicks is given the value to decide whether to log. With
				// the default of 120 and a 1000 ms interval, verbose logging covers roughly the
				// first two minutes.
				verboseLogTicksRemaining--;
				Logger.LogDuringVerboseTicks("TickStart " + tickCount + ", verboseLogTicksRemaining=" + verboseLogTicksRemaining, verboseLogTicksRemaining);
				UpdateLoginLogoutForms();
				Logger.LogDuringVerboseTicks("init_step:56 (tick" + tickCount + ")", verboseLogTicksRemaining);
				UpdateCsaForms();
				Logger.LogDuringVerboseTicks("init_step:57 (tick" + tickCount + ")", verboseLogTicksRemaining);
				UpdateUpgradeForms();
				Logger.LogDuringVerboseTicks("init_step:58 (tick" + tickCount + ")", verboseLogTicksRemaining);
				OutlookAdaptor.SetOptionalButtonVisibilities();
				Logger.LogDuringVerboseTicks("init_step:59 (tick" + tickCount + ")", verboseLogTicksRemaining);
				Logger.LogDuringVerboseTicks("TickEnd " + tickCount, verboseLogTicksRemaining);
			}
			catch (Exception ex)
			{
				Logger.LogException("Exception caught in UiTimerTick " + tickCount, ex);
			}
		}

		private static void UpdateLoginLogoutForms()
		{
			EnsureLoginLogoutFormsUsable();
			EnsureMessageDialogFormUsable();

			// Returns at most one message per tick, and null when nothing new has arrived, in
			// which case the form state is left as it is.
			OrionMessage orionMessage = getNewOrionMessage();
			if (orionMessage == null)
			{
				return;			// nothing to do!
			}

			// The same status code maps to a form mode in each of the three branches below: 200
			// shows the logged-in view, 100 the pending view, and -14 SSO auto-provisioning. Codes
			// -9, -8 and -10 show an error and hide the form; -1 is in that group only when no
			// form is visible. Any other code falls through to the login view with the message.
			if (frmLoginMisaLin.Visible && frmLoginMisaLin.IsFrmLogin)
			{
				Logger.Log("tickCount=" + tickCount + ": login form is visible, newOrionStatus=" + orionMessage.StatusCode + ", newOrionMessage=" + orionMessage.ToString() + ", IsOrionThreadRunning=" + OrionAdaptor.IsOrionThreadRunning);
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionMessage.StatusCode)						// Show Re-Login Form
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.JustLoggedIn);
				}
				else if (OrionAdaptor.RESPONSE_STATUS_PROVISIONING_PENDING_100 == orionMessage.StatusCode)				// Show Login Form with indeterminate progress bar
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.Pending);
				}
				else if (OrionAdaptor.FAKE_RESPONSE_SSO_AUTO_PROV_IN_PROGRESS == orionMessage.StatusCode)		// Show loginform with indeterminte progress bar
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.SsoAutoProvInProgress);
				}
				else if (orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_TIMEOUT ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION)				// Show error msg : try to load cached profile if exist
				{
					// The message may be a localisation key; when it has no localised value the
					// raw text is shown instead, followed by the cached-profile notice on a new
					// line.
					string errorMessage = UtilsUI.GetLocalizedValue(orionMessage.Message);
					if (string.IsNullOrEmpty(errorMessage))
					{
						errorMessage = orionMessage.Message;
					}
					errorMessage = errorMessage + Environment.NewLine + UtilsUI.GetLocalizedValue("MESSAGE_LOAD_CACHED_PROFILE");
					ShowMessageDialog(errorMessage, null);
					frmLoginMisaLin.Hide();
				}
				else	// show login form with message
				{
					// The login form is already showing, so only its message and highlight colour
					// change; this is not a full re-initialisation, and any text the user typed
					// stays in place.
					frmLoginMisaLin.UpdateLoginFormState(orionMessage.Message, BrandConstants.LOGIN_MESSAGE_HIGHLIGHT_COLOUR, false);
				}
			}
			else if (frmLoginMisaLin.Visible && frmLoginMisaLin.IsFrmLogout)											// Logout form is visible
			{
				Logger.Log("tickCount=" + tickCount + ": logout form is visible, orionMessage=" + orionMessage.ToString() + ", IsOrionThreadRunning=" + OrionAdaptor.IsOrionThreadRunning);
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionMessage.StatusCode)						// Show Re-login form (with JustLoggedIn UI)
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.JustLoggedIn);
				}
				else if (OrionAdaptor.FAKE_RESPONSE_SSO_AUTO_PROV_IN_PROGRESS == orionMessage.StatusCode)		// Show loginform with indeterminte progress bar
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.SsoAutoProvInProgress);
				}
				else if (OrionAdaptor.RESPONSE_STATUS_PROVISIONING_PENDING_100 == orionMessage.StatusCode)				// Show Login Form with customMessage
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.Pending);
				}
				else if (orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_TIMEOUT ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION)				// Show error msg : try to load cached profile if exist
				{
					string errorMessage = UtilsUI.GetLocalizedValue(orionMessage.Message);
					if (string.IsNullOrEmpty(errorMessage))
					{
						errorMessage = orionMessage.Message;
					}
					errorMessage = errorMessage + Environment.NewLine + UtilsUI.GetLocalizedValue("MESSAGE_LOAD_CACHED_PROFILE");
					ShowMessageDialog(errorMessage, null);
					frmLoginMisaLin.Hide();
				}
				else	// show login div with customMessage
				{
					UiActions.ShowLoginForm(orionMessage.Message);
				}

			}
			else if (!frmLoginMisaLin.Visible)													// Neither form is currently visible
			{
				Logger.Log("tickCount=" + tickCount + ": no login/out forms are visible, orionMessage=" + orionMessage + ", IsOrionThreadRunning=" + OrionAdaptor.IsOrionThreadRunning);
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionMessage.StatusCode)			// Show Re-login form (with JustLoggedIn UI)
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.JustLoggedIn);
				}
				else if (OrionAdaptor.RESPONSE_STATUS_PROVISIONING_PENDING_100 == orionMessage.StatusCode)	// Show Login Form with customMessage
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.Pending);
				}
				else if (OrionAdaptor.FAKE_RESPONSE_SSO_AUTO_PROV_IN_PROGRESS == orionMessage.StatusCode)		// Show login form with indeterminte progress bar
				{
					UiActions.ShowLogoutForm(orionMessage.Message, FrmLoginMisalin.FormMode.SsoAutoProvInProgress);
				}
				else if (orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_CONNECT_FAILURE ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_TIMEOUT ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_WEB_EXCEPTION ||
						 orionMessage.StatusCode == OrionAdaptor.FAKE_RESPONSE_NO_RESPONSE)					// Show error msg : try to load cached profile if exist
				{
					string errorMessage = UtilsUI.GetLocalizedValue(orionMessage.Message);
					if (string.IsNullOrEmpty(errorMessage))
					{
						errorMessage = orionMessage.Message;
					}
					errorMessage = errorMessage + Environment.NewLine + UtilsUI.GetLocalizedValue("MESSAGE_LOAD_CACHED_PROFILE");
					ShowMessageDialog(errorMessage, null);
					frmLoginMisaLin.Hide();
				}
				else	// show login form with customMessage
				{
					UiActions.ShowLoginForm(orionMessage.Message);
				}
			}

		}

		//
		// Updates the user interface for conferences that are currently running
		//
		private static void UpdateCsaForms()
		{
			OrionProfile orionProfile = OrionAdaptor.CachedProfile;
			if (orionProfile != null)
			{
				List<Conference> confList = orionProfile.ConferenceList;
				if (confList != null && confList.Count > 0)
				{
					foreach (Conference conference in confList)
					{
						// IsDelegatedToMe: If a conf is delegated to a user we don't want CSA to appear
						if (!conference.IsDelegatedToMe)
						{
							UpdateOneCsaForm(conference);
						}
					}
				}
				else
				{
					Logger.Log("There were no conferences in the cached profile, so skipping ");
				}
			}
		}

		//
		// Launches the upgrade required block for feature enabling purposes.
		//
		private static void UpdateUpgradeForms()
		{
			UpdateUpgradeForms(false);
		}

		//
		// Launches the upgrade required block for feature enabling purposes.
		//
		private static void UpdateUpgradeForms(Boolean overrideReminderFlag)
		{
			// Passing true forces the upgrade-available reminder on regardless of the client-pack
			// setting; this is used when the user explicitly checks for an upgrade.
			int remindersEnabled = updateRemindersEnabled;
			if (overrideReminderFlag)
			{
				remindersEnabled = 1;
			}

			try
			{
				EnsureUpgradeRequiredFormUsable();
				EnsureUpgradeAvailableFormUsable();

				// The required-upgrade form takes priority: when it shows, the available form is
				// hidden, so the two are never visible together through this path.
				if (OrionAdaptor.IsUpgradeRequired()
					&& !AppSettings.UpgradeRequiredSuppress)
				{
					if (frmUpgradeAvailable.Visible)
						frmUpgradeAvailable.Hide();

					if (!frmUpgradeRequired.Visible)
					{
						frmUpgradeRequired.Show((IWin32Window)null);
						frmUpgradeRequired.BringToFront();
						/* Hide loginframe if it shown */
						if (frmLoginMisaLin.Visible)
						{
							if (UiActions.frmLoginMisaLin.IsFrmLogin
							&& UiActions.brand.UseMisalinLogin)
								frmLoginMisaLin.Hide();
						}
					}
				}
				else if (OrionAdaptor.IsUpgradeAvailable()
						&& !AppSettings.UpgradeAvailableSuppress
						&& 1 == remindersEnabled)
				{
					// UpgradeRemindAfterTicks holds a local-time DateTime tick value; the
					// available form shows only after that moment. A value of 0 always passes,
					// which means "remind now".
					if (DateTime.Now.Ticks > AppSettings.UpgradeRemindAfterTicks)
					{
						Logger.Log("DateTime.Now.Ticks > AppSettings.UpgradeRemindAfterTicks, so Checking to see if upgrade available form should be shown.");

						if (frmUpgradeRequired.Visible)
							frmUpgradeRequired.Hide();

						if (!frmUpgradeAvailable.Visible)
						{
							frmUpgradeAvailable.Show((IWin32Window)null);
							frmUpgradeAvailable.BringToFront();

							if (frmLoginMisaLin.Visible)
							{
								/* Hide loginframe if it shown */
								if (UiActions.frmLoginMisaLin.IsFrmLogin
								&& UiActions.brand.UseMisalinLogin)
									frmLoginMisaLin.Hide();
							}
						}
					}
				}
				else
				{
					// The available form stays open while Preferences is visible, because the user
					// may have opened it from there.
					if (frmUpgradeAvailable.Visible && !frmPreferences.Visible)
					{
						frmUpgradeAvailable.Hide();
					}

					if (frmUpgradeRequired.Visible)
					{
						frmUpgradeRequired.Hide();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Caught exception when updating state of upgrade forms", ex);
			}
		}

		//
		// Checking for upgrade to let user know if they have already have the latest version, else display upgrade form
		//
		public static void CheckForUpgrade()
		{
			try
			{
				// Clears any earlier "remind later" or suppress choice so that an explicit check
				// can show the upgrade forms again right away.
				AppSettings.UpgradeRemindAfterTicks = 0;
				AppSettings.UpgradeRequiredSuppress = false;
				AppSettings.UpgradeAvailableSuppress = false;

				// With no cached client pack, the upgrade checks here cannot confirm that the
				// client is current, so the user is asked to log in. If an upgrade is already
				// known, no dialog is shown and the timer tick handles it.
				if (OrionAdaptor.CachedProfile != null && OrionAdaptor.CachedProfile.XpClientPack != null)  //profile exist.
				{
					if (!OrionAdaptor.IsUpgradeRequired() && !OrionAdaptor.IsUpgradeAvailable())
					{
						String message_no_upgrade = String.Format(UtilsUI.GetLocalizedValue("MESSAGE_NO_UPGRADE_AVAILABLE"), brand.BUILD_NUMBER);
						ShowMessageDialog(message_no_upgrade,null);
					}
					else
					{
						UpdateUpgradeForms(true);
					}
				}
				else
				{
					if (!OrionAdaptor.IsUpgradeRequired() && !OrionAdaptor.IsUpgradeAvailable())
					{
						ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_LOGIN_TO_CHECK_FOR_UPGRADES"), null);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Caught exception when trying to check for upgrade", ex);
			}
		}

		//
		// Launches the CSA form for a given conference if it meets the correct criteria
		//
		private static void UpdateOneCsaForm(Conference conference)
		{
			// With push notifications the active flag is not cleared by the server when a call
			// ends, so an active conference past its auto-hide time is marked inactive locally
			// before deciding what to show.
			if (PushNotificationAdaptor.IsPushNotificationPack() &&
				Conference.GetCachedConferenceActiveState(conference) &&
				Conference.GetCachedConferenceAutoHideDateTimeUtc(conference) <= DateTime.UtcNow) {
				Conference.SetCachedConferenceActiveState(conference, false);
				Logger.Log("Set conference " + conference.AccessCodeLeader + " to inactive because it was active but autoHideDateTime has expired and we are using CSA push");
			}

			FrmConfAction confActionForm = GetFrmConfAction(conference);

			if (Constants.Environment.UAT == brand.Environment)
			{
				Logger.Log("Conference " + conference.AccessCodeLeader + ": isActive=" + Conference.GetCachedConferenceActiveState(conference) + ", ignored:" + Conference.GetCachedConferenceIgnoredState(conference));
			}

			// The alert event fires on every tick while the conference stays active, including
			// when it is ignored, so handlers must cope with being called repeatedly.
			if (Conference.GetCachedConferenceActiveState(conference))
			{
				if (OnConferenceAlert != null && OrionAdaptor.AllowAltairMonitor)
				{
					OnConferenceAlert(conference);
				}

				if (Conference.GetCachedConferenceIgnoredState(conference))
				{
					if (confActionForm.Visible)
					{
						confActionForm.Hide();
						Logger.Log("Conference " + conference.AccessCodeLeader + " is active but is being ignored, so have hidden FrmConfAction because it was visible");
					}
					else
					{
						Logger.Log("Conference " + conference.AccessCodeLeader + " is active but is being ignored, so leaving FrmConfAction hidden");
					}
				}
				else
				{
					// The alert is held back while the user is choosing a conference to join or
					// monitor, or a number to dial, so it does not pop up over that dialog; it can
					// show on a later tick.
					if (!isUserJoiningOrMonitoring())
					{
						// The alert is only raised when the form is hidden, so an alert already on
						// screen is not reset every tick; the user can turn alerts off in Preferences.
						if (!confActionForm.Visible && AppSettings.AllowCSA)
						{
							string callStartTime = Conference.GetCachedConferenceCallStartTimeCaption(conference);
							confActionForm.UpdateAndShowAlert(callStartTime);
						}
					}
					else
					{
						Logger.Log("Not showing CSA dialog on this iteration because user appears to be in the process of joining or monitoring a conf");
					}
				}
			}
			else
			{
				confActionForm.Hide();
			}
		}

		//
		// Returns whether or not the user is in the process of joining or monitoring a conference
		//
		private static bool isUserJoiningOrMonitoring()
		{
			bool isDoingSomething = false;

			if (frmChooseMyConference != null && frmChooseMyConference.Visible)
			{
				if (frmChooseMyConference.Action == ConferenceAction.Join || frmChooseMyConference.Action == ConferenceAction.Monitor)
				{
					isDoingSomething = true;
				}
			}

			if (frmChooseNumber != null && frmChooseNumber.Visible)
			{
				isDoingSomething = true;
			}

			return isDoingSomething;
		}

		/// <summary>
		/// CachedProfile is read without a null check; a null profile throws, which is caught below
		/// and reported as a generic open failure rather than "not logged in". Full URLs are logged
		/// only in the UAT environment, because they may carry session data.
		/// </summary>
		internal static void ShowMonitorWindowInBrowser(Conference conference, string trackingEventPropertyViaValue)
		{
			string monitorWindowUrl = string.Empty;
			try
			{
				int orionProfileStatus = OrionAdaptor.CachedProfile.Status;
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionProfileStatus)
				{
					monitorWindowUrl = TiomanAdaptor.GenerateJoinMonitorProxyUrl(conference, string.Empty, string.Empty, string.Empty, string.Empty);
					if (Constants.Environment.UAT == brand.Environment)
					{
						Logger.Log("Attempting to open monitor window for conference: " + monitorWindowUrl);
					}
					else
					{
						Logger.Log("Attempting to open monitor window for conference " + conference);
					}
					Utils.OpenGetUrlInBrowser(monitorWindowUrl, string.Empty);
					Logger.Log("Showed the monitor web page OK");
                    Dictionary<string, string> props = new Dictionary<string, string>() { { "via", trackingEventPropertyViaValue } };
                    AnalyticsAdaptor.Track("Meeting Opened", props);
				}
				else
				{
					Logger.Log("Could not show the monitor window because the user was not logged in.");
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MONITOR_IN_BROWSER_NOT_LOGGED_IN"), null);
				}
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment)
				{
					Logger.LogException("Problem opening monitor window: " + monitorWindowUrl, ex);
				}
				else
				{
					Logger.LogException("Problem opening monitor window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MONITOR_IN_BROWSER"), null);
			}
		}

		/// <summary>
		/// Unlike the other browser openers, this one rethrows after showing the error, so the
		/// caller can detect the failure and fall back to another join path. Note the user sees the
		/// error dialog before the caller reacts.
		/// </summary>
		internal static void ShowJoinAndMonitorWindowInBrowser(Conference conference, string joinFromNumber, string roomLabel, string billingCode)
		{
			string monitorWindowUrl = string.Empty;
			try
			{
				int orionProfileStatus = OrionAdaptor.CachedProfile.Status;
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionProfileStatus)
				{
					monitorWindowUrl = TiomanAdaptor.GenerateJoinMonitorProxyUrl(conference, "ctj", joinFromNumber, roomLabel, billingCode);
					if (Constants.Environment.UAT == brand.Environment)
					{
						Logger.Log("Attempting to open join and monitor window for conference with leaderCode " + conference.AccessCodeLeader + ": " + monitorWindowUrl);
					}
					else
					{
						Logger.Log("Attempting to open join and monitor window for conference with leaderCode " + conference.AccessCodeLeader);
					}
					Utils.OpenGetUrlInBrowser(monitorWindowUrl, string.Empty);
					Logger.Log("Showed the join and monitor web page OK");
				}
				else
				{
					Logger.Log("Could not show the join and monitor window because the user was not logged in.");
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_JOIN_AND_MONITOR_IN_BROWSER_NOT_LOGGED_IN"), null);
				}
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment)
				{
					Logger.LogException("Problem opening join and monitor window: " + monitorWindowUrl, ex);
				}
				else
				{
					Logger.LogException("Problem opening join and monitor window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_JOIN_AND_MONITOR_IN_BROWSER"), null);
				// Using "throw ex" resets the stack trace to this line.
				throw ex; //To dermine if we should use xp join and monitor
			}
		}

		//
		// Checks to see if there is a new orionMessage to process, and returns it if there is, else null
		//
		private static OrionMessage getNewOrionMessage()
		{
			OrionMessage orionMessageToProcess = null;

			OrionMessage latestOrionMessage = OrionAdaptor.OrionMessage;
			// go into this if latest message is not null and is either:
			// a) newer than the last one we looked at
			// b) the very first one we look at (lastOrionMessage==null)
			if (latestOrionMessage != null)
			{
				// A message counts as new only when its TsTicks is later than the last one seen; a
				// message with the same or an earlier timestamp is returned as null, so the same
				// message never drives the login forms twice.
				if (lastOrionMessage == null || latestOrionMessage.TsTicks > lastOrionMessage.TsTicks)
				{
					orionMessageToProcess = latestOrionMessage;
				}
				// always set this to the latest message, even if it was not further processed
				lastOrionMessage = latestOrionMessage;
			}

			return orionMessageToProcess;
		}

		//
		// Puts the frmLoginMisaLin form into "login" mode with the given message and makes it visible
		//
		public static void ShowLoginForm(string message)
		{
			Logger.Log("ShowLoginForm was called, message=" + message);

			EnsureLoginLogoutFormsUsable();

			if (frmLoginMisaLin.Visible && frmLoginMisaLin.IsFrmLogin)
			{
				Logger.LogWarning("login form is already visible before initialising it, so just updating message rather than Initialising whole form");
				frmLoginMisaLin.UpdateLoginFormState(message, Color.Empty, false);
			}
			else
			{
				Logger.Log("login form is not visible, so initialising all fields then showing form");
				frmLoginMisaLin.InitialiseLoginForm(message);
				frmLoginMisaLin.ShowForm();
			}
			InitPreferences();
		}

		//called by login form successfully login as existed users by loginid/password
		internal static void LoginClicked(AccessCodePair accessCodePair)
		{
			OrionAdaptor.StartWithCredentials(accessCodePair);
			frmLoginMisaLin.UpdateLoginFormState(UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_LOGIN_IN_PROGRESS"), Color.Empty, true);
		}

		//called by login form successfully login as existed users by loginguid

		internal static void LoginWithLoginGuid()
		{
			OrionAdaptor.StartWithLoginGuid();
			frmLoginMisaLin.UpdateLoginFormState(UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_LOGIN_IN_PROGRESS"), Color.Empty, true);
		}

		//
		// Puts the frmLoginMisaLin form into "logout" mode and makes it visible
		//
		internal static void ShowLogoutForm(string logoutMessage, FrmLoginMisalin.FormMode mode)
		{
			Logger.Log("ShowLogoutForm was called, mode=" + mode + ", message=" + logoutMessage);

			EnsureLoginLogoutFormsUsable();

			frmLoginMisaLin.UpdateLogoutFormMessageAndMode(logoutMessage, mode);
			// if it is visible and in the right mode already, JUST UPDATE THE MESSAGE, SHOW
			if (frmLoginMisaLin.Visible && frmLoginMisaLin.IsFrmLogout)
			{
				frmLoginMisaLin.WindowState = FormWindowState.Normal;
				frmLoginMisaLin.Activate();
				frmLoginMisaLin.BringToFront();
			}
			else
			{
				frmLoginMisaLin.ShowForm();
			}
			InitPreferences();
		}

		// called by clicking logout button, directly stop the thread, send logout, switch to default login form
		internal static void LogoutOrCancelClicked(string logoutOrCancelMessage)
		{
			frmLoginMisaLin.ClearCredentialFields();
			UiActions.ShowLogoutForm(UtilsUI.GetLocalizedValue("LOGOUT_MESSAGE_LOGGING_OUT"), FrmLoginMisalin.FormMode.LoggingOut);
			// so will stop the thread, update cachemode.

			OrionAdaptor.Stop();
			// Send a logout request to orion, switch to default login form
			OrionAdaptor.LogOut(OrionProfile.NoResponse, logoutOrCancelMessage, true);
		}

		//
		// Called by the form to instruct it to show the launch my conference in browser
		//
		public static void EnterMyMeetingClicked()
		{
			// When the use-first-conference setting is off, or the lookup fails (no profile or an
			// empty list), a null conference is passed on to the URL builder.
			Conference firstConference = null;
			if (isUseFirstConfEnabled())
			{
				try
				{
					firstConference = OrionAdaptor.CachedProfile.ConferenceList[0];
					Logger.Log("conference.ConferenceName=" + firstConference.ConferenceName);
				}
				catch (Exception ex)
				{
					Logger.LogException("Problem looking up first conference in list when UseFirstConf feature was enabled, stack trace follows: ", ex);
				}
			}
			else
			{
				Logger.Log("No conference object will be passed in the enter my meeting web URL");
			}
			ShowMonitorWindowInBrowser(firstConference,"Ribbon button");
		}

		//
		// Called by the form to instruct it to open the choose a conf form, in copy meeting link mode
		//
		public static void CopyMeetingLinkClicked()
		{
			DecideWhetherToOpenChooseMyConf(ConferenceAction.CopyMeetingLink);
		}

		//
		// Called by the form to instruct it to show the Preferences dialog
		//
		public static void PreferencesClicked()
		{
			ShowPreferences();
		}

		//
		// Called by the form to instruct it to show the I want to change my conference settings in browser
		//
		public static void ModifyConferenceSettingsClicked(string linkLabel)
		{
			ShowModifyConferenceSettingsInBrowser(linkLabel);
		}

		//
		// Called by the form to instruct it to show the Manage Delegates form in browser
		//
		public static void ManageDelegatesClicked(string linkLabel)
		{
			ShowManageDelegatesInBrowser(linkLabel);
		}

		//
		// Called by the form to instruct it to restart the Orion thread and call UI.xo, called by refresh profile button
		//
		public static void RefreshProfileClicked()
		{
			// don't want to lose data or anything else
			if (OrionAdaptor.IsOrionThreadRunning)
      			{
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_REFRESH_IN_PROGRESS"), null);
			}
			else
			{

				// if the user is not logged in don't start - we should be logged in
				OrionProfile orionProfile = OrionAdaptor.CachedProfile;
				if (orionProfile != null && OrionAdaptor.RESPONSE_STATUS_OK_200 == OrionAdaptor.CachedProfile.Status)
				{
					OrionAdaptor.Start();
					frmLoginMisaLin.UpdateLoginFormState(UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_LOGIN_IN_PROGRESS"), Color.Empty, true);
					Logger.Log("Called OrionAdaptor.Start to refresh profile and showed login form");
				}
				else
				{
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_REFRESH_PROFILE_NOT_LOGGED_IN"), null);
				}
			}
		}

		/// <summary>
		/// Used by:
		/// FrmConfAction ENTER MY MEETING button click
		/// FrmConfAction FIND OUT MORE link click
		/// TaboitPlugin mnuEnterMyMeetingClick()
		/// TaboitPlugin btnCopyMeetingLinkClick()
		/// TaboitPlugin mnuCopyMeetingLinkClick()
		/// </summary>
		/// <param name="action"></param>
		internal static void DecideWhetherToOpenChooseMyConf(ConferenceAction action)
		{
			// Assumes CachedProfile and its ConferenceList are non-null; a null throws to the
			// caller because there is no try block here.
			switch (OrionAdaptor.CachedProfile.ConferenceList.Count)
			{
				case 0:
					AlertNoConferences(action);
					break;
				case 1:
					// if we only have 1 conf use that
					chooseMyConferenceAction(action, 0);
					break;
				default:
					// we have more than one conference
					// Check to see if USE_FIRST_CONF has been set
					bool isUseFirstConf = isUseFirstConfEnabled();
					if (isUseFirstConf)
					{
						// The setting-file check is only consulted when there is more than one
						// conference, so a single conference is always used directly.
						chooseMyConferenceAction(action, 0);
					}
					else
					{
						// even the face of more than one conf, pop up the choose my conference form
						openFrmChooseMyConf(action);
					}
					break;
			}
		}

		// Checks if the USE_FIRST_CONF setting file exists which means the feature is enabled
		private static bool isUseFirstConfEnabled()
		{
			bool result = false;
			string path = string.Empty;

			try {
				string fileName = "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\USE_FIRST_CONF";
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), fileName);
				if (File.Exists(path))
				{
					result = true;
				}
			} catch (Exception ex) {
				Logger.LogWarning("Exception caught when checking settings file path " + path, ex);
			}

			return result;
		}

		// When there are no conferences, alert the user accordingly
		internal static void AlertNoConferences(ConferenceAction action)
		{
			try
			{
				int orionProfileStatus = OrionAdaptor.CachedProfile.Status;
				// In the pending (100) and logged-in (200) states, the user stays signed in and is
				// told there are no conferences. In any other state the client logs out, with the
				// no-conferences reason.
				if (OrionAdaptor.RESPONSE_STATUS_PROVISIONING_PENDING_100 == orionProfileStatus || OrionAdaptor.RESPONSE_STATUS_OK_200 == orionProfileStatus)
				{
					// stay logged in when user click "enter my meeting" buttons or Link on CSA while the cached profile is still in progress or logged in

					EnsureLoginLogoutFormsUsable();
					ShowLogoutForm(UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_NO_CONFERENCES"), FrmLoginMisalin.FormMode.StillLoggedIn);
					Logger.Log("There are no confs in the CachedProfile, so showed frmLogout with message: " + UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_NO_CONFERENCES") );
				}
				else
				{
					OrionAdaptor.Stop();
					OrionAdaptor.LogOut(OrionProfile.NoConferencesInProfile, UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_NO_CONFERENCES"), true);
					Logger.Log("There are no confs in the CachedProfile, so stopped Orion thread, logged out, and opened login (action=" + action + ")");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Problem when stopping Orion thread, logging out, or opening login (action=" + action + ")", ex);
			}
		}
		//
		// Called by the choose my conference form and the ConferenceAction (FrmConfAction) to instruct it
		// to launch the given action on the given conference index - always relates to cached conferences
		//
		private static bool chooseMyConferenceAction(ConferenceAction action, int confIndex)
		{
			bool showChooseMyConferenceAgain = true;

			Logger.Log("chooseMyConferenceAction was called with action=" + action + ", confIndex=" + confIndex);
			try
			{
				if (FrmChooseMyConference.DEFAULT_CONF_INDEX != confIndex)
				{
					Conference conference = OrionAdaptor.CachedProfile.ConferenceList[confIndex];

					Logger.Log("conference.ConferenceName=" + conference.ConferenceName);

					// take the requisite action for the given action type and index
					switch (action)
					{
						case ConferenceAction.JoinMonitorAndInviteOthers:
						case ConferenceAction.Preview:
							Logger.Log("Determined that correct action for action=" + action + " is to launch the preview window.");

							// will return true if preview decides the user has done something which needs us to show choose my conf form, else false
							showChooseMyConferenceAgain = previewInvite(conference, action);
							break;

						case ConferenceAction.CopyMeetingLink:
							Logger.Log("Determined that correct action for action=" + action + " is to copy the meeting link.");

							showChooseMyConferenceAgain = false;
							copyMeetingLink(conference);
							break;

						case ConferenceAction.Join:
							Logger.Log("Determined that correct action for action=" + action + " is to choose a number to join from.");

							// will return true if the user went Back from the number form
							showChooseMyConferenceAgain = joinConference(conference);
							break;

						default:
							throw new Exception("The Choose Conference form does not support mode \"" + action + "\"");
					}
				}
				else
				{
					Logger.LogWarning("choseMyConferenceAction was called with confIndex==DEFAULT_CONF_INDEX, which is not expected");
				}
			}
			catch (Exception ex)
			{
				Logger.LogWarning("An error occurred when choosing what action to take.  See log for details.", ex);
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CHOOSE_CONFERENCE_FAILED"), null);
			}

			return showChooseMyConferenceAgain;
		}

		private static void openFrmChooseMyConf(ConferenceAction action)
		{
			if (frmChooseMyConference == null || frmChooseMyConference.IsDisposed || frmChooseMyConference.Disposing)
			{
				frmChooseMyConference = new FrmChooseMyConference(UiActions.brand.Name);
			}
			// The conference list is loaded once before the loop, so the reopened dialog shows the
			// same list and owners as the first time.
			frmChooseMyConference.InitialiseConferencesAndOwners();

			Logger.Log("Showing the choose conference dialog (action=" + action + ")");
			bool showChooseMyConferenceAgain = true;
			// Keeps reopening the modal chooser until an action says to stop. For example, Back in
			// the preview returns to the list, while Insert, Cancel or copying a link ends the
			// loop.
			while (showChooseMyConferenceAgain)
			{
				frmChooseMyConference.SetAction(action);
				frmChooseMyConference.ShowModal();

				// OK pressed, so chooseMyConferenceAction may or may not decide to show this dialog again
				if (System.Windows.Forms.DialogResult.OK == frmChooseMyConference.DialogResult)
				{
					showChooseMyConferenceAgain = chooseMyConferenceAction(frmChooseMyConference.Action, frmChooseMyConference.ConfIndex);
				}
				// do anything else, and don't show again - user has hit cancel or closed the dialog
				else
				{
					showChooseMyConferenceAgain = false;
					Logger.Log("The user cancelled the choose conference dialog (action=" + action + ")");
				}

				if (frmChooseMyConference.Visible) {
					frmChooseMyConference.Hide();
				}
			}

			Logger.Log("The choose conference dialog was closed (action=" + action + ")");
		}

		//
		// Number, then billing code when one is asked for, then the web client. Back on the billing code
		// form returns to the number form; Back on the number form returns true, to choose the conference again.
		//
		private static bool joinConference(Conference conference)
		{
			disposeForm(frmChooseNumber);
			frmChooseNumber = new FrmChooseNumber(conference, brand.Name);
			while (true)
			{
				frmChooseNumber.ShowDialog();
				if (DialogResult.OK != frmChooseNumber.DialogResult)
				{
					return DialogResult.Ignore == frmChooseNumber.DialogResult;
				}

				string billingCode = string.Empty;
				string promptForBillingCode = OrionAdaptor.PromptForBillingCode_Server;
				if ("required" == promptForBillingCode || (("prompt" == promptForBillingCode || "optional" == promptForBillingCode) && AppSettings.PromptBillingCode))
				{
					disposeForm(frmChooseBillingCode);
					frmChooseBillingCode = new FrmChooseBillingCode(conference, brand.Name);
					frmChooseBillingCode.ShowDialog();
					if (DialogResult.Ignore == frmChooseBillingCode.DialogResult)
					{
						continue;
					}
					if (DialogResult.OK != frmChooseBillingCode.DialogResult)
					{
						return false;
					}
					billingCode = frmChooseBillingCode.SelectedBillingCode;
				}

				try
				{
					ShowJoinAndMonitorWindowInBrowser(conference, StripNonDiallableChars(frmChooseNumber.JoinE164), frmChooseNumber.JoinDisplayName, billingCode);
				}
				catch (Exception)
				{
					// already logged and shown to the user; there is no other way to join
				}
				return false;
			}
		}

		//called by form class
		private static bool previewInvite(Conference conference, ConferenceAction action)
		{
			bool showChooseMyConferenceAgain = true;

			if (frmPreview == null || frmPreview.IsDisposed || frmPreview.Disposing)
			{
				frmPreview = new FrmPreview(UiActions.brand.Name);
			}

			frmPreview.InitialiaseConferenceDetails(conference, action);

			// keep hideDialInNumbers setting in case the user cancels the preview
			bool hideBefore = conference.HideDialInNumbers;
			bool delegateLeaderCodeTagBefore = conference.IsDelegatedLeaderCodeTagEnabled;

			Logger.Log("conf details were initialised into the preview form ok");
			Logger.Log("now attempting to show the preview form modally");

			frmPreview.ShowModal();
			Logger.Log("preview form has closed");

			// if the user can have inserted the meeting request, don't show choose my conference form afterwards
			if (System.Windows.Forms.DialogResult.OK == frmPreview.DialogResult)
			{
				showChooseMyConferenceAgain = false;
				Logger.Log("The user clicked Insert in the preview window");

				// check to see if we need to write the dial-in selection states
				if (conference.DialInDeleted)
				{
					DialInSelection.WriteDialInSelectionStatusesToSettingsFiles(conference);
					conference.DialInDeleted = false;
					Logger.Log("Wrote the DialInSelectionStatuses to the user's settings files because conference.DialInDeleted=true");
				}
				
				Logger.Log("Calling InsertInviteIntoActiveWindow to insert the previewed invite");
				OutlookAdaptor.InsertInviteIntoActiveWindow(conference,action, frmPreview.IsEditDialInNumbersFeatureUsed, frmPreview.IsHideAllDialinNumbersChecked);
			}
			else if (System.Windows.Forms.DialogResult.Ignore == frmPreview.DialogResult)
			{
				Logger.Log("The user clicked Back on the preview window, so now closing it");
				conference.HideDialInNumbers = hideBefore;
				conference.IsDelegatedLeaderCodeTagEnabled = delegateLeaderCodeTagBefore;

			
				showChooseMyConferenceAgain = true;
			}
			else if (System.Windows.Forms.DialogResult.Cancel == frmPreview.DialogResult)
			{
				Logger.Log("The user cancelled the preview window, so now closing it");
				conference.HideDialInNumbers = hideBefore;
				conference.IsDelegatedLeaderCodeTagEnabled = delegateLeaderCodeTagBefore;				
				showChooseMyConferenceAgain = false;
			}

			return showChooseMyConferenceAgain;
		}

		//
		// Copies the meeting link with no parameters to the clipboard
		//
		internal static void copyMeetingLink(Conference conference)
		{
			// Clipboard.SetText throws on a null or empty string, and needs an STA thread, so this
			// must run on the UI thread.
			string meetingLinkNoParams = conference.ParticipantFastJoinUrl();
			Clipboard.SetText(meetingLinkNoParams);
            Dictionary<string, String> props = new Dictionary<string, String>();
            AnalyticsAdaptor.Track("Meeting Link Copied", props);
		}

		//
		// Adds/removes dial ins and returns what happened
		//
		internal static DialogResult AddRemoveDialins(Conference conference)
		{
			if (frmAddRemoveDialIns == null || frmAddRemoveDialIns.IsDisposed || frmAddRemoveDialIns.Disposing)
			{
				frmAddRemoveDialIns = new FrmAddRemoveDialIns(UiActions.brand);
			}
			frmAddRemoveDialIns.InitialiaseConferenceDetails(conference);

			frmAddRemoveDialIns.ShowModal();
			// frmPreview is assumed to exist, which holds only when this is called from inside an
			// open preview.
			frmPreview.IsEditDialInNumbersFeatureUsed = frmAddRemoveDialIns.IsEditDialInNumbersFeatureUsed;
			frmAddRemoveDialIns.Hide();
			return frmAddRemoveDialIns.DialogResult;
		}

		//
		// Shows the Preferences dialog
		//
		public static void ShowPreferences()
		{
			if (frmPreferences == null || frmPreferences.IsDisposed || frmPreferences.Disposing)
			{
				frmPreferences = new FrmPreferences(UiActions.brand);
			}

			frmPreferences.InitUi();
			if (frmPreferences.Visible)
			{
                frmPreferences.WindowState = FormWindowState.Normal;
                frmPreferences.Activate();
                frmPreferences.BringToFront();
            }
			else
			{
				frmPreferences.Show();
			}
			Logger.Log("Showed the Preferences dialog");
		}

		//
		// Updates the data in the Preferences dialog (even if it is not visible)
		//
		internal static void InitPreferences()
		{
			// Refreshes only a Preferences form that already exists; it never creates one, so
			// login state changes reach an open or hidden Preferences dialog without bringing one
			// up.
			if (frmPreferences != null && !frmPreferences.IsDisposed && !frmPreferences.Disposing)
			{
				frmPreferences.InitUi();
				Logger.Log("Initialised the Preferences dialog");
			}
			else
			{
				Logger.Log("The Preferences dialog did not need to be updated");
			}
		}

		//called by what's new - in Login form,
		public static void ShowHelp(string buttonLabel)
		{
			string supportLinkUrl = BrandConstants.DEFAULT_SUPPORT_LINK;
			try
			{
				supportLinkUrl = XpClientPack.GetCachedOverridableStringValue("SUPPORT_LINK", BrandConstants.DEFAULT_SUPPORT_LINK);
				if (Constants.Environment.UAT == brand.Environment) {
					Logger.Log("Attempting to open help window: " + supportLinkUrl);
				} else {
					Logger.Log("Attempting to open help window");
				}
				Utils.OpenGetUrlInBrowser(supportLinkUrl, buttonLabel);
				Logger.Log("Showed the help web page OK");
			} catch (Exception ex) {
				if (Constants.Environment.UAT == brand.Environment){
					Logger.LogException("Problem opening help window: " + supportLinkUrl, ex);
				}else{
					Logger.LogException("Problem opening help window:", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_HELP_IN_BROWSER") + supportLinkUrl, null);
			}
		}

		internal static void ShowEula(string linkLabel)
		{
			string eulaUrl = BrandConstants.DEFAULT_UI_SCREEN_URL_EULA;
			try
			{
				eulaUrl = XpClientPack.GetCachedOverridableStringValue("UI_SCREEN_URL_EULA", BrandConstants.DEFAULT_UI_SCREEN_URL_EULA);
				if (Constants.Environment.UAT == brand.Environment) {
					Logger.Log("Attempting to open Eula window: " + eulaUrl);
				} else {
					Logger.Log("Attempting to open Eula window");
				}
				Utils.OpenGetUrlInBrowser(eulaUrl, linkLabel);
				Logger.Log("Showed the EULA web page OK");
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment){
					Logger.LogException("Problem opening EULA window: " + eulaUrl, ex);
				} else {
					Logger.LogException("Problem opening EULA window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_EULA_IN_BROWSER") + eulaUrl, null);
			}
		}

		internal static void ShowForgotPassword(string linkLabel)
		{
			// The bootstrap lookup comes first, then the brand default. When both are empty, a
			// message is shown instead of opening a browser.
			string forgotPasswordUrl = lookupForgotPasswordUrl();
			if (string.IsNullOrEmpty(forgotPasswordUrl))		// look it up for login stories
			{
				forgotPasswordUrl = BrandConstants.DEFAULT_URL_FORGOT_PASSWORD;
			}

			try
			{
				if (string.IsNullOrEmpty(forgotPasswordUrl))
				{
					Logger.Log("Forgot Password Url is empty, showing message dialog instead.");
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_FORGOT_PASSWORD"),null);
				}
				else
				{
					if (Constants.Environment.UAT == brand.Environment)
					{
						Logger.Log("Attempting to open forgot password window: " + forgotPasswordUrl);
					} else {
						Logger.Log("Attempting to open forgot password window");
					}
					Utils.OpenGetUrlInBrowser(forgotPasswordUrl, linkLabel);
					Logger.Log("Showed the forgot password web page OK");
				}
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment) {
					Logger.LogException("Problem opening forgot password window: " + forgotPasswordUrl, ex);
				} else {
					Logger.LogException("Problem opening forgot password window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_FORGOT_PASSWORD"), null);
			}
		}

		private static string lookupForgotPasswordUrl()
		{
			string forgotPasswordUrl = string.Empty;

			// The hostname lookup is outside the try block, so a failure there reaches the caller;
			// only bootstrap retrieval and parsing failures are caught and give an empty URL.
			string autodetectHostname = OrionAdaptor.LookupProvAutodetectHostname();
			try
			{
				ProvBootstrapResult bootstrapResult = OrionAdaptor.GetProvBootstrap(autodetectHostname);
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == bootstrapResult.Status)
				{
					System.Collections.Hashtable bootstrapSettings = bootstrapResult.KeyValueBootstrapResult;
					forgotPasswordUrl = Utils.StringValueFromKey(bootstrapSettings, "UI_SCREEN_URL_FORGOT_PASSWORD");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("error attempting to get ForgotPasswordUrl from PROV_BOOTSTRAP, stack trace follows : ", ex);
			}

			return forgotPasswordUrl;
		}

		internal static void ShowPrivacyPolicy(string linkLabel)
		{
			string privacyPolicyUrl = BrandConstants.DEFAULT_PRIVACY_POLICY_URL;
			try
			{
				privacyPolicyUrl = XpClientPack.GetCachedOverridableStringValue("PRIVACY_POLICY_URL", BrandConstants.DEFAULT_PRIVACY_POLICY_URL);
				if (Constants.Environment.UAT == brand.Environment) {
					Logger.Log("Attempting to open privacy policy window: " + privacyPolicyUrl);
				} else {
					Logger.Log("Attempting to open privacy policy window");
				}
				Utils.OpenGetUrlInBrowser(privacyPolicyUrl, linkLabel);
				Logger.Log("Showed the privacy policy web page OK");
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment) {
					Logger.LogException("Problem opening privacy policy window: " + privacyPolicyUrl, ex);
				} else {
					Logger.LogException("Problem opening privacy policy window: ", ex);
				}
				string dialogMessage = string.Format(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_PRIVACY_POLICY_IN_BROWSER"), privacyPolicyUrl);
				ShowMessageDialog(dialogMessage, null);
			}
		}

		// The form may not be in an ok start-up state because Excel started
		internal static void DereferenceForms()
		{
			if (brand.UseMisalinLogin)
			{
				disposeForm(frmLoginMisaLin);
				frmLoginMisaLin = null;
			}
			
			disposeForm(frmMessageDialog);
			frmMessageDialog = null;

			disposeForm(frmChooseMyConference);
			frmChooseMyConference = null;

			disposeForm(frmPreview);
			frmPreview = null;

			disposeForm(frmAddRemoveDialIns);
			frmAddRemoveDialIns = null;

			disposeForm(frmPreferences);
			frmPreferences = null;

			foreach (FrmConfAction confActionForm in confActionForms.Values)
			{
				disposeForm(confActionForm);
			}
			// The dictionary is set to null rather than cleared, so a later GetFrmConfAction call
			// throws until the dictionary is created again.
			confActionForms = null;
		}

		private static void disposeForm(Form frm)
		{
			if (frm != null)
			{
				try
				{
					frm.Dispose();
					Logger.Log("Disposed of form " + frm.Name);
				}
				catch (Exception ex)
				{
					Logger.LogException("Problem disposing of form " + frm.Name, ex);
				}
			}
		}

		/// <summary>
		/// this instance is a singleton
		/// </summary>
		internal static void EnsureLoginLogoutFormsUsable()
		{
			if (frmLoginMisaLin == null || frmLoginMisaLin.Disposing || frmLoginMisaLin.IsDisposed)
			{
				frmLoginMisaLin = new FrmLoginMisalin(); //this instance is a singleton
			}
		}
	
		internal static void EnsureMessageDialogFormUsable()
		{
			if (frmMessageDialog == null || frmMessageDialog.Disposing || frmMessageDialog.IsDisposed)
			{
				frmMessageDialog = new FrmMessageDialog(UiActions.brand.Name); //this instance is a singleton
			}
		}

		internal static void EnsureUpgradeRequiredFormUsable()
		{
			if (frmUpgradeRequired == null || frmUpgradeRequired.Disposing || frmUpgradeRequired.IsDisposed)
			{
				frmUpgradeRequired = new FrmUpgradeRequired(); //this instance is a singleton
			}
		}

		internal static void EnsureUpgradeAvailableFormUsable()
		{
			if (frmUpgradeAvailable == null || frmUpgradeAvailable.Disposing || frmUpgradeAvailable.IsDisposed)
			{
				frmUpgradeAvailable = new FrmUpgradeAvailable(UiActions.brand); //this instance is a singleton
			}
		}

		//
		// Returns the form that corresponds to the given conference. If a form corresponding
		// to this conference does not exist, it is created.
		//
		internal static FrmConfAction GetFrmConfAction(Conference conference)
		{
			// Forms are keyed by R2ConfGuid, one per conference, and a disposed form is replaced
			// in place. A null conference returns null, which callers such as UpdateOneCsaForm
			// then dereference.
			FrmConfAction confActionForMe = null;

			if (conference != null)
			{
				// Dictionary lookups throw when R2ConfGuid is null.
				if (confActionForms.ContainsKey(conference.R2ConfGuid))
				{
					confActionForMe = confActionForms[conference.R2ConfGuid];
					if (confActionForMe.Disposing || confActionForMe.IsDisposed)
					{
						confActionForMe = new FrmConfAction(conference, UiActions.brand.Name);
						confActionForms[conference.R2ConfGuid] = confActionForMe;
					}
				}
				else
				{
					// conf action form for this confGuid doesn't exist, so create one
					confActionForMe = new FrmConfAction(conference, UiActions.brand.Name);
					confActionForms.Add(conference.R2ConfGuid, confActionForMe);
					Logger.Log("Could not find FrmConfAction for conference with leader code " + conference.AccessCodeLeader + " so created new one, count is now " + confActionForms.Count);
				}
			}
			else
			{
				Logger.LogWarning("GetFrmConfAction was called with a null conference argument, and will return a null form reference");
			}
			
			return confActionForMe;
		}

		//
		// Opens the modify conference settings web page in the browser if the user is logged in,
		// otherwise tells the user why it cannot be shown
		//
		internal static void ShowModifyConferenceSettingsInBrowser(string linkLabel)
		{
			string settingsUrl = string.Empty;
			try
			{
				int orionProfileStatus = OrionAdaptor.CachedProfile.Status;
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionProfileStatus)
				{
					settingsUrl = TiomanAdaptor.GenerateModifyConferenceSettingsUrl();
					if (Constants.Environment.UAT == brand.Environment) {
						Logger.Log("Attempting to open modify conf settings window: " + settingsUrl);
					} else {
						Logger.Log("Attempting to open modify conf settings window");
					}
					Utils.OpenGetUrlInBrowser(settingsUrl, linkLabel);
					Logger.Log("Showed the modify conf settings web page OK");
				}
				else
				{
					Logger.Log("Could not show the modify conf settings web page because the user was not logged in.");
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MODIFY_CONF_SETTINGS_IN_BROWSER_NOT_LOGGED_IN"),null);
				}
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment)
				{
					Logger.LogException("Problem opening modify conf settings window: " + settingsUrl, ex);
				}
				else
				{
					Logger.LogException("Problem opening modify conf settings window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MODIFY_CONF_SETTINGS_IN_BROWSER"), null);
			}
		}

		//
		// Opens the manage delegates web page in the browser if the user is logged in,
		// otherwise tells the user why it cannot be shown
		//
		internal static void ShowManageDelegatesInBrowser(string clickedLinkLabel)
		{
			string managDelegatesUrl = string.Empty;
			try
			{
				int orionProfileStatus = OrionAdaptor.CachedProfile.Status;
				if (OrionAdaptor.RESPONSE_STATUS_OK_200 == orionProfileStatus)
				{
					managDelegatesUrl = TiomanAdaptor.GenerateManageDelegatesUrl();
					if (Constants.Environment.UAT == brand.Environment) {
						Logger.Log("Attempting to open manage delegates window: " + managDelegatesUrl);
					} else {
						Logger.Log("Attempting to open manage delegates window");
					}
					Utils.OpenGetUrlInBrowser(managDelegatesUrl, clickedLinkLabel);
					Logger.Log("Showed the manage delegates web page OK");
				}
				else
				{
					Logger.Log("Could not show the manage delegates web page because the user was not logged in.");
					ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MANAGE_DELEGATES_IN_BROWSER_NOT_LOGGED_IN"), null);
				}
			}
			catch (Exception ex)
			{
				if (Constants.Environment.UAT == brand.Environment)
				{
					Logger.LogException("Problem opening manage delegates window: " + managDelegatesUrl, ex);
				}
				else
				{
					Logger.LogException("Problem opening manage delegates window: ", ex);
				}
				ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ACCESS_MANAGE_DELEGATES_IN_BROWSER_NOT_LOGGED_IN"), null);
			}
		}

		//
		// Puts up a message dialog box to inform the user of some error or progress type message
		//
		public static void ShowMessageDialog(String messageText, Form parentForm = null)
		{
			try
			{
				EnsureMessageDialogFormUsable();
				// Only one message dialog exists: a new message shown while it is open replaces
				// the text, and is neither tracked nor logged. Failures are logged and never
				// thrown to the caller.
				if (frmMessageDialog.Visible)
				{
					frmMessageDialog.UpdateMessage(messageText);
				}
				else
				{
					frmMessageDialog.Initialise(messageText);
					frmMessageDialog.ShowForm(parentForm);
                    Dictionary<string, String> props = new Dictionary<string, String>(){{"message", messageText}};
                    AnalyticsAdaptor.Track("Error Message Displayed", props);
                    Logger.Log("Showed message to user:" + messageText);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Problem when trying to ShowMessageDialog, message = " + messageText+": ", ex);
			}
		}

		/// <summary>
		/// LMenu's StripNonDiallableChars
		/// </summary>
		/// <param name="dialString"></param>
		/// <returns></returns>
		public static string StripNonDiallableChars(string dialString)
		{
			// A null input is treated as empty, so the result is never null. CachedProfile and its
			// XpUserCap are read without a null check, so this must only run once a profile is
			// cached.
			string conferenceNumber = string.Empty;
			if (dialString != null)
			{
				conferenceNumber = dialString;
			}
			int i = 0;

			// When on-net dial-out is allowed, the "On-Net:" prefix is rewritten to "local:" and i
			// starts after it, so the prefix letters and colon are kept even though they are not
			// checked against DIALLABLE_CHARS. Replace swaps every occurrence of "On-Net:", not
			// only the leading one.
			if (1 == OrionAdaptor.CachedProfile.XpUserCap.DialoutOnNet && conferenceNumber.StartsWith("On-Net:"))
			{
				conferenceNumber = conferenceNumber.Replace("On-Net:", "local:");
				i = "local:".Length;
			}

			// Walks the string in place: a character not in DIALLABLE_CHARS is removed everywhere
			// with Replace and i stays put, so the next character slides into position i; only a
			// kept character advances i. For example "(020) 7" with digits and space allowed
			// becomes "020 7" after removing "(" and then ")".
			while (i < conferenceNumber.Length)
			{
				string currChar = conferenceNumber.Substring(i, 1);
				if (-1 == (BrandConstants.DIALLABLE_CHARS.IndexOf(currChar)))
				{
					conferenceNumber = conferenceNumber.Replace(currChar, string.Empty);
				}
				else
				{
					i++;
				}
			}
			return conferenceNumber;
		}
	}
}
