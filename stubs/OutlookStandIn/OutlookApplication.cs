// Stands in for Outlook's Application (Microsoft.Office.Interop.Outlook.Application) and its Explorers
// and Inspectors collections: it creates items, opens an inspector window for each item displayed
// (raising NewInspector first, as Outlook does, so the add-in can add its toolbar), knows the active
// explorer and inspector, and gives the MAPI namespace.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public class OutlookApplication : Microsoft.Office.Interop.Outlook.Application
    {
        private readonly OutlookExplorers explorers = new OutlookExplorers();
        private readonly OutlookInspectors inspectors = new OutlookInspectors();
        private OutlookExplorer activeExplorer;
        private OutlookInspector activeInspector;
        private NameSpace nameSpace;

        /// <summary>The editor new item windows get: Word, as in Outlook 2007 and later, unless chosen otherwise.</summary>
        public OlEditorType Editor { get; set; } = OlEditorType.olEditorWord;

        public Explorers Explorers { get { return explorers; } }
        public Inspectors Inspectors { get { return inspectors; } }

        public Explorer ActiveExplorer()
        {
            return activeExplorer;
        }

        public Inspector ActiveInspector()
        {
            return activeInspector;
        }

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType == OlItemType.olAppointmentItem)
            {
                return new OutlookAppointment(this);
            }
            return new OutlookMail(this, false);
        }

        public NameSpace GetNamespace(string Type)
        {
            if (nameSpace == null)
            {
                nameSpace = new OutlookNameSpace(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "addressbook.xml"));
            }
            return nameSpace;
        }

        /// <summary>Opens the main window; NewExplorer is raised for every explorer after the first.</summary>
        public OutlookExplorer OpenExplorer()
        {
            var explorer = new OutlookExplorer(this);
            bool first = activeExplorer == null;
            explorer.Window.Activated += (s, e) => activeExplorer = explorer;
            explorer.Window.FormClosed += (s, e) => { if (activeExplorer == explorer) activeExplorer = null; };
            activeExplorer = explorer;
            if (!first)
            {
                explorers.RaiseNewExplorer(explorer);
            }
            return explorer;
        }

        /// <summary>Opens an item's window: the add-in hears of it before it shows.</summary>
        internal void Display(OutlookItem item, bool modal)
        {
            var inspector = new OutlookInspector(this, item, Editor);
            inspector.Window.Activated += (s, e) => activeInspector = inspector;
            inspector.Window.FormClosed += (s, e) => { if (activeInspector == inspector) activeInspector = null; };
            activeInspector = inspector;
            RibbonView.Show(inspector.Window.ToolbarArea, RibbonView.RibbonIdOf(item), inspector);
            inspectors.RaiseNewInspector(inspector);
            if (modal)
            {
                inspector.Window.ShowDialog();
            }
            else
            {
                inspector.Window.Show();
            }
        }
    }

    public class OutlookExplorers : Explorers
    {
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        internal void RaiseNewExplorer(Explorer explorer)
        {
            NewExplorer?.Invoke(explorer);
        }
    }

    public class OutlookInspectors : Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal void RaiseNewInspector(Inspector inspector)
        {
            NewInspector?.Invoke(inspector);
        }
    }
}
