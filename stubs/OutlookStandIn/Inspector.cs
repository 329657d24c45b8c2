// Stands in for an Outlook item window, the inspector (Microsoft.Office.Interop.Outlook.Inspector): a
// form with a toolbar area for the add-in's command bars, the item's location or subject, and its body;
// its editor is the Word stand-in (WordEditor), the HTML stand-in (HTMLEditor) or plain text.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public class OutlookInspector : Inspector
    {
        private readonly WordDocument wordDocument;
        private readonly HtmlEditorDocument htmlDocument;

        public OutlookInspector(OutlookApplication app, OutlookItem item, OlEditorType editor)
        {
            Item = item;
            EditorType = editor;
            if (editor == OlEditorType.olEditorWord) wordDocument = new WordDocument(item);
            if (editor == OlEditorType.olEditorHTML) htmlDocument = new HtmlEditorDocument(item);
            Window = new InspectorForm(item, editor);
            // The window's bars start empty here, whereas Outlook's item window also holds its
            // built-in bars.
            CommandBars = new HostCommandBars(Window.ToolbarArea);
            Window.FormClosed += (s, e) => Close?.Invoke();
        }

        public OutlookItem Item { get; }
        public InspectorForm Window { get; }
        public Microsoft.Office.Core.CommandBars CommandBars { get; }
        public object CurrentItem { get { return Item; } }
        public OlEditorType EditorType { get; }
        public object HTMLEditor { get { return htmlDocument; } }
        public object WordEditor { get { return wordDocument; } }
        public event InspectorEvents_10_CloseEventHandler Close;

        public void Activate()
        {
            Window.Activate();
        }
    }

    public class InspectorForm : Form
    {
        private readonly OutlookItem item;
        private readonly TextBox heading = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private bool showing;

        public readonly FlowLayoutPanel ToolbarArea = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };

        public InspectorForm(OutlookItem item, OlEditorType editor)
        {
            this.item = item;
            Size = new Size(760, 560);
            var label = new Label
            {
                Dock = DockStyle.Top, Height = 20,
                Text = item.Kind + " (" + editor.ToString().Replace("olEditor", "") + " editor) - " + (item is OutlookAppointment ? "Location:" : "Subject:")
            };
            Controls.Add(body);
            Controls.Add(heading);
            Controls.Add(label);
            Controls.Add(ToolbarArea);
            // Only a sent mail is read-only here, so a received meeting request stays editable,
            // whereas Outlook opens received items for reading.
            body.ReadOnly = heading.ReadOnly = item is OutlookMail mail && mail.IsSent;
            heading.TextChanged += (s, e) => { if (!showing) item.Heading = heading.Text; };
            body.TextChanged += (s, e) => { if (!showing) { item.Body = body.Text.Replace("\r\n", "\n"); item.Caret = body.SelectionStart; } };
            body.KeyUp += (s, e) => item.Caret = body.SelectionStart;
            body.MouseUp += (s, e) => item.Caret = body.SelectionStart;
            item.Changed += show;
            FormClosed += (s, e) => item.Changed -= show;
            show();
        }

        /// <summary>The body as the window shows it.</summary>
        public string BodyText { get { return body.Text; } }
        public string HeadingText { get { return heading.Text; } }

        private void show()
        {
            showing = true;
            Text = (item.Heading == "" ? "Untitled" : item.Heading) + " - " + item.Kind;
            heading.Text = item.Heading;
            body.Text = item.Body.Replace("\r\n", "\n").Replace("\n", "\r\n");
            showing = false;
        }
    }
}
