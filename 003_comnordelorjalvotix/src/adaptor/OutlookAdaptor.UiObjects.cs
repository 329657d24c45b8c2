using System;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace com.nordelor.jalvotix.adaptor
{
    public static partial class OutlookAdaptor
    {
        /// <summary>
        /// Gives the explorer open now its toolbar, and each explorer opened later through
        /// NewExplorer. Runs after OlApp is set.
        /// </summary>
        private static void SetupExplorerToolbars()
        {
            allExplorers = olApp.Explorers;
            allExplorers.NewExplorer += new ExplorersEvents_NewExplorerEventHandler(ExplorerWrapper.AddExplorer);
            ExplorerWrapper.AddExplorer(olApp.ActiveExplorer());
        }

        /// <summary>
        /// Item windows get their toolbar as they open; InspectorWrapper decides which ones need it.
        /// </summary>
        private static void SetupInpectorToolbars()
        {
            allInspectors = olApp.Inspectors;
            allInspectors.NewInspector += new InspectorsEvents_NewInspectorEventHandler(InspectorWrapper.AddInspector);
        }

        /// <summary>
        /// Stops listening for new windows, closes every wrapper's toolbar and disposes the forms.
        /// A failure is logged so the rest of the shut-down still runs.
        /// </summary>
        private static void DereferenceUiObjects()
        {
            try
            {
                if (allExplorers != null)
                {
                    allExplorers.NewExplorer -= new ExplorersEvents_NewExplorerEventHandler(ExplorerWrapper.AddExplorer);
                    allExplorers = null;
                }
                if (allInspectors != null)
                {
                    allInspectors.NewInspector -= new InspectorsEvents_NewInspectorEventHandler(InspectorWrapper.AddInspector);
                    allInspectors = null;
                }
                ExplorerWrapper.DereferenceAll();
                InspectorWrapper.DereferenceAll();
                UiActions.DereferenceForms();
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Caught exception when dereferencing UI objects", ex);
            }
        }

        /// <summary>
        /// Adds a temporary button to a toolbar or menu. The image and its mask are set only when an
        /// icon key is given, the click handler only when one is given.
        /// </summary>
        internal static CommandBarButton AddToolbarButton(CommandBarControls controls, string caption, MsoButtonStyle style, string iconKey, string maskKey, _CommandBarButtonEvents_ClickEventHandler clickHandler)
        {
            CommandBarButton button = (CommandBarButton)controls.Add(MsoControlType.msoControlButton, missing, missing, missing, true);
            button.Style = style;
            button.Caption = caption;
            if (iconKey != null)
            {
                Icons.SetButtonImage(button, iconKey);
                Icons.SetButtonMask(button, maskKey);
            }
            if (clickHandler != null)
            {
                button.Click += clickHandler;
            }
            return button;
        }

        internal static void ButtonJoinConf_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The Join button was clicked");
            try
            {
                UiActions.DecideWhetherToOpenChooseMyConf(ConferenceAction.Join);
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Problem responding to the join button being clicked", ex);
            }
        }

        internal static void ButtonViewCallHistory_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref Boolean CancelDefault)
        {
            Logger.Log("The View Call History button was clicked");
            try
            {
                Utils.OpenGetUrlInBrowser(TiomanAdaptor.GenerateViewCallHistoryUrl(), Ctrl.Caption);
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Problem opening the call history web page", ex);
            }
        }
    }
}
