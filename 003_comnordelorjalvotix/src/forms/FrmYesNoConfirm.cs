using System;
using System.Windows.Forms;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// Asks the user to confirm something, such as deleting a number or a billing code, with Yes
    /// and No.
    /// </summary>
    public class FrmYesNoConfirm : Form
    {
        private Label labelMessage;
        private JalvotixButton buttonYes;
        private JalvotixButton buttonNo;

        internal FrmYesNoConfirm(string message)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            FrmMessageDialog.SetMessage(this.labelMessage, message);
            FrmMessageDialog.LayOutDialog(this, this.labelMessage, this.buttonYes, this.buttonNo);
        }

        /// <summary>
        /// Shows the question over owner and returns true only when Yes was clicked; No and closing
        /// the window both give false.
        /// </summary>
        internal bool Confirm(IWin32Window owner)
        {
            bool confirmed = DialogResult.Yes == this.ShowDialog(owner);
            Logger.Log("Asked the user '" + this.labelMessage.Text + "', confirmed=" + confirmed);
            this.Dispose();
            return confirmed;
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonYes = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("DIALOG_BUTTON_YES"), null);
            this.buttonNo = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("DIALOG_BUTTON_NO"), null);
            this.buttonYes.DialogResult = DialogResult.Yes;
            this.buttonNo.DialogResult = DialogResult.No;
            this.buttonYes.Name = "buttonYes";
            this.buttonNo.Name = "buttonNo";
            this.labelMessage.Name = "labelMessage";
            this.SuspendLayout();
            FrmMessageDialog.InitialiseDialog(this, this.labelMessage, UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"));
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.Name = "FrmYesNoConfirm";
            this.ResumeLayout(false);
        }
    }
}
