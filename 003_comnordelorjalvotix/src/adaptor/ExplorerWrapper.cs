/*
 * Keeps a static registry of wrappers around Outlook Explorer windows and drives their toolbar
 * buttons as a group. AddExplorer constructs a wrapper, adds its toolbar and registers it.
 * SetJoinMonitorDelegateButtonVisibilities walks the registry to show or hide each button.
 * DereferenceAll closes every wrapper and drops the registry. The static Brand set through Init
 * decides whether the conference-settings and call-history buttons are touched at all, so Init
 * should run before any visibility update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using com.nordelor.jalvotix.data;

namespace com.nordelor.jalvotix.adaptor
{
    partial class ExplorerWrapper
    {
        /// <summary>
        /// Shared by all the static methods; DereferenceAll sets it to null, so after that call
        /// nothing may iterate it or add to it.
        /// </summary>
        private static List<ExplorerWrapper> explorerWrapperList = new List<ExplorerWrapper>();
        /// <summary>
        /// Missing.Value is the placeholder passed for optional COM arguments that are left out.
        /// </summary>
        private static object missing = Missing.Value;
        private Explorer myExplorer;
        private CommandBar explorerToolBar;
        CommandBarButton buttonExplorerIcon;
        private CommandBarPopup popupMenu;
        private CommandBarButton buttonPreferences;
        private CommandBarButton buttonLogin;
        private CommandBarButton buttonModifyConferenceSettings;
        private CommandBarButton buttonViewCallHistory;
        private CommandBarButton buttonScheduleConf;
        private CommandBarButton buttonMonitorConf;
        private CommandBarButton buttonJoinConf;
        private CommandBarButton buttonManageDelegates;

        /// <summary>
        /// Holds a default Brand until Init replaces it; its flags gate two of the buttons in
        /// SetJoinMonitorDelegateButtonVisibilities.
        /// </summary>
        private static Brand brand = new Brand();

        public static void Init(Brand argBrand)
        {
            brand = argBrand;
        }

        /// <summary>
        /// A wrapper that fails during construction leaves null here, and that null is not added
        /// to the list.
        /// </summary>
        internal static void AddExplorer(Explorer explorer)
        {
            if (explorer != null)
            {
                ExplorerWrapper wrapper = null;

                try
                {
                    wrapper = new ExplorerWrapper(explorer);
                    // If only this toolbar step throws, the wrapper already exists, so the
                    // exception is logged and the wrapper is still registered below.
                    wrapper.AddExplorerToolbar();
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when instantiating new ExplorerWrapper", e);
                }

                if (wrapper != null)
                    explorerWrapperList.Add(wrapper);
            }
            else
            {
                Logger.LogWarning("The explorer passed to ExplorerWrapper constuctor was null");
            }
        }

        /// <summary>
        /// Scans the explorer's command bars in order and compares each Name with case-sensitive
        /// equality, stopping at the first match; an empty collection gives false.
        /// </summary>
        private bool explorerHasToolbar(string toolbarName)
        {
            bool hasToolbar = false;

            CommandBars commandBars = myExplorer.CommandBars;
            foreach (CommandBar cb in commandBars)
            {
                if (cb.Name == toolbarName)
                {
                    hasToolbar = true;
                    break;
                }
            }

            return hasToolbar;
        }

        /// <summary>
        /// Applies the same settings to every registered explorer, in registry order.
        /// </summary>
        internal static void SetJoinMonitorDelegateButtonVisibilities(bool allowMonitor, bool allowJoin, bool allowDelegates, bool allowLogin)
        {
            foreach (ExplorerWrapper explorerWrapper in explorerWrapperList)
            {
                setButtonVisibility(explorerWrapper.buttonMonitorConf, allowMonitor);
                // Join visibility follows OrionAdaptor.IsClientLoggedIn(), so the button shows
                // only while the client is logged in.
                setButtonVisibility(explorerWrapper.buttonJoinConf, OrionAdaptor.IsClientLoggedIn());
                setButtonVisibility(explorerWrapper.buttonManageDelegates, allowDelegates);

                setButtonVisibility(explorerWrapper.buttonLogin, allowLogin);

                // The settings and history buttons are the inverse of login: with allowLogin true
                // they are hidden, with false they are shown. When a brand flag is off, that
                // button is left as it was.
                bool allowLogout = !allowLogin;

                if (brand.EnableModifyConferenceSettings)
                {
                    setButtonVisibility(explorerWrapper.buttonModifyConferenceSettings, allowLogout);
                }
                if (brand.EnableViewCallHistory)
                {
                    setButtonVisibility(explorerWrapper.buttonViewCallHistory, allowLogout);
                }
            }
        }

        /// <summary>
        /// Skips buttons that were never created, and logs a COM failure instead of throwing, so
        /// one bad button does not stop the loop over explorers.
        /// </summary>
        private static void setButtonVisibility(CommandBarButton btn, bool isVisible)
        {
            if (btn != null)
                try
                {
                    btn.Visible = isVisible;
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when setting visibility of button " + btn.Caption + " in explorer toolbar", e);
                }
        }

        /// <summary>
        /// Closes each wrapper in turn; a throw is logged and the loop goes on with the next one.
        /// </summary>
        internal static void DereferenceAll()
        {
            foreach (ExplorerWrapper explorerWrapper in explorerWrapperList)
            {
                try
                {
                    explorerWrapper.ExplorerCloseEvent();
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when calling ExplorerCloseEvent when dereferencing all explorers", e);
                }
            }

            // Releases the wrappers and the COM objects they hold, so this must be the last call
            // on the class.
            explorerWrapperList = null;
        }
    }
}
