// Stands in for Outlook's ribbon (Office 2010 and later): asks the add-in's ribbon object
// (IRibbonExtensibility) for its markup per ribbon id, shows each group of it in a window as a row
// of buttons (a menu as a button with a drop-down), calls the callbacks the markup names by
// reflection, and asks a control's callbacks again when the add-in invalidates it (IRibbonUI).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace OutlookStandIn
{
    /// <summary>
    /// The one IRibbonUI handed to the add-in's load callback; it reaches every ribbon view shown.
    /// </summary>
    class RibbonUI : IRibbonUI
    {
        internal static readonly RibbonUI Instance = new RibbonUI();
        internal readonly List<RibbonView> Views = new List<RibbonView>();

        public void InvalidateControl(string ControlID)
        {
            foreach (RibbonView view in Views.ToArray())
            {
                view.AskAgain(ControlID);
            }
        }
    }

    class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public object Context { get; set; }
        public string Tag { get; set; }
    }

    /// <summary>
    /// One window's ribbon: a strip of group boxes, in the window's toolbar area.
    /// </summary>
    class RibbonView : FlowLayoutPanel
    {
        /// <summary>The add-in's ribbon object, from its start class's CreateRibbonExtensibilityObject.</summary>
        internal static IRibbonExtensibility Ribbon;

        /// <summary>Adds the ribbon for that id to a window's toolbar area, if the add-in gave one.</summary>
        internal static void Show(Control area, string ribbonId, object context)
        {
            if (Ribbon != null)
            {
                area.Controls.Add(new RibbonView(Ribbon, ribbonId, context));
            }
        }

        /// <summary>The ribbon id Outlook names an item window by.</summary>
        internal static string RibbonIdOf(OutlookItem item)
        {
            if (item is OutlookMail)
            {
                return ((OutlookMail)item).IsSent ? "Microsoft.Outlook.Mail.Read" : "Microsoft.Outlook.Mail.Compose";
            }
            return item is OutlookAppointment ? "Microsoft.Outlook.Appointment" : "Microsoft.Outlook.MeetingRequest.Read";
        }

        // Markup is asked once per ribbon id, and the load callback runs as each is first loaded.
        static readonly Dictionary<string, XDocument> markup = new Dictionary<string, XDocument>();

        readonly IRibbonExtensibility ribbon;
        readonly List<KeyValuePair<XElement, object>> shown = new List<KeyValuePair<XElement, object>>();
        readonly object context;
        readonly ToolTip tips = new ToolTip();

        internal RibbonView(IRibbonExtensibility ribbon, string ribbonId, object context)
        {
            this.ribbon = ribbon;
            this.context = context;
            AutoSize = true;
            WrapContents = false;
            XDocument doc;
            if (!markup.TryGetValue(ribbonId, out doc))
            {
                string xml = ribbon.GetCustomUI(ribbonId);
                doc = xml == null ? null : XDocument.Parse(xml);
                markup[ribbonId] = doc;
                if (doc != null && doc.Root.Attribute("onLoad") != null)
                {
                    Call(doc.Root.Attribute("onLoad").Value, RibbonUI.Instance);
                }
            }
            if (doc == null)
            {
                return;
            }
            foreach (XElement group in doc.Descendants().Where(e => e.Name.LocalName == "group"))
            {
                GroupBox box = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Name = (string)group.Attribute("id") };
                FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = new System.Drawing.Point(3, 16), WrapContents = false };
                box.Controls.Add(row);
                Controls.Add(box);
                shown.Add(new KeyValuePair<XElement, object>(group, box));
                foreach (XElement element in group.Elements())
                {
                    Button button = new Button { AutoSize = true, Name = (string)element.Attribute("id") };
                    row.Controls.Add(button);
                    shown.Add(new KeyValuePair<XElement, object>(element, button));
                    if (element.Name.LocalName == "menu")
                    {
                        ContextMenuStrip menu = new ContextMenuStrip();
                        foreach (XElement item in element.Elements())
                        {
                            ToolStripMenuItem menuItem = new ToolStripMenuItem { Name = (string)item.Attribute("id") };
                            menuItem.Click += (s, e) => Call((string)item.Attribute("onAction"), Control(item));
                            menu.Items.Add(menuItem);
                            shown.Add(new KeyValuePair<XElement, object>(item, menuItem));
                        }
                        button.Click += (s, e) => menu.Show(button, 0, button.Height);
                    }
                    else
                    {
                        button.Click += (s, e) => Call((string)element.Attribute("onAction"), Control(element));
                    }
                }
            }
            foreach (KeyValuePair<XElement, object> pair in shown)
            {
                Ask(pair.Key, pair.Value);
            }
            RibbonUI.Instance.Views.Add(this);
            Disposed += (s, e) => RibbonUI.Instance.Views.Remove(this);
        }

        internal void AskAgain(string controlId)
        {
            foreach (KeyValuePair<XElement, object> pair in shown.Where(p => (string)p.Key.Attribute("id") == controlId))
            {
                Ask(pair.Key, pair.Value);
            }
        }

        RibbonControl Control(XElement element)
        {
            return new RibbonControl { Id = (string)element.Attribute("id"), Tag = (string)element.Attribute("tag"), Context = context };
        }

        /// <summary>
        /// Label, tips and visibility: from the callback the markup names, else its fixed value.
        /// </summary>
        void Ask(XElement element, object shownAs)
        {
            RibbonControl control = Control(element);
            string label = (string)Get(element, "label", control) ?? "";
            string tip = string.Join("\n", new[] { Get(element, "screentip", control), Get(element, "supertip", control) }.Where(t => !string.IsNullOrEmpty((string)t)));
            object visible = Get(element, "visible", control);
            bool isVisible = visible == null || Convert.ToBoolean(visible);
            if (shownAs is ToolStripMenuItem)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)shownAs;
                item.Text = label;
                item.ToolTipText = tip;
                item.Available = isVisible;
            }
            else
            {
                Control c = (Control)shownAs;
                // A group's caption names its tab too, as every tab's groups show at once here.
                if (c is GroupBox)
                {
                    c.Text = element.Parent.Attribute("idMso").Value + ": " + label;
                    c.MinimumSize = new System.Drawing.Size(TextRenderer.MeasureText(c.Text, c.Font).Width + 16, 0);
                }
                else
                {
                    c.Text = label;
                }
                c.Visible = isVisible;
                tips.SetToolTip(c, tip);
            }
        }

        object Get(XElement element, string attribute, RibbonControl control)
        {
            XAttribute callback = element.Attribute("get" + char.ToUpper(attribute[0]) + attribute.Substring(1));
            if (callback != null)
            {
                return Call(callback.Value, control);
            }
            XAttribute value = element.Attribute(attribute);
            return value == null ? null : value.Value;
        }

        object Call(string callback, object argument)
        {
            return ribbon.GetType().GetMethod(callback).Invoke(ribbon, new object[] { argument });
        }
    }
}
