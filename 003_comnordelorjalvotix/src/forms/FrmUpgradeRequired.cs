/*
 * Builds the unsupported-version notice with FrmMessageDialog's shared helpers. The text and
 * layout are set once in the constructor, because they depend only on the localized product name.
 * Both buttons end in Close, so FormClosing is the one place that sets the suppress flag and hides
 * the window.
 */
using System;
using System.Windows.Forms;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// Tells the user that this version is no longer supported and offers the upgrade at
    /// AppSettings.UpgradeUrl. Either button sets AppSettings.UpgradeRequiredSuppress, so the UI
    /// timer does not show it again until the next profile refresh clears that flag.
    /// </summary>
    public class FrmUpgradeRequired : Form
    {
        private Label labelMessage;
        private JalvotixButton buttonUpgradeNow;
        private JalvotixButton buttonClose;

        internal FrmUpgradeRequired()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            string productName = UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI");
            FrmMessageDialog.SetMessage(this.labelMessage, string.Format(UtilsUI.GetLocalizedValue("UPGRADE_REQUIRED_MESSAGE"), productName));
            FrmMessageDialog.LayOutDialog(this, this.labelMessage, this.buttonUpgradeNow, this.buttonClose);
        }

        private void buttonUpgradeNow_Click(object sender, EventArgs e)
        {
            Logger.Log("Upgrade now was clicked on the upgrade required form");
            // Closing after the page opens sends this path through FormClosing, which records the
            // suppression.
            Utils.OpenGetUrlInBrowser(AppSettings.UpgradeUrl, this.buttonUpgradeNow.Text);
            this.Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmUpgradeRequired_FormClosing(object sender, FormClosingEventArgs e)
        {
            // User closes include this.Close from either button, so both are turned into a hide
            // with suppression; a shutdown or Application.Exit closes the form without setting the
            // flag.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                AppSettings.UpgradeRequiredSuppress = true;
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// The label is left empty here; the constructor fills it after this returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonUpgradeNow = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("UPGRADE_BUTTON_UPGRADE_NOW"), new EventHandler(this.buttonUpgradeNow_Click));
            this.buttonClose = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("DIALOG_BUTTON_CLOSE"), new EventHandler(this.buttonClose_Click));
            this.buttonUpgradeNow.Name = "buttonUpgradeNow";
            this.buttonClose.Name = "buttonClose";
            this.labelMessage.Name = "labelMessage";
            this.SuspendLayout();
            FrmMessageDialog.InitialiseDialog(this, this.labelMessage, UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"));
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonUpgradeNow);
            this.Controls.Add(this.buttonClose);
            this.AcceptButton = this.buttonUpgradeNow;
            this.Name = "FrmUpgradeRequired";
            this.FormClosing += new FormClosingEventHandler(this.FrmUpgradeRequired_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
