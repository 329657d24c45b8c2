using System;
using System.Drawing;
using System.Windows.Forms;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// The add-in's one message box. UiActions keeps a single instance: Initialise and ShowForm
    /// show a message, and UpdateMessage changes the text while it is shown. Closing only hides
    /// it, so the same instance can be shown again.
    /// </summary>
    public class FrmMessageDialog : Form
    {
        internal const int DIALOG_MARGIN = 20;
        internal const int MESSAGE_MAX_WIDTH = 400;

        private Constants.BRANDING brand;
        private Label labelMessage;
        private JalvotixButton buttonOk;

        internal FrmMessageDialog(Constants.BRANDING brands)
        {
            this.brand = brands;
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
        }

        internal void Initialise(string messageText)
        {
            UpdateMessage(messageText);
        }

        internal void UpdateMessage(string messageText)
        {
            SetMessage(this.labelMessage, messageText);
            LayOutDialog(this, this.labelMessage, this.buttonOk);
        }

        /// <summary>
        /// Over a visible parent the message is modal, so the parent waits for OK; with no parent it
        /// stays on top of Outlook and the caller goes on.
        /// </summary>
        internal void ShowForm(Form parentForm)
        {
            if (parentForm != null && parentForm.Visible)
            {
                this.ShowDialog(parentForm);
            }
            else
            {
                this.TopMost = true;
                this.Show();
                this.Activate();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmMessageDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A modal dialog is only hidden by Close; a modeless one would be disposed, so it is
            // hidden instead.
            if (!this.Modal && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// A button in the style of the add-in's dialogs (as the alert's Enter button).
        /// </summary>
        internal static JalvotixButton NewDialogButton(string text, EventHandler click)
        {
            JalvotixButton button = new JalvotixButton();
            button.BackColor = Color.FromArgb(255, 150, 0);
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = Color.White;
            button.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            button.Text = text;
            button.Size = new Size(Math.Max(100, TextRenderer.MeasureText(text, button.Font).Width + 20), 30);
            button.Cursor = Cursors.Hand;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Sets a message label's text and sizes the label to it, wrapping at MESSAGE_MAX_WIDTH.
        /// </summary>
        internal static void SetMessage(Label label, string text)
        {
            label.Text = text;
            Size size = TextRenderer.MeasureText(Utils.NonNullString(text), label.Font, new Size(MESSAGE_MAX_WIDTH, 0), TextFormatFlags.WordBreak);
            label.Size = new Size(Math.Max(size.Width, 1), size.Height + 4);
        }

        /// <summary>
        /// Puts the message at the top and the buttons in a centred row under it, and fits the
        /// dialog around them.
        /// </summary>
        internal static void LayOutDialog(Form form, Control message, params Control[] buttons)
        {
            int buttonsWidth = (buttons.Length - 1) * 10;
            foreach (Control button in buttons)
            {
                buttonsWidth += button.Width;
            }
            int width = Math.Max(Math.Max(message.Width, buttonsWidth), 240) + 2 * DIALOG_MARGIN;
            message.Location = new Point(DIALOG_MARGIN, DIALOG_MARGIN);
            int x = (width - buttonsWidth) / 2;
            int y = message.Bottom + DIALOG_MARGIN;
            foreach (Control button in buttons)
            {
                button.Location = new Point(x, y);
                x += button.Width + 10;
            }
            form.ClientSize = new Size(width, y + 30 + DIALOG_MARGIN);
        }

        /// <summary>
        /// The settings every small dialog of the add-in shares.
        /// </summary>
        internal static void InitialiseDialog(Form form, Label message, string title)
        {
            message.BackColor = Color.Transparent;
            message.ForeColor = Color.FromArgb(51, 51, 51);
            message.Font = new Font("Microsoft Sans Serif", 9.75F);
            form.BackColor = Color.White;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowIcon = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = title;
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonOk = NewDialogButton(UtilsUI.GetLocalizedValue("DIALOG_BUTTON_OK"), new EventHandler(this.buttonOk_Click));
            this.buttonOk.Name = "buttonOk";
            this.labelMessage.Name = "labelMessage";
            this.SuspendLayout();
            InitialiseDialog(this, this.labelMessage, UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"));
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOk);
            this.AcceptButton = this.buttonOk;
            this.Name = "FrmMessageDialog";
            this.FormClosing += new FormClosingEventHandler(this.FrmMessageDialog_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
