using System;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    partial class InspectorWrapper
    {
        /// <summary>
        /// Listens for the window's Close, so its toolbar is let go with it.
        /// </summary>
        private InspectorWrapper(Inspector inspector)
        {
            myInspector = inspector;
            ((InspectorEvents_10_Event)myInspector).Close += new InspectorEvents_10_CloseEventHandler(InspectorCloseEvent);
        }

        /// <summary>
        /// Insert, monitor and join. Monitor and join start hidden: SetJoinMonitorDelegateButtonVisibilities
        /// shows them only in sent appointments.
        /// </summary>
        private void addInspectorToolbar()
        {
            string toolbarName = BrandConstants.INSP_TBAR_COMMAND_BAR_NAME;
            if (inspectorHasToolbar(toolbarName))
            {
                Logger.Log("The inspector already has the toolbar " + toolbarName);
                return;
            }

            inspectorToolBar = myInspector.CommandBars.Add(toolbarName, MsoBarPosition.msoBarTop, missing, true);
            CommandBarControls controls = inspectorToolBar.Controls;
            buttonInsertConfDetails = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS, MsoButtonStyle.msoButtonIconAndCaption, Icons.INSERT_DETAILS_ICON, Icons.INSERT_DETAILS_ICON_MASK, OutlookAdaptor.ButtonInsertConfDetails_Click);
            buttonMonitorConf = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.INSP_TBAR_BUTTON_NAME_MONITOR_CONFERENCE, MsoButtonStyle.msoButtonIconAndCaption, Icons.MONITOR_ICON, Icons.MONITOR_ICON_MASK, OutlookAdaptor.ButtonMonitorConf_Click);
            buttonJoinConf = OutlookAdaptor.AddToolbarButton(controls, BrandConstants.INSP_TBAR_BUTTON_NAME_JOIN_CONFERENCE, MsoButtonStyle.msoButtonIconAndCaption, Icons.JOIN_ICON, Icons.JOIN_ICON_MASK, OutlookAdaptor.ButtonJoinConf_Click);
            buttonMonitorConf.Visible = false;
            buttonJoinConf.Visible = false;

            inspectorToolBar.Visible = true;
        }

        /// <summary>
        /// Raised as the window closes, and called for every wrapper at shut-down. The buttons are
        /// dropped first, so later visibility updates skip this wrapper, then the bar is deleted.
        /// </summary>
        private void InspectorCloseEvent()
        {
            ((InspectorEvents_10_Event)myInspector).Close -= new InspectorEvents_10_CloseEventHandler(InspectorCloseEvent);

            CommandBar toolBar = inspectorToolBar;
            inspectorToolBar = null;
            buttonInsertConfDetails = null;
            buttonMonitorConf = null;
            buttonJoinConf = null;

            if (toolBar != null)
            {
                toolBar.Delete();
            }
        }
    }
}
