/*
 * Builds and tears down the add-in's command bar in one Outlook explorer window, as one part of
 * ExplorerWrapper. The constructor ties the wrapper to its window and subscribes to its Close
 * event. AddExplorerToolbar then creates the bar and keeps each control in a field. The close
 * handler unsubscribes, clears those fields and deletes the bar, so a null field marks a bar that
 * is gone. Clicks go to static handlers on OutlookAdaptor, not to the wrapper.
 */
using System;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    partial class ExplorerWrapper
    {
        /// <summary>
        /// Listens for the window's Close, so its toolbar is let go with it.
        /// </summary>
        private ExplorerWrapper(Explorer explorer)
        {
            // Stored before subscribing, because the Close handler uses this field to unsubscribe.
            myExplorer = explorer;
            ((ExplorerEvents_10_Event)myExplorer).Close += new ExplorerEvents_10_CloseEventHandler(ExplorerCloseEvent);
        }

        /// <summary>
        /// The brand's toolbar: its icon, schedule, monitor and join, then a menu with preferences,
        /// login, the web pages the brand enables and manage delegates. A window already holding a
        /// bar of that name gets no second one.
        /// </summary>
        internal void AddExplorerToolbar()
        {
            string toolbarName = BrandConstants.EXPL_TBAR_COMMAND_BAR_NAME;
            // Checked by name, so calling this again for the same window leaves the existing bar
            // and the fields untouched.
            if (explorerHasToolbar(toolbarName))
            {
                Logger.Log("The explorer already has the toolbar " + toolbarName);
                return;
            }

            // The last argument makes the bar temporary, so Office does not keep it once the
            // application closes. A new bar starts hidden until it is made visible at the end.
            explorerToolBar = myExplorer.CommandBars.Add(toolbarName, MsoBarPosition.msoBarTop, missing, true);
            CommandBarControls controls = explorerToolBar.Controls;
            // With no click handler, this icon-only button does nothing when clicked.
            buttonExplorerIcon = OutlookAdaptor.AddToolbarButton(controls, UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"), MsoButtonStyle.msoButtonIcon, Icons.EXPLORER_TOOLBAR_ICON, Icons.EXPLORER_TOOLBAR_ICON_MASK, null);
            // These three action buttons show both icon and caption, and each click goes to a
            // static OutlookAdaptor handler shared by every window.
            buttonScheduleConf = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.EXPL_TBAR_BUTTON_NAME_SCHEDULE_CONFERENCE, MsoButtonStyle.msoButtonIconAndCaption, Icons.SCHEDULE_ICON, Icons.SCHEDULE_ICON_MASK, OutlookAdaptor.ButtonScheduleConf_Click);
            buttonMonitorConf = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.EXPL_TBAR_BUTTON_NAME_MONITOR_CONFERENCE, MsoButtonStyle.msoButtonIconAndCaption, Icons.MONITOR_ICON, Icons.MONITOR_ICON_MASK, OutlookAdaptor.ButtonMonitorConf_Click);
            buttonJoinConf = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE, MsoButtonStyle.msoButtonIconAndCaption, Icons.JOIN_ICON, Icons.JOIN_ICON_MASK, OutlookAdaptor.ButtonJoinConf_Click);

            // A popup control owns its own CommandBar, whose Controls collection holds the menu
            // items added next.
            popupMenu = (CommandBarPopup)controls.Add(MsoControlType.msoControlPopup, missing, missing, missing, true);
            popupMenu.Caption = BrandConstants.EXPL_TBAR_MENU_NAME;
            CommandBarControls menu = popupMenu.CommandBar.Controls;
            buttonPreferences = OutlookAdaptor.AddToolbarButton(menu, BrandConstants.EXPL_TBAR_BUTTON_NAME_PREFERENCES, MsoButtonStyle.msoButtonCaption, null, null, OutlookAdaptor.ButtonPreferences_Click);
            buttonLogin = OutlookAdaptor.AddToolbarButton(menu, BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN, MsoButtonStyle.msoButtonCaption, null, null, OutlookAdaptor.ButtonLogin_Click);
            // When a brand flag is off, the matching field is not assigned here, so code that
            // tests it must allow for null.
            if (brand.EnableModifyConferenceSettings)
            {
                buttonModifyConferenceSettings = OutlookAdaptor.AddToolbarButton(menu, BrandConstants.EXPL_TBAR_BUTTON_NAME_MODIFY_CONF_SETTINGS, MsoButtonStyle.msoButtonCaption, null, null, OutlookAdaptor.ButtonModifyConferenceSettings_Click);
            }
            if (brand.EnableViewCallHistory)
            {
                buttonViewCallHistory = OutlookAdaptor.AddToolbarButton(menu, BrandConstants.EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY, MsoButtonStyle.msoButtonCaption, null, null, OutlookAdaptor.ButtonViewCallHistory_Click);
            }
            buttonManageDelegates = OutlookAdaptor.AddToolbarButton(menu, BrandConstants.EXPL_TBAR_BUTTON_NAME_MANAGE_DELEGATES, MsoButtonStyle.msoButtonCaption, null, null, OutlookAdaptor.ButtonManageDelegates_Click);

            // The bar is shown only after every control is in place.
            explorerToolBar.Visible = true;
        }

        /// <summary>
        /// Raised as the window closes, and called for every wrapper at shut-down. The buttons are
        /// dropped first, so later visibility updates skip this wrapper, then the bar is deleted.
        /// </summary>
        private void ExplorerCloseEvent()
        {
            ((ExplorerEvents_10_Event)myExplorer).Close -= new ExplorerEvents_10_CloseEventHandler(ExplorerCloseEvent);

            // The bar is held in a local so the fields can be cleared before Delete runs. If
            // Delete throws, the wrapper already looks closed.
            CommandBar toolBar = explorerToolBar;
            explorerToolBar = null;
            buttonExplorerIcon = null;
            popupMenu = null;
            buttonPreferences = null;
            buttonLogin = null;
            buttonModifyConferenceSettings = null;
            buttonViewCallHistory = null;
            buttonScheduleConf = null;
            buttonMonitorConf = null;
            buttonJoinConf = null;
            buttonManageDelegates = null;

            // This is null when AddExplorerToolbar returned early or this handler has already run.
            // A second call, such as at shut-down after the window's own Close, then deletes
            // nothing.
            if (toolBar != null)
            {
                toolBar.Delete();
            }
        }
    }
}
