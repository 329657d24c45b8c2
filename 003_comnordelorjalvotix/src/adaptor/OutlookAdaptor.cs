/*
 * Connects the add-in's conference features to Outlook. At startup it brings up logging, branding,
 * UI forms, the service adaptors and the toolbars in a fixed order, and on Office 2013 or later it
 * adjusts per-user registry values so the add-in keeps loading. Button handlers pass clicks to
 * UiActions. SetOptionalButtonVisibilities, called repeatedly, caches the last pushed visibilities
 * in nullable static fields and invalidates only the ribbon controls whose state changed. Invite
 * insertion checks the active inspector's item, fills its subject or location, inserts body text
 * through the Word, HTML or plain-text editor and sends an analytics event. SearchContactProfile
 * maps a phone number to a contact name and is attached to each new conference monitor; all state
 * here is static and shared, and olApp must be set by AddInStartup first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using mshtml;
using System.Reflection;
using System.Threading;
using System.Collections;
using Exception = System.Exception;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Microsoft.Win32;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    public static partial class OutlookAdaptor
    {
        //IMPORTANT: if any of these constants are changed, the setup project must also be changed!
        public const Boolean SHOW_INSPECTOR_TOOLBARS = true;
        public const Boolean DONT_SHOW_INSPECTOR_TOOLBARS = false;
        public const Boolean SHOW_EXPLORER_TOOLBARS = true;
        public const Boolean DONT_SHOW_EXPLORER_TOOLBARS = false;

        /// <summary>
        /// The {0} placeholder in this and the other Resiliency path is filled with the Office
        /// version folder by getOfficeVersionRootKey, e.g. "16.0" for 2016, before any registry
        /// access.
        /// </summary>
        public const string DONOTDISABLEADDINLIST_REGISTRY = "Software\\Microsoft\\Office\\{0}\\Outlook\\Resiliency\\DoNotDisableAddinList";
        public const string DISABLEDITEMS_REGISTRY = "Software\\Microsoft\\Office\\{0}\\Outlook\\Resiliency\\DisabledItems";
        /// <summary>
        /// Unlike the Resiliency paths, these Addins keys have no version placeholder and are
        /// passed to the registry helpers as they stand; changeLoadBehaviorToLoadAtStartup writes
        /// LoadBehavior under both of them.
        /// </summary>
        public const String RING2CONFERENCINGADDIN_REGISTRY_32 = "Software\\Microsoft\\Office\\Outlook\\Addins\\Ring2ConferencingAddIn32";
        public const String RING2CONFERENCINGADDIN_REGISTRY_64 = "Software\\Microsoft\\Office\\Outlook\\Addins\\Ring2ConferencingAddIn64";
        public const string ADD_IN_LOAD_TIMES_REG_PATH = "Software\\Microsoft\\Office\\{0}\\Outlook\\AddInLoadTimes";
        /// <summary>
        /// Value names written into DoNotDisableAddinList and searched for inside the decoded
        /// DisabledItems values; both bitness variants are handled on every run.
        /// </summary>
        public const string JALVOTIX_NAME_32 = "Ring2ConferencingAddIn32";
        public const string JALVOTIX_NAME_64 = "Ring2ConferencingAddIn64";
        public const string LOAD_BEHAVIOR = "LoadBehavior";

        /// <summary>
        /// Last visibilities pushed to the ribbon by invalidateRibbonControls. Null means nothing
        /// has been pushed yet, which makes the first comparison count as a change.
        /// </summary>
        private static Boolean? allowMonitor = null;
        private static Boolean? allowJoin = null;
        private static Boolean? allowDelegates = null;
        private static Boolean? allowLogin = null;

        private static Application olApp;
        /// <summary>
        /// Replaced by the four-argument AddInStartup overload before any initializer reads it;
        /// calling the three-argument overload directly uses whatever Brand is already stored here.
        /// </summary>
        private static Brand brand = new Brand();
        /// <summary>
        /// Set to true in AddInStartup only after OrionAdaptor.Init has returned, so an exception
        /// in an earlier initializer leaves it false; nothing in this class resets it.
        /// </summary>
        public static Boolean IsAddInReadyToPaintRibbon = false;

        private static object missing = System.Reflection.Missing.Value;
        private static Explorers allExplorers = null;
        private static Inspectors allInspectors = null;

        public static Application OlApp
        {
            get { return OutlookAdaptor.olApp; }
            set { OutlookAdaptor.olApp = value; }
        }

        /// <summary>
        /// Signature for a receiver of the four optional-button flags; this class only stores and
        /// returns the callback and never invokes it.
        /// </summary>
        public delegate void OptionalButtonVisibilitiesDelegate(Boolean joinAllowed, Boolean monitorAllowed, Boolean delegatesAllowed, Boolean checkForUpdatesAllowed);
        private static OptionalButtonVisibilitiesDelegate optionalButtonVisibilitiesCallback;
        public static OptionalButtonVisibilitiesDelegate OptionalButtonVisibilitiesCallback
        {
            get { return optionalButtonVisibilitiesCallback; }
            set { optionalButtonVisibilitiesCallback = value; }
        }

        /// <summary>
        /// Held so invalidateRibbonControls can make Office re-query the callbacks of single
        /// controls. While it is null, SetOptionalButtonVisibilities skips ribbon invalidation
        /// altogether.
        /// </summary>
        private static Microsoft.Office.Core.IRibbonUI ribbonUI;
        public static Microsoft.Office.Core.IRibbonUI RibbonUI
        {
            set { ribbonUI = value; }
            get { return ribbonUI; }
        }

        /// <summary>
        /// Captions used as the "via" analytics value in trackSuccessfulInviteInsertion, this one
        /// for Schedule and the inspector label for Insert; while unset, the value sent is null.
        /// </summary>
        private static string explorerRibbonScheduleButtonLabel;
        public static string ExplorerRibbonScheduleButtonLabel
        {
            get { return explorerRibbonScheduleButtonLabel; }
            set { explorerRibbonScheduleButtonLabel = value; }
        }

        private static string inspectorRibbonInsertButtonLabel;
        public static string InspectorRibbonInsertButtonLabel
        {
            get { return inspectorRibbonInsertButtonLabel; }
            set { inspectorRibbonInsertButtonLabel = value; }
        }

        //note: when adding a new button that might be 'optional', don't forget to update invalidateRibbonControls
        //note: note: this function can be slow to complete. when you change the position of a named explorer toolbar button, it can sometimes take 1-2 seconds to re-save/persist the new position to the registry!!
        public static void AddInStartup(Application olApp, Boolean createExplorerToolBars, Boolean createInspectorToolBars, Brand argBrand)
        {
            // The init_step markers number the startup stages, continuing from 8 to 28 in the
            // other overload, so a log shows how far startup got before a failure.
            Logger.Log("init_step:6");
            // Stored before delegating because the three-argument overload reads the static brand
            // field rather than a parameter.
            brand = argBrand;
            Logger.Log("init_step:7");
            AddInStartup(olApp, createExplorerToolBars, createInspectorToolBars);
            Logger.Log("init_step:29");
        }

        public static void AddInStartup(Application olApp, Boolean createExplorerToolBars, Boolean createInspectorToolBars)
        {
            // An exception at any step ends startup there. The remaining initializers, toolbars
            // and registry changes are skipped, the exception is logged and a localized
            // startup-problem dialog is shown.
            try
            {
                Utils.MigrateSettingsFromRegistryToFilesystem();
                Logger.Log("init_step:8");
                Logger.Start();
                Logger.Log("The add-in has started");

                ExplorerWrapper.Init(brand);
                Logger.Log("init_step:9");

                Logger.Log("Logging mode: " + brand.Environment);
                Logger.Log("init_step:10");
                OrionAdaptor.Init(brand);
                
                // Raised only after ExplorerWrapper and OrionAdaptor have initialized, so ribbon
                // callbacks that consult this flag see false until then.
                IsAddInReadyToPaintRibbon = true;
                Logger.Log("IsAddInReadyToPaintRibbon=true, so ribbon controls can now appear if they need to");
                
                Logger.Log("init_step:11");
                // OlApp has to be assigned before any insertion, scheduling or contact-lookup
                // method runs, because those all dereference olApp without a null check.
                OutlookAdaptor.OlApp = olApp;
                Logger.Log("init_step:12");
                UiActions.InstantiateForms(brand);
                Logger.Log("init_step:13");
                TiomanAdaptor.Init(brand);
                Logger.Log("init_step:14");
                AnalyticsAdaptor.InitBrand(brand);
                Logger.Log("init_step:15");
                Logger.Log("ClientId=" + Utils.ClientId(Utils.MainAddInCodeNamePrefix) + ", Environment.UserName=" + Environment.UserName + ", Environment.MachineName=" + Environment.MachineName);
                // Each alert tick of a running conference starts its live monitor (UiActions gates
                // it by OrionAdaptor.AllowAltairMonitor), which renames legs from the contacts.
                UiActions.OnConferenceAlert += MonitorConference;
                
                // The alert handler is attached before the timer starts, so it is already
                // subscribed when the first tick runs.
                UiActions.StartUiUpdateTimer();
               
                Logger.Log("init_step:23");
                OrionAdaptor.Start();
                Logger.Log("init_step:24");
                CsaServerAdaptor.Start(brand);
                Logger.Log("init_step:25");
                //Here's where we add our toolbars to the explorer and inspector objects:
                if (createExplorerToolBars)
                {
                    SetupExplorerToolbars();
                }
                Logger.Log("init_step:26");
                if (createInspectorToolBars)
                {
                    SetupInpectorToolbars();
                }
                Logger.Log("init_step:27");
                // The version is compared as a year. On 2010 or earlier none of the three registry
                // steps run. For a year other than 2013 or 2016, getOfficeVersionRootKey returns
                // empty, so the two Resiliency steps do nothing and only the LoadBehavior step
                // writes.
                if (Utils.GetOfficeVersion() >= 2013)
                {
                    addAddInToDoNotDisableAddinList();
                    removeAddInFromDisabledItems();
                    changeLoadBehaviorToLoadAtStartup();
                }
                Logger.Log("init_step:28");
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Caught exception when starting add-in", ex);
                // The product name is passed as the only format argument of the localized
                // startup-problem message.
                String productNameInUi = UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI");
                String formattedMessage = String.Format(UtilsUI.GetLocalizedValue("MESSAGE_STARTUP_PROBLEM"), productNameInUi);
                UiActions.ShowMessageDialog(formattedMessage);
            }
        }

        /// <summary>
        /// Handler of UiActions.OnConferenceAlert: creates the conference's monitor once, hands it
        /// SearchContactProfile to name the legs, and starts it.
        /// </summary>
        public static void MonitorConference(Object conference)
        {
            // Snapshot taken before initialization. Only monitors present after
            // InitConferenceMonitor and absent from this snapshot get the handler, so repeated
            // alerts for the same conference do not stack duplicate SearchContactProfile
            // subscriptions.
            List<ConferenceMonitor> running = AltairAdapter.GetActiveConferenceMonitor();
            AltairAdapter.InitConferenceMonitor(conference);
            foreach (ConferenceMonitor confMonitor in AltairAdapter.GetActiveConferenceMonitor())
            {
                if (!running.Contains(confMonitor))
                {
                    confMonitor.OnSearchDisplayName += SearchContactProfile;
                }
            }
            // Start is called on every alert, including alerts for conferences whose monitor
            // already existed.
            AltairAdapter.StartConferenceMonitor();
        }

        public static void AddInShutdown()
        {
            // Orion and the UI timer stop before the UI objects are dereferenced, and Logger.Stop
            // runs last so every earlier step can still write to the log.
            Logger.Log("The add-in has received the shutdown call");
            OrionAdaptor.Stop();
            UiActions.StopUiUpdateTimer();
            DereferenceUiObjects();
            AnalyticsAdaptor.Stop();
            Logger.Stop();
        }

        #region button click methods
        
        /// <summary>
        /// CommandBar click handlers. None of them changes CancelDefault, so each button's default
        /// handling is left as it is.
        /// </summary>
        internal static void ButtonPreferences_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The Preferences button was clicked");
            UiActions.ShowPreferences();
        }

        internal static void ButtonLogin_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The Login button was clicked");
            UiActions.ShowLoginForm(null);
        }

        /// <summary>
        /// The clicked button's caption is passed on to UiActions along with the click.
        /// </summary>
        internal static void ButtonModifyConferenceSettings_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The Modify Conference Settings button was clicked");
            UiActions.ModifyConferenceSettingsClicked(Ctrl.Caption);
        }

        internal static void ButtonScheduleConf_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The schedule button was clicked");
            OpenNewOlMeetingWindowForSchedule();
        }

        internal static void ButtonMonitorConf_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The Monitor button was clicked");
            UiActions.EnterMyMeetingClicked();
        }

        internal static void ButtonManageDelegates_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The manage delegates button was clicked");
            UiActions.ManageDelegatesClicked(Ctrl.Caption);
        }


        internal static void SetOptionalButtonVisibilities()
        {
            //there are buttons which join a meeting, monitor a meeting, and manage delegates. as per the customer request for silent auto-login, these buttons should only appear when the user is logged in and when the feature is enabled
            Boolean newAllowMonitor = OrionAdaptor.IsClientLoggedIn() && OrionAdaptor.IsEnterMyMeetingButtonEnabled();
            // Join depends only on the login state, while monitor and delegates also need their
            // feature switch. Example: logged in with delegates disabled gives join true,
            // delegates false and login false, with monitor following its own switch.
            Boolean newAllowJoin = OrionAdaptor.IsClientLoggedIn();
            Boolean newAllowDelegates = OrionAdaptor.IsClientLoggedIn() && OrionAdaptor.IsDelegateAllowed();  
            // IsClientLoggedIn is queried separately for each flag, so a login change between
            // calls can mix old and new states within one pass.
            Boolean newAllowLogin = !OrionAdaptor.IsClientLoggedIn(); //inverse of the other settings
            
            Logger.LogDuringVerboseTicks("visibilities last time: allowMonitor=" + allowMonitor + ", allowJoin=" + allowJoin + ", allowDelegates=" + allowDelegates + ", allowLogin=" + allowLogin, UiActions.VerboseLogTicksRemaining);
            Logger.LogDuringVerboseTicks("visibilities this time: allowMonitor=" + newAllowMonitor + ", allowJoin=" + newAllowJoin + ", allowDelegates=" + newAllowDelegates + ", allowLogin=" + newAllowLogin, UiActions.VerboseLogTicksRemaining);

            //changing the visibility of controls in the OL 2007 explorer ribbon is really easy, and all delegated to ExplorerWrapper!
            ExplorerWrapper.SetJoinMonitorDelegateButtonVisibilities(newAllowMonitor, newAllowJoin, newAllowDelegates, newAllowLogin);

            //changing the visibility of controls in the OL 2007 inspector ribbon is really easy, and all delegated to InspectorWrapper!
            InspectorWrapper.SetJoinMonitorDelegateButtonVisibilities(newAllowMonitor, newAllowJoin);

            //changing the visibility of controls in the OL 2010 explorer ribbon is harder, but the IRibbonUI allows us to manage it!
            if (ribbonUI != null)
            {
                Logger.LogDuringVerboseTicks("ribbonUI is non-null as expected", UiActions.VerboseLogTicksRemaining);
                try
                {
                    // A throw here is logged and swallowed. Any cache field already assigned
                    // inside invalidateRibbonControls keeps its new value.
                    invalidateRibbonControls(newAllowMonitor, newAllowJoin, newAllowDelegates, newAllowLogin);
                }
                catch (System.Exception ex)
                {
                    Logger.LogException("Caught exception when setting visibility on optional buttons/menus in OL 2010 explorer ribbon", ex);
                }
            }
            else
            {
                Logger.LogDuringVerboseTicks("ribbonUI is null when trying to update button visibilities, so skipping invalidate() calls", UiActions.VerboseLogTicksRemaining);
            }
        }

        /// <summary>
        /// Compares each new flag with its cached nullable value. bool.Equals against a null cache
        /// is false, so on the first call every control group below is invalidated. Example: the
        /// user logs in, allowLogin goes from true to false and the eight login and main groups are
        /// invalidated, so Office re-reads their visibility callbacks. Controls whose flags are
        /// unchanged are left alone.
        /// </summary>
        private static void invalidateRibbonControls(Boolean argAllowMonitor, Boolean argAllowJoin, Boolean argAllowDelegates, Boolean argAllowLogin)
        {
            if (!(argAllowMonitor.Equals(allowMonitor)) || (!allowMonitor.HasValue))
            {
                Logger.Log("detected change in required visbility of Enter My Meeting button since last timer callback, so now invalidating that control");
                allowMonitor = argAllowMonitor;
                // Each optional button exists on both the mail and the calendar ribbon, so both
                // IDs are invalidated together.
                ribbonUI.InvalidateControl("buttonMailMonitor");
                ribbonUI.InvalidateControl("buttonCalMonitor");
            }
            else
            {
                Logger.LogDuringVerboseTicks("no need to invalidate Enter My Meeting ribbon button", UiActions.VerboseLogTicksRemaining);
            }
            if (!(argAllowJoin.Equals(allowJoin)) || (!allowJoin.HasValue))
            {
                //we allow join even when they're not logged in, and we don't control their join button visibility - it's always visible in the ribbon
                allowJoin = argAllowJoin;
            }
            if (!(argAllowDelegates.Equals(allowDelegates)) || (!allowDelegates.HasValue))
            {
                //this is the Manage Delegates button
                Logger.Log("detected change in required visibility of Manage Delegates button since last timer callback, so now invalidating that control");
                allowDelegates = argAllowDelegates;
                ribbonUI.InvalidateControl("buttonMailManageDelegates");
                ribbonUI.InvalidateControl("buttonCalManageDelegates");
            }
            else
            {
                Logger.LogDuringVerboseTicks("no need to invalidate Manage Delegates ribbon button", UiActions.VerboseLogTicksRemaining);
            }
            if (!(argAllowLogin.Equals(allowLogin)) || (!allowLogin.HasValue))
            {
                Logger.Log("detected change in login state since last timer callback, so now invalidating all ribbon groups");
                // A login change invalidates whole groups for the mail, calendar, mail-compose and
                // appointment ribbons, because both the login group and the main group switch
                // visibility.
                allowLogin = argAllowLogin;
                ribbonUI.InvalidateControl("groupMailLogin");
                ribbonUI.InvalidateControl("groupCalLogin");
                ribbonUI.InvalidateControl("groupMailAudioConf");
                ribbonUI.InvalidateControl("groupCalAudioConf");
                ribbonUI.InvalidateControl("groupMailComposeLogin");
                ribbonUI.InvalidateControl("groupMailCompose");
                ribbonUI.InvalidateControl("groupAppointmentLogin");
                ribbonUI.InvalidateControl("groupAppointment");
            }
            else
            {
                Logger.LogDuringVerboseTicks("no need to invalidate login and main ribbon groups", UiActions.VerboseLogTicksRemaining);
            }
        }
        
        public static Boolean IsSentAppointment(object item)
        {
            // Any AppointmentItem with a non-empty EntryID counts as sent; null, other item types
            // and an appointment with an empty EntryID return false.
            Boolean isSentAppointment = false;
            if (item is AppointmentItem)
            {
                AppointmentItem appItem = (AppointmentItem)item;
                String strEntryId = appItem.EntryID;
                if (!String.IsNullOrEmpty(strEntryId))
                {
                    isSentAppointment = true;
                }
            }
            return isSentAppointment;
        }

        internal static void ButtonInsertConfDetails_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The insert button was clicked");
            // Inspector-toolbar entry into the same insertion flow used by the ribbon.
            InsertConfDetails();
        }

        #endregion

        //This method opens an empty meeting window, in which the user usually prepares a conf invite
        public static void OpenNewOlMeetingWindowForSchedule()
        {
            try
            {
                // A null cached profile or conference list throws here and reaches the outer
                // handler, which only logs it.
                OrionProfile cachedProfile = OrionAdaptor.CachedProfile;
                List<Conference> confListInCachedProfile = cachedProfile.ConferenceList;
                int numConfsInCachedProfile = confListInCachedProfile.Count;
                // With zero conferences no meeting window is opened and the no-conferences alert
                // is shown instead; any count above zero takes the default branch.
                switch (numConfsInCachedProfile)
                {
                    case 0:
                        Logger.Log("openNewOlMeetingWindowForSchedule detected that no conferences were in the cached profile");
                        UiActions.AlertNoConferences(ConferenceAction.Schedule);
                        break;
                    default:
                        //dev note: from messing around with this code, it definitely seems to be the case that, if you want to specify display settings for the new inspector, the boolean argument MUST be provided! 
                        try
                        {
                            AppointmentItem appointment = (AppointmentItem)olApp.CreateItem(OlItemType.olAppointmentItem);
                            // olMeeting turns the new appointment into a meeting request.
                            // Display(false) opens it non-modally, so the chooser dialog can then
                            // open modally on top of it.
                            appointment.MeetingStatus = OlMeetingStatus.olMeeting;
                            appointment.Display(false);
                            Logger.Log("openNewOlMeetingWindowForSchedule detected >0 confs in the cached profile so opened a new meeting window and now opening choose conf dialogue modally on top of it");
                            UiActions.DecideWhetherToOpenChooseMyConf(ConferenceAction.Schedule);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.LogException("Caught exception when trying to open a new meeting window: ", ex);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Problem responding to the schedule button being clicked", ex);
            }
        }

        public static void InsertConfDetails()
        {
            // Appointments, meeting items and mail that IsMailSent reports unsent are accepted;
            // any other item gets the not-supported message instead of the chooser.
            Microsoft.Office.Interop.Outlook.Inspector activeInspector = olApp.ActiveInspector();
            Boolean isRightTypeForInsertion = false;
            if (activeInspector.CurrentItem is AppointmentItem)
            {
                isRightTypeForInsertion = true;
            }
            else if (activeInspector.CurrentItem is MailItem)
            {
                MailItem mail = (MailItem)activeInspector.CurrentItem;
                // Sent mail is excluded, so only a mail still being composed accepts insertion.
                if (!IsMailSent(mail))
                {
                    isRightTypeForInsertion = true;
                }
            }
            else if (activeInspector.CurrentItem is MeetingItem)
            {
                isRightTypeForInsertion = true;
            }

            if (isRightTypeForInsertion)
            {
                Logger.Log("The activeInspector is of the right type for insertion, so now calling DecideWhetherToOpenChooseMyConf");
                UiActions.DecideWhetherToOpenChooseMyConf(ConferenceAction.Insert);
            }
            else
            {
                String msg = UtilsUI.GetLocalizedValue("MESSAGE_INSERT_INVITE_NOT_SUPPORTED");
                UiActions.ShowMessageDialog(msg);
            }
        }

        internal static Boolean IsMailSent(MailItem mail)
        {
            // Scans every item property for one named "sent", ignoring case. A true or null value
            // means sent; false, or no such property at all, means not sent.
            Boolean retVal = false;
            ItemProperties properties = mail.ItemProperties;
            foreach (ItemProperty property in properties)
            {
                if (property.Name.ToLower() == "sent")
                {
                    if (null == property.Value || (bool)property.Value)
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        internal static void InsertInviteIntoActiveWindow(Conference conference, ConferenceAction action, Boolean isEditDialInNumbersFeatureUsed, Boolean IsHideAllDialinNumbersChecked)
        {
            try
            {
                // Subject or location is filled only when empty, so text the user already typed is
                // kept, and body insertion is then delegated to
                // insertInviteTextIntoActiveWindowBody. trackSuccessfulInviteInsertion runs
                // whenever an inspector exists. Exceptions are logged and thrown on to the caller.
                Microsoft.Office.Interop.Outlook.Inspector activeInspector = olApp.ActiveInspector();
                if (activeInspector != null)
                {
                    if (activeInspector.CurrentItem is AppointmentItem)
                    {
                        Logger.Log("activeInspector is an Appointment window (action=" + action + ")");
                        AppointmentItem appointment = (AppointmentItem)activeInspector.CurrentItem;
                        // Appointments receive the invite subject as their Location; mail receives
                        // it as the Subject below, and meeting items receive neither.
                        if (String.IsNullOrEmpty(appointment.Location))
                        {
                            appointment.Location = conference.InviteSubject(OrionAdaptor.CachedProfile.InviteTemplateList);
                            Logger.Log("Set the activeInspector Appointment location to " + appointment.Location + " (action=" + action + ")");
                        }
                        insertInviteTextIntoActiveWindowBody(activeInspector, conference, action);
                    }
                    else if (activeInspector.CurrentItem is MeetingItem)
                    {
                        Logger.Log("activeInspector is an Meeting window (action=" + action + ")");
                        
                        insertInviteTextIntoActiveWindowBody(activeInspector, conference, action);
                    }
                    else if (activeInspector.CurrentItem is MailItem)
                    {
                        Logger.Log("activeInspector is a Mail window (action=" + action + ")");
                        MailItem mail = (MailItem)activeInspector.CurrentItem;
                        if (String.IsNullOrEmpty(mail.Subject))
                        {
                            mail.Subject = conference.InviteSubject(OrionAdaptor.CachedProfile.InviteTemplateList);
                            Logger.Log("Set the activeInspector Mail subject to " + mail.Subject + " (action=" + action + ")");
                        }
                        insertInviteTextIntoActiveWindowBody(activeInspector, conference, action);
                    }
                    else //note: this isn't likely to get called in most cases, because the invite buttons wouldn't be visible on many other types of windows
                    {
                        //note: this happens a lot actually, it seems. it can happen even when you make sure that you're clicking on a mail inspector window. the warning logs what type it was.
                        if (activeInspector.CurrentItem == null)
                        {
                            Logger.LogWarning("Could not insert details because activeInspector.CurrentItem is null, rather than a Mail or Appointment item (action=" + action + ")");
                        }
                        else
                        {
                            Logger.LogWarning("Could not insert details because activeInspector.CurrentItem is of type " + activeInspector.CurrentItem.GetType().Name + " (action=" + action + ")");
                        }
                        
                        String stringRepresentation = UtilsUI.GetLocalizedValue("MESSAGE_INSERT_INVITE_NOT_SUPPORTED");
                        UiActions.ShowMessageDialog(stringRepresentation);
                    }
                    trackSuccessfulInviteInsertion(conference, action, isEditDialInNumbersFeatureUsed, IsHideAllDialinNumbersChecked);
                }
                else
                {
                    Logger.LogWarning("Could not insert details because activeInspector is null (action=" + action + ")");
                    String stringRepresentation = UtilsUI.GetLocalizedValue("MESSAGE_INSERT_INVITE_NOT_SUPPORTED");
                    UiActions.ShowMessageDialog(stringRepresentation);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception in InsertInviteIntoActiveWindow:", ex);
                throw ex;
            }
        }

        private static void trackSuccessfulInviteInsertion(Conference conference, ConferenceAction action, Boolean isEditDialInNumbersFeatureUsed, Boolean isHideAllDialinNumbersChecked)
        {
            // Turns the action, the delegation state and the option flags into the string
            // properties of the "Invite Details Included" event. Example: Insert by the meeting's
            // own owner with edited numbers gives via set to the inspector label, meetingOwner
            // Self and numbersEdited true.
            string strVia = String.Empty;
            string strMeetingOwner = String.Empty;
            string strNumbersEdited = String.Empty;
            string strHostCodeIncluded = String.Empty;
            string strDialInNumbersHidden = String.Empty;

            switch (action)
            {
                case ConferenceAction.Schedule:
                    strVia = ExplorerRibbonScheduleButtonLabel;
                    break;
                case ConferenceAction.Insert:
                    strVia = InspectorRibbonInsertButtonLabel;
                    break;
                // Any other action leaves via as the empty string and still sends the event.
                default:
                    Logger.LogWarning("could not correctly track invite insertion because confAction=" + action);
                    break;
            }

            if (conference.IsDelegatedToMe)
            {
                strMeetingOwner = "Other";
            }
            else
            {
                strMeetingOwner = "Self";
            }

            if (isEditDialInNumbersFeatureUsed)
            {
                strNumbersEdited = "true";
            }
            else
            {
                strNumbersEdited = "false";
            }

            // hostCodeIncluded comes from the conference's IsDelegatedLeaderCodeTagEnabled flag
            // rather than from a parameter.
            if (conference.IsDelegatedLeaderCodeTagEnabled)
            {
                strHostCodeIncluded = "true";
            }
            else
            {
                strHostCodeIncluded = "false";
            }

            if (isHideAllDialinNumbersChecked)
            {
                strDialInNumbersHidden = "true";
            }
            else
            {
                strDialInNumbersHidden = "false";
            }

            Dictionary<String, String> invitePropList = new Dictionary<string, string>()
            {
                { "via", strVia },
                { "meetingOwner", strMeetingOwner },
                { "numbersEdited", strNumbersEdited },
                { "hostCodeIncluded", strHostCodeIncluded },
                { "dialInNumbersHidden", strDialInNumbersHidden }
            };

            AnalyticsAdaptor.Track("Invite Details Included", invitePropList);
        }
        
        private static void insertInviteTextIntoActiveWindowBody(Microsoft.Office.Interop.Outlook.Inspector activeInspector, Conference conference, ConferenceAction action)
        {
            // Picks the insertion method from the editor type: the Word editor inserts at its
            // first document window, the HTML editor inserts at the selection, and any other
            // editor prepends to the plain Body. Failures in the Word path are logged inside that
            // path; any other failure falls to the outer handler, which logs context and shows the
            // insert-failed message.
            Logger.Log("Attempting to insert invitation text into active window (action=" + action + ")");
            try
            {
                switch (activeInspector.EditorType)
                {
                    case OlEditorType.olEditorWord:
                        //outlook 2007 reps item inspectors as Word window, so we need custom code to get the right window handle to inject the text into. see the interop details of 'Inspector' for why we have to do this!
                        activeInspector.Activate();
                        object wordDocument = null;
                        object wordWindows = null;
                        IEnumerator wordWindowsEnum = null;
                        object currentWordWindow = null;
                        try
                        {
                            wordDocument = activeInspector.WordEditor;
                            currentWordWindow = null;
                            if (wordDocument != null)
                            {
                                // The document's members are reached through late-bound reflection
                                // calls on the COM object instead of typed Word interop.
                                wordWindows = wordDocument.GetType().InvokeMember("Windows", BindingFlags.GetProperty, null, wordDocument, null); //note: published documentation for wordDocument.Windows is WRONG: http://msdn.microsoft.com/en-us/library/aa171418(v=office.11).aspx
                                if (wordWindows != null)
                                {
                                    wordWindowsEnum = (IEnumerator)wordWindows.GetType().InvokeMember("GetEnumerator", BindingFlags.InvokeMethod, null, wordWindows, null); //note: this method/property is missing from the MSDN docs http://msdn.microsoft.com/en-us/library/microsoft.office.interop.word.windows_members(v=office.12).aspx
                                }
                                // Only the first window from the enumerator is used. An empty
                                // collection throws, and the catch below logs that without showing
                                // the failure dialog.
                                if ((wordWindowsEnum != null) && (wordWindowsEnum.MoveNext()))
                                {
                                    currentWordWindow = wordWindowsEnum.Current;
                                    String inviteBody = conference.InviteBodyText(OrionAdaptor.CachedProfile.InviteTemplateList);
                                    WordFormatAdaptor.InsertInviteIntoCurrentWordDoc(currentWordWindow, wordDocument, conference, inviteBody);
                                    Logger.Log("Inserted invite body text at insertion point for conference " + conference.R2ConfGuid + " (" + action + ",Word," + activeInspector.CurrentItem.GetType().Name + ")");
                                }
                                else
                                {
                                    throw new Exception("Could not find the word editor window to insert the invite text body into (" + action + ",Word," + activeInspector.CurrentItem.GetType().Name + ")");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Caught exception when inserting invite into word editor", ex);
                        }
                        finally
                        {
                            // The finally block releases the COM references taken here whether
                            // insertion succeeded or not, and clears the locals afterwards.
                            Utils.SafeReleaseComObject(wordDocument);
                            wordDocument = null;
                            Utils.SafeReleaseComObject(currentWordWindow);
                            currentWordWindow = null;
                            Utils.SafeReleaseComObject(wordWindows);
                            wordWindows = null;
                        }
                        break;
                    case OlEditorType.olEditorHTML:
                        HTMLDocument htmlDocument = null;
                        if (activeInspector.CurrentItem is MailItem)
                        {
                            MailItem mailItem = (MailItem)activeInspector.CurrentItem;
                            htmlDocument = (HTMLDocument)activeInspector.HTMLEditor;
                        }
                        else if (activeInspector.CurrentItem is AppointmentItem)
                        {
                            AppointmentItem appointmentItem1 = (AppointmentItem)activeInspector.CurrentItem;
                            htmlDocument = (HTMLDocument)activeInspector.HTMLEditor;
                        }
                        //note: this is an explicit cast for the interop stuff, so it's preferred over the 'as' cast approach
                        IHTMLTxtRange textRange = (IHTMLTxtRange)htmlDocument.selection.createRange();
                        String inviteBodyHtml = conference.InviteBodyText(OrionAdaptor.CachedProfile.InviteTemplateList);
                        textRange.text = inviteBodyHtml;
                        Logger.Log("Inserted invite body text at insertion point for conference " + conference.R2ConfGuid + " (" + action + ",HTML," + activeInspector.CurrentItem.GetType().Name + ")");
                        break;
                    case OlEditorType.olEditorText:
                    default:
                        // Plain-text path: the invite goes before the existing body. Example:
                        // invite "A" and body "B" give "AB" for an appointment but "A\nB" for
                        // mail, which gets a newline separator.
                        if (activeInspector.CurrentItem is AppointmentItem)
                        {
                            AppointmentItem appointmentItem = (AppointmentItem)activeInspector.CurrentItem;
                            // A null body becomes the empty string before the invite is prepended.
                            if (appointmentItem.Body == null)
                            {
                                appointmentItem.Body = String.Empty;
                            }

                            String inviteBodyText = conference.InviteBodyText(OrionAdaptor.CachedProfile.InviteTemplateList);
                            appointmentItem.Body = inviteBodyText + appointmentItem.Body;
                        }
                        else if (activeInspector.CurrentItem is MailItem)
                        {
                            MailItem mailItem = (MailItem)activeInspector.CurrentItem;
                            String inviteBodyText = conference.InviteBodyText(OrionAdaptor.CachedProfile.InviteTemplateList);
                            inviteBodyText = inviteBodyText + "\n" + mailItem.Body;
                            mailItem.Body = inviteBodyText;
                        }
                        Logger.Log("Inserted invite body text at insertion point for conference " + conference.R2ConfGuid + " (" + action + ",RTF/Text," + activeInspector.CurrentItem.GetType().Name + ")");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Each diagnostic value is computed in its own try, so a failing COM property
                // leaves "unknown" and the original exception is still logged and reported.
                String olEditorType = "unknown";
                if (activeInspector != null)
                {
                    if (activeInspector.EditorType != null)
                    {
                        try
                        {
                            olEditorType = activeInspector.EditorType.ToString();
                        }
                        catch (Exception ex2)
                        {
                            Logger.LogException("Caught exception when trying to evaluate 'activeInspector.EditorType.ToString()' in outer exception handler", ex2);
                        }
                    }
                }
                String currentItemType = "unknown";
                if (null != activeInspector && null != activeInspector.CurrentItem)
                {
                    try
                    {
                        currentItemType = activeInspector.CurrentItem.GetType().ToString();
                    }
                    catch (Exception ex2)
                    {
                        Logger.LogException("Caught exception when trying to evaluate 'activeInspector.CurrentItem.GetType().ToString()' in outer exception handler", ex2);
                    }
                }
                String conferenceId = "unknown";
                if (conference != null)
                {
                    try
                    {
                        conferenceId = conference.R2ConfGuid;
                    }
                    catch (Exception ex2)
                    {
                        Logger.LogException("Caught exception when trying to evaluate 'conference.R2ConfGuid' in outer exception handler", ex2);
                    }
                }
                String confAction = "unknown";
                try
                {
                    confAction = action.ToString();
                }
                catch (Exception ex2)
                {
                    Logger.LogException("Caught exception when trying to evaluate 'action.ToString()' in outer exception handler", ex2);
                }
                Logger.LogException("Failed to insert invite body text at insertion point for conference " + conferenceId + " (" + confAction + ", OlEditorType:" + olEditorType + ", currentItem.Type=" + currentItemType + ")", ex);
                String stringRepresentation = UtilsUI.GetLocalizedValue("MESSAGE_INSERT_INVITE_FAILED");
                UiActions.ShowMessageDialog(stringRepresentation);
            }
        }

        private static void addAddInToDoNotDisableAddinList()
        {
            // Writes 1 under both add-in names in DoNotDisableAddinList unless the value already
            // reads 1. An unsupported Office version gives an empty key, and nothing is written.
            int addinNameValue32 = -1;
            int addinNameValue64 = -1;
            string versionContainingOfficeAddinsRootRegKey = getOfficeVersionRootKey(DONOTDISABLEADDINLIST_REGISTRY);
            if(!string.IsNullOrEmpty(versionContainingOfficeAddinsRootRegKey))
            {
                addinNameValue32 = Utils.ReadIntegerValueFromRegistry(versionContainingOfficeAddinsRootRegKey, JALVOTIX_NAME_32);
                if (addinNameValue32 != 1)
                {
                    Utils.WriteValueToRegistry(versionContainingOfficeAddinsRootRegKey, JALVOTIX_NAME_32, 1);
                }
                addinNameValue64 = Utils.ReadIntegerValueFromRegistry(versionContainingOfficeAddinsRootRegKey, JALVOTIX_NAME_64);
                if (addinNameValue64 != 1)
                {
                    Utils.WriteValueToRegistry(versionContainingOfficeAddinsRootRegKey, JALVOTIX_NAME_64, 1);
                }
            }
        }

        private static void changeLoadBehaviorToLoadAtStartup()
        {
            // Writes LoadBehavior 3 to both bitness keys unless each already reads 3, so an
            // unchanged value causes no registry write.
            int loadBehaviorValue32 = -1;
            int loadBehaviorValue64 = -1;
            loadBehaviorValue32 = Utils.ReadIntegerValueFromRegistry(RING2CONFERENCINGADDIN_REGISTRY_32, LOAD_BEHAVIOR);
            if (loadBehaviorValue32 != 3)
            {
                Utils.WriteValueToRegistry(RING2CONFERENCINGADDIN_REGISTRY_32, LOAD_BEHAVIOR, 3);
            }
            loadBehaviorValue64 = Utils.ReadIntegerValueFromRegistry(RING2CONFERENCINGADDIN_REGISTRY_64, LOAD_BEHAVIOR);
            if (loadBehaviorValue64 != 3)
            {
                Utils.WriteValueToRegistry(RING2CONFERENCINGADDIN_REGISTRY_64, LOAD_BEHAVIOR, 3);
            }
        }

        private static void removeAddInFromDisabledItems()
        {
            // Walks the DisabledItems values under the current user, decodes each binary value and
            // deletes the first one whose text contains either add-in name, then stops. Any
            // registry error is logged and swallowed.
            try
            {
                string versionContainingOfficeAddinsRootRegKey = getOfficeVersionRootKey(DISABLEDITEMS_REGISTRY);
                if(!string.IsNullOrEmpty(versionContainingOfficeAddinsRootRegKey))
                {
                    // Opened writable so the DeleteValue below is allowed; a missing key returns
                    // null and is skipped.
                    RegistryKey disabledItemsKey = Registry.CurrentUser.OpenSubKey(versionContainingOfficeAddinsRootRegKey, true);
                    if (disabledItemsKey != null)
                    {
                        for (int i = 0; i < disabledItemsKey.ValueCount; i++)
                        {
                            // GetValueNames is read again on each pass. Because the loop breaks
                            // right after a delete, the index never shifts under it.
                            string valueName = disabledItemsKey.GetValueNames()[i];
                            byte[] rawData = Utils.ReadBinaryValueFromRegistry(versionContainingOfficeAddinsRootRegKey, valueName);
                            string diabledItemsValue = string.Empty;
                            if (rawData != null)
                            {
                                diabledItemsValue = extractDisabledItemsValue(rawData);
                            }
                            if ((diabledItemsValue.Contains(JALVOTIX_NAME_32)
                                || diabledItemsValue.Contains(JALVOTIX_NAME_64)))
                            {
                                disabledItemsKey.DeleteValue(valueName);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when trying to read DisabledItems from registry: ", ex);
            }
        }

        private static string extractDisabledItemsValue(byte[] rawData)
        {
            string retVal = string.Empty;
            try
            {
                // Keeps only the even-indexed bytes and reads them as UTF-8. This recovers the
                // text when each character is stored as a two-byte little-endian unit whose high
                // byte is zero; for example, bytes 41 00 42 00 give "AB". Any exception yields the
                // empty string.
                byte[] dataBytes = new byte[rawData.Length / 2];
                int indx = 0;
                for (int i = 0; i < rawData.Length; i++)
                {
                    if ((i % 2) == 0)
                    {
                        dataBytes[indx] = rawData[i];
                        indx++;
                    }
                }
                retVal = Encoding.UTF8.GetString(dataBytes);
            }
            catch
            {
            }
            return retVal;
        }

        //returns an empty string if the OL app version is unknown or not supported below OL 2010
        private static string getOfficeVersionRootKey(string rootKey)
        {
            // Maps the year from Utils.GetOfficeVersion to the version folder: 2016 becomes
            // "16.0", 2013 becomes "15.0" and 2010 becomes "14.0". Example: DISABLEDITEMS_REGISTRY
            // on 2013 becomes the path with Office\15.0\Outlook\Resiliency\DisabledItems.
            string retVal = rootKey;
            int versionNumber = Utils.GetOfficeVersion();
            switch (versionNumber)
            {
                case 2016:
                    retVal = string.Format(retVal, "16.0");
                    break;
                case 2013:
                    retVal = string.Format(retVal, "15.0");
                    break;
                case 2010:
                    retVal = string.Format(retVal, "14.0");
                    break;
                default:
                    retVal = string.Empty;
                    break;
            }
            return retVal;
        }
        
        

        public static String SearchContactProfile(String phoneNumber)
        {
            // Returns the full name of the first contact whose home, business or mobile number
            // equals phoneNumber after both sides pass through Utils.GetRightToLeftPhoneString.
            // The local default Contacts folder is searched first, then the "Global Address List".
            // Returns null when nothing matches, when phoneNumber normalizes to empty, or when a
            // lookup inside the try throws.
            String fullName = null;
            String homePhoneNumber = null;
            String mobilePhoneNumber = null;
            String businessPhoneNumber = null;
            //Returns the full name of a contact that matches the given phone number
            phoneNumber = Utils.GetRightToLeftPhoneString(phoneNumber);
            // The namespace, Contacts folder and address lists are fetched before the try, so a
            // failure here propagates to the caller instead of returning null.
            NameSpace ns = olApp.GetNamespace("MAPI");
            MAPIFolder defaultContacts = ns.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            AddressLists addressLists = ns.AddressLists;
            ExchangeUser exchangeUser = null;
            ContactItem contactItem = null;

            try
            {
                bool kFound = false;

                // Iterate through each of the local default folder entries
                for (int jCounter = 1; jCounter < (defaultContacts.Items.Count + 1); jCounter++)
                {
                    // Outlook collections are 1-based, which is why jCounter starts at 1. An item
                    // that is not a ContactItem gives null here and is skipped.
                    contactItem = defaultContacts.Items[jCounter] as ContactItem;
                    if (contactItem != null)
                    {
                        homePhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.HomeTelephoneNumber);
                        mobilePhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.MobileTelephoneNumber);
                        businessPhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.BusinessTelephoneNumber);

                        // Checks run in the order home, business, mobile, and the first equal
                        // field wins. An empty number on either side never matches.
                        if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(homePhoneNumber) && phoneNumber.Equals(homePhoneNumber))
                        {
                            kFound = true;
                        }
                        else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(businessPhoneNumber) && phoneNumber.Equals(businessPhoneNumber))
                        {
                            kFound = true;
                        }
                        else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(mobilePhoneNumber) && phoneNumber.Equals(mobilePhoneNumber))
                        {
                            kFound = true;
                        }

                        if (kFound)
                        {
                            fullName = contactItem.FullName;
                            break;
                        }
                    }
                }

                // The global list is searched only when no local contact matched.
                if (!kFound)
                {
                    // Iterate through the different global addresses
                    foreach (AddressList addrList in addressLists)
                    {
                        // The list is matched by its exact display name, and every other address
                        // list is skipped.
                        if (addrList.Name == "Global Address List")
                        {
                            // Iterate through the global address list entries, and get the remaining entries
                            foreach (AddressEntry entry in addrList.AddressEntries)
                            {
                                switch (entry.AddressEntryUserType)
                                {
                                    // Only the mobile and business numbers are compared for
                                    // Exchange users; no home number is checked for them.
                                    case OlAddressEntryUserType.olExchangeUserAddressEntry:
                                        exchangeUser = entry.GetExchangeUser();

                                        mobilePhoneNumber = Utils.GetRightToLeftPhoneString(exchangeUser.MobileTelephoneNumber);
                                        businessPhoneNumber = Utils.GetRightToLeftPhoneString(exchangeUser.BusinessTelephoneNumber);

                                        if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(businessPhoneNumber) && phoneNumber.Equals(businessPhoneNumber))
                                        {
                                            kFound = true;
                                        }
                                        else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(mobilePhoneNumber) && phoneNumber.Equals(mobilePhoneNumber))
                                        {
                                            kFound = true;
                                        }

                                        if (kFound)
                                        {
                                            fullName = exchangeUser.Name;
                                        }
                                        // Each entry's Exchange user is released right after it is
                                        // checked, and the finally block releases the last
                                        // reference still held.
                                        Utils.SafeReleaseComObject(exchangeUser);
                                        break;

                                    case OlAddressEntryUserType.olOutlookContactAddressEntry:
                                        contactItem = entry.GetContact();

                                        homePhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.HomeTelephoneNumber);
                                        mobilePhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.MobileTelephoneNumber);
                                        businessPhoneNumber = Utils.GetRightToLeftPhoneString(contactItem.BusinessTelephoneNumber);

                                        if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(homePhoneNumber) && phoneNumber.Equals(homePhoneNumber))
                                        {
                                            kFound = true;
                                        }
                                        else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(businessPhoneNumber) && phoneNumber.Equals(businessPhoneNumber))
                                        {
                                            kFound = true;
                                        }
                                        else if (!String.IsNullOrEmpty(phoneNumber) && !String.IsNullOrEmpty(mobilePhoneNumber) && phoneNumber.Equals(mobilePhoneNumber))
                                        {
                                            kFound = true;
                                        }

                                        if (kFound)
                                        {
                                            fullName = contactItem.FullName;
                                        }
                                        Utils.SafeReleaseComObject(contactItem);
                                        break;

                                    default:
                                        break;
                                }

                                // These breaks leave the entry loop and then the list loop as soon
                                // as a match sets kFound.
                                if (kFound)
                                {
                                    break;
                                }
                            }
                        }

                        if (kFound)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught Exception in 'SearchContactProfile'", ex);
            }
            finally
            {
                // Releases the namespace, the address lists and the last Exchange user or contact
                // whether the search matched, missed or threw.
                Utils.SafeReleaseComObject(ns);
                Utils.SafeReleaseComObject(addressLists);
                Utils.SafeReleaseComObject(exchangeUser);
                Utils.SafeReleaseComObject(contactItem);
            }
            return fullName;
        }
    }
}
