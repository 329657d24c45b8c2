// Stands in for Outlook's main window, the explorer (Microsoft.Office.Interop.Outlook.Explorer): a form
// whose toolbar area shows the command bars the add-in adds, with a File menu to open a new mail,
// meeting or appointment, and a sent mail, a sent meeting or a meeting request received, by hand; and an
// Editor menu choosing the editor of the item windows opened next.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    public class OutlookExplorer : Explorer
    {
        private readonly OutlookApplication app;

        public OutlookExplorer(OutlookApplication app)
        {
            this.app = app;
            Window = new ExplorerForm(app);
            // The explorer's bars start empty here, whereas Outlook's explorer also holds its
            // built-in bars.
            CommandBars = new HostCommandBars(Window.ToolbarArea);
            Window.FormClosed += (s, e) => Close?.Invoke();
        }

        public ExplorerForm Window { get; }
        public Microsoft.Office.Core.CommandBars CommandBars { get; }
        public event ExplorerEvents_10_CloseEventHandler Close;
    }

    public class ExplorerForm : Form
    {
        private readonly OutlookApplication app;

        /// <summary>Where the add-in's command bars go, one row each; the ribbon may go here too.</summary>
        public readonly FlowLayoutPanel ToolbarArea = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        public readonly MenuStrip Menu = new MenuStrip();

        public ExplorerForm(OutlookApplication app)
        {
            this.app = app;
            Text = "Inbox - Outlook stand-in";
            Size = new Size(900, 600);
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("New &mail", null, (s, e) => newMail(false));
            file.DropDownItems.Add("New m&eeting", null, (s, e) => newAppointment(OlMeetingStatus.olMeeting, false));
            file.DropDownItems.Add("New &appointment", null, (s, e) => newAppointment(OlMeetingStatus.olNonMeeting, false));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("Open a &sent mail", null, (s, e) => newMail(true));
            file.DropDownItems.Add("Open a sent mee&ting", null, (s, e) => newAppointment(OlMeetingStatus.olMeeting, true));
            file.DropDownItems.Add("Open a meeting &request received", null, (s, e) => newMeetingRequest());
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            var editor = new ToolStripMenuItem("&Editor");
            addEditorChoice(editor, "&Word", OlEditorType.olEditorWord);
            addEditorChoice(editor, "&HTML", OlEditorType.olEditorHTML);
            addEditorChoice(editor, "&Plain text", OlEditorType.olEditorText);
            Menu.Items.Add(file);
            Menu.Items.Add(editor);
            var content = new Label { Dock = DockStyle.Fill, Text = "Inbox\n\n(File opens items; the add-in's toolbars are above.)", Padding = new Padding(10) };
            Controls.Add(content);
            Controls.Add(ToolbarArea);
            Controls.Add(Menu);
            MainMenuStrip = Menu;
        }

        private void addEditorChoice(ToolStripMenuItem menu, string text, OlEditorType type)
        {
            var item = new ToolStripMenuItem(text) { Checked = app.Editor == type };
            item.Click += (s, e) =>
            {
                app.Editor = type;
                foreach (ToolStripMenuItem other in menu.DropDownItems) other.Checked = other == item;
            };
            menu.DropDownItems.Add(item);
        }

        private void newMail(bool sent)
        {
            var mail = new OutlookMail(app, sent);
            if (sent)
            {
                mail.Subject = "Quarterly numbers";
                mail.Body = "Hello all,\nthe numbers are attached.\n";
            }
            mail.Display(false);
        }

        private void newAppointment(OlMeetingStatus status, bool sent)
        {
            var appointment = (OutlookAppointment)app.CreateItem(OlItemType.olAppointmentItem);
            appointment.MeetingStatus = status;
            if (sent)
            {
                // A sent item gets a random 32-hex-digit id here, whereas Outlook's EntryID is
                // assigned by the store when the item is saved.
                appointment.EntryID = Guid.NewGuid().ToString("N");
                appointment.Location = "Conference call";
                appointment.Body = "Weekly sync\n";
            }
            appointment.Display(false);
        }

        private void newMeetingRequest()
        {
            var request = new OutlookMeetingRequest(app) { Subject = "Invitation: Planning" };
            request.Body = "Please join the planning meeting.\n";
            request.Display(false);
        }
    }
}
