using System;
using System.IO;
using System.Runtime.InteropServices;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    /// <summary>
    /// The ribbon of Outlook 2010 and later, the twin of the explorer and inspector toolbars. Its
    /// markup is embedded beside this class, one file per ribbon id (Ribbon/*.xml). The host calls
    /// the callbacks the markup names; each control's tag says which job it does, so the mail and
    /// calendar copies of a button share one case.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Explorer, compose mail and appointment have markup; any other window gets no ribbon.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            using (Stream stream = typeof(Ribbon).Assembly.GetManifestResourceStream(typeof(Ribbon).FullName + "." + RibbonID + ".xml"))
            {
                if (stream == null)
                {
                    return null;
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            Logger.Log("The ribbon has loaded");
            OutlookAdaptor.ExplorerRibbonScheduleButtonLabel = BrandConstants.EXPL_RBN_BUTTON_NAME_SCHEDULE_CONFERENCE;
            OutlookAdaptor.InspectorRibbonInsertButtonLabel = BrandConstants.INSP_RBN_BUTTON_NAME_INSERT_CONF_DETAILS;
            OutlookAdaptor.RibbonUI = ribbonUI;
        }

        public string GetLabel(IRibbonControl control)
        {
            switch (control.Tag)
            {
                case "Login": return BrandConstants.EXPL_RBN_BUTTON_NAME_LOGIN;
                case "Support": return BrandConstants.EXPL_RBN_BUTTON_NAME_SUPPORT;
                case "Schedule": return BrandConstants.EXPL_RBN_BUTTON_NAME_SCHEDULE_CONFERENCE;
                case "Monitor": return BrandConstants.EXPL_RBN_BUTTON_NAME_MONITOR_CONFERENCE;
                case "CopyMeetingLink": return BrandConstants.EXPL_RBN_BUTTON_NAME_COPY_MEETING_LINK;
                case "More": return BrandConstants.EXPL_RBN_MENU_NAME;
                case "Preferences": return BrandConstants.EXPL_RBN_BUTTON_NAME_PREFERENCES;
                case "ModifyConferenceSettings": return BrandConstants.EXPL_RBN_BUTTON_NAME_MODIFY_CONF_SETTINGS;
                // The ribbon has no call history caption of its own.
                case "ViewCallHistory": return BrandConstants.EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY;
                case "ManageDelegates": return BrandConstants.EXPL_RBN_BUTTON_NAME_MANAGE_DELEGATES;
                case "Help": return BrandConstants.EXPL_RBN_BUTTON_NAME_HELP;
                case "Insert": return BrandConstants.INSP_RBN_BUTTON_NAME_INSERT_CONF_DETAILS;
                case "InspectorMonitor": return BrandConstants.INSP_RBN_BUTTON_NAME_MONITOR_CONFERENCE;
                case "InspectorJoin": return BrandConstants.INSP_RBN_BUTTON_NAME_JOIN_CONFERENCE;
                case "InspectorLoginGroup":
                case "InspectorGroup": return BrandConstants.INSP_RBN_GROUP_NAME;
                default: return BrandConstants.EXPL_RBN_GROUP_NAME;
            }
        }

        public string GetScreentip(IRibbonControl control)
        {
            switch (control.Tag)
            {
                case "Schedule": return BrandConstants.SCREENTIP_SCHEDULE;
                case "Monitor":
                case "InspectorMonitor": return BrandConstants.SCREENTIP_VIEW;
                case "Insert": return BrandConstants.SCREENTIP_INSERT;
                case "More": return BrandConstants.SCREENTIP_MORE;
                default: return GetLabel(control);
            }
        }

        public string GetSupertip(IRibbonControl control)
        {
            switch (control.Tag)
            {
                case "Schedule": return BrandConstants.SUPERTIP_SCHEDULE;
                case "Monitor":
                case "InspectorMonitor": return BrandConstants.SUPERTIP_VIEW;
                case "Insert": return BrandConstants.SUPERTIP_INSERT;
                case "More": return BrandConstants.SUPERTIP_MORE;
                case "InspectorJoin": return BrandConstants.TOOLTIP_JOIN;
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Nothing shows until the add-in is ready to paint the ribbon. Then the login groups show
        /// while logged out and the conferencing groups while logged in; monitor and delegates
        /// also need their features, as SetOptionalButtonVisibilities decides for the toolbars.
        /// Monitor and join in an item window show only in a sent appointment, as its toolbar.
        /// </summary>
        public bool GetVisible(IRibbonControl control)
        {
            if (!OutlookAdaptor.IsAddInReadyToPaintRibbon)
            {
                return false;
            }
            bool loggedIn = OrionAdaptor.IsClientLoggedIn();
            switch (control.Tag)
            {
                case "LoginGroup":
                case "InspectorLoginGroup": return !loggedIn;
                case "Monitor": return loggedIn && OrionAdaptor.IsEnterMyMeetingButtonEnabled();
                case "ManageDelegates": return loggedIn && OrionAdaptor.IsDelegateAllowed();
                case "InspectorMonitor": return loggedIn && OrionAdaptor.IsEnterMyMeetingButtonEnabled() && OutlookAdaptor.IsSentAppointment(((Inspector)control.Context).CurrentItem);
                case "InspectorJoin": return loggedIn && OutlookAdaptor.IsSentAppointment(((Inspector)control.Context).CurrentItem);
                default: return loggedIn;
            }
        }

        /// <summary>
        /// Each button calls what its toolbar twin calls; a failure is logged, not thrown to the host.
        /// </summary>
        public void OnAction(IRibbonControl control)
        {
            string label = GetLabel(control);
            Logger.Log("The ribbon button " + control.Id + " was clicked");
            try
            {
                switch (control.Tag)
                {
                    case "Login": UiActions.ShowLoginForm(null); break;
                    case "Support":
                    case "Help": UiActions.ShowHelp(label); break;
                    case "Schedule": OutlookAdaptor.OpenNewOlMeetingWindowForSchedule(); break;
                    case "Monitor":
                    case "InspectorMonitor": UiActions.EnterMyMeetingClicked(); break;
                    case "CopyMeetingLink": UiActions.CopyMeetingLinkClicked(); break;
                    case "Preferences": UiActions.ShowPreferences(); break;
                    case "ModifyConferenceSettings": UiActions.ModifyConferenceSettingsClicked(label); break;
                    case "ViewCallHistory": Utils.OpenGetUrlInBrowser(TiomanAdaptor.GenerateViewCallHistoryUrl(), label); break;
                    case "ManageDelegates": UiActions.ManageDelegatesClicked(label); break;
                    case "Insert": OutlookAdaptor.InsertConfDetails(); break;
                    case "InspectorJoin": UiActions.DecideWhetherToOpenChooseMyConf(ConferenceAction.Join); break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Problem responding to the ribbon button " + control.Id, ex);
            }
        }
    }
}
