/*
 * Tracks wrappers around Outlook Inspector windows in a static list and manages a conference
 * toolbar on them. AddInspector constructs a wrapper and has addInspectorToolbarIfRequired decide,
 * from the editor type and the open item, whether to add the toolbar.
 * SetJoinMonitorDelegateButtonVisibilities updates the monitor and join buttons only on inspectors
 * showing a sent appointment. DereferenceAll closes every wrapper and drops the list. COM errors
 * are logged rather than rethrown, so a failure in one window does not stop work on the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    partial class InspectorWrapper
    {
        /// <summary>
        /// Shared by all the static methods; DereferenceAll sets it to null, so after that call
        /// nothing may iterate it or add to it.
        /// </summary>
        private static List<InspectorWrapper> inspectorWrapperList = new List<InspectorWrapper>();
        private static object missing = Missing.Value;
        private Inspector myInspector;
        private CommandBar inspectorToolBar;
        CommandBarButton buttonInsertConfDetails;
        CommandBarButton buttonMonitorConf;
        CommandBarButton buttonJoinConf;

        internal static void AddInspector(Inspector inspector)
        {
            if (inspector != null)
            {
                InspectorWrapper wrapper = null;

                try
                {
                    wrapper = new InspectorWrapper(inspector);
                    // Toolbar errors are caught inside this call, so the catch below mostly sees
                    // failures from the constructor.
                    wrapper.addInspectorToolbarIfRequired();
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when instantiating new InspectorWrapper", e);
                }

                inspectorWrapperList.Add(wrapper);
            }
            else
            {
                Logger.LogWarning("The inspector passed to InspectorWrapper constuctor was null");
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first matching branch decides. Example: an
        /// unsent MailItem edited in the Word editor gets no toolbar, because the editor check
        /// comes first.
        /// </summary>
        private void addInspectorToolbarIfRequired()
        {
            try
            {
                bool addToolbar = false;
                if (OlEditorType.olEditorWord == myInspector.EditorType)
                {
                    addToolbar = false;
                }
                else if (myInspector.CurrentItem is MailItem)
                {
                    // Unsent mail being composed gets the toolbar; a sent mail opened for reading
                    // does not.
                    if (OutlookAdaptor.IsMailSent((MailItem)myInspector.CurrentItem))
                    {
                        addToolbar = false;
                    }
                    else
                    {
                        addToolbar = true;
                    }
                }
                else if (myInspector.CurrentItem is AppointmentItem)
                {
                    // Appointments get the toolbar whether or not they were sent.
                    addToolbar = true;
                }
                else if (myInspector.CurrentItem is MeetingItem)
                {
                    // Meeting items, like any item type not listed here, leave addToolbar false.
                    addToolbar = false;
                }

                if (addToolbar)
                {
                    addInspectorToolbar();
                }
            }
            catch (System.Exception err)
            {
                // Logged and not rethrown, so AddInspector still registers the wrapper.
                Logger.LogException("Exception adding toolbar to inspector", err);
            }
        }

        /// <summary>
        /// Scans the inspector's command bars with case-sensitive Name equality and stops at the
        /// first match; an empty collection gives false.
        /// </summary>
        private bool inspectorHasToolbar(string toolbarName)
        {
            bool hasToolbar = false;

            CommandBars commandBars = myInspector.CommandBars;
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

        internal static void SetJoinMonitorDelegateButtonVisibilities(bool allowMonitor, bool allowJoin)
        {
            foreach (InspectorWrapper inspectorWrapper in inspectorWrapperList)
            {
                try
                {
                    // Only inspectors whose current item is a sent appointment are touched; all
                    // others keep the visibility they already had.
                    if (OutlookAdaptor.IsSentAppointment(inspectorWrapper.myInspector.CurrentItem))
                    {
                        if (inspectorWrapper.buttonMonitorConf != null)
                        {
                            inspectorWrapper.buttonMonitorConf.Visible = allowMonitor;
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when setting monitor button visibility in inspector", e);
                }
                // A separate try block, so a failure on the monitor button does not skip the join
                // button.
                try
                {
                    if (OutlookAdaptor.IsSentAppointment(inspectorWrapper.myInspector.CurrentItem))
                    {
                        if (inspectorWrapper.buttonJoinConf != null)
                        {
                            // Join visibility follows the login state from
                            // OrionAdaptor.IsClientLoggedIn(); for example, the button is hidden
                            // while the client is logged out.
                            inspectorWrapper.buttonJoinConf.Visible = OrionAdaptor.IsClientLoggedIn();
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when setting join button visibility in inspector", e);
                }
            }
        }

        internal static void DereferenceAll()
        {
            // Closes each wrapper in turn; a throw is logged and the loop goes on with the next
            // one.
            foreach (InspectorWrapper inspectorWrapper in inspectorWrapperList)
            {
                try
                {
                    inspectorWrapper.InspectorCloseEvent();
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Caught exception when calling InspectorCloseEvent when dereferencing all inspectors", e);
                }
            }

            // Releases the wrappers and their COM references, so this must be the last call on the
            // class.
            inspectorWrapperList = null;
        }
    }
}
