/*
 * Shows the upgrade offer in one reusable window and turns each choice into a setting that the
 * rest of the add-in reads. The message is built and laid out with FrmMessageDialog's shared
 * helpers whenever the window becomes visible. Each button, like the close box, ends by hiding the
 * window rather than disposing it.
 */
using System;
using System.Windows.Forms;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// Offers a newer version: Upgrade now opens AppSettings.UpgradeUrl, Remind me later snoozes
    /// the offer for Constants.UPGRADE_REMINDER_SNOOZE_TIME_DAYS (AppSettings.UpgradeRemindAfterTicks,
    /// which the UI timer compares with now), and Don't remind me sets
    /// AppSettings.UpgradeAvailableSuppress until the next profile refresh clears it.
    /// </summary>
    public class FrmUpgradeAvailable : Form
    {
        /// <summary>
        /// Read only for BUILD_NUMBER, the third argument of the message.
        /// </summary>
        private Brand brand;
        private Label labelMessage;
        private JalvotixButton buttonUpgradeNow;
        private JalvotixButton buttonRemindLater;
        private JalvotixButton buttonDontRemind;

        internal FrmUpgradeAvailable(Brand brandToApply)
        {
            this.brand = brandToApply;
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            this.VisibleChanged += new EventHandler(this.FrmUpgradeAvailable_VisibleChanged);
        }

        // The versions can change with each profile refresh, so the text is set each time it shows.
        private void FrmUpgradeAvailable_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires on Hide; only becoming visible rebuilds the text and
            // layout.
            if (this.Visible)
            {
                // The localized format gets the product name, AppSettings.CurrentVersion and
                // brand.BUILD_NUMBER, in that order.
                string message = string.Format(UtilsUI.GetLocalizedValue("UPGRADE_AVAILABLE_MESSAGE"),
                    UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"), AppSettings.CurrentVersion, brand.BUILD_NUMBER);
                FrmMessageDialog.SetMessage(this.labelMessage, message);
                FrmMessageDialog.LayOutDialog(this, this.labelMessage, this.buttonUpgradeNow, this.buttonRemindLater, this.buttonDontRemind);
            }
        }

        private void buttonUpgradeNow_Click(object sender, EventArgs e)
        {
            Logger.Log("Upgrade now was clicked on the upgrade available form");
            // Opening the page also snoozes the offer, as Remind me later does.
            Utils.OpenGetUrlInBrowser(AppSettings.UpgradeUrl, this.buttonUpgradeNow.Text);
            remindLater();
        }

        private void buttonRemindLater_Click(object sender, EventArgs e)
        {
            Logger.Log("Remind me later was clicked on the upgrade available form");
            remindLater();
        }

        private void buttonDontRemind_Click(object sender, EventArgs e)
        {
            Logger.Log("Don't remind me was clicked on the upgrade available form");
            // No snooze time is set here; the suppress flag alone keeps the offer away.
            AppSettings.UpgradeAvailableSuppress = true;
            this.Hide();
        }

        private void remindLater()
        {
            // Stored as local-time ticks from DateTime.Now, so a click at noon with a snooze of N
            // days gives the ticks of noon N days later.
            AppSettings.UpgradeRemindAfterTicks = DateTime.Now.AddDays(Constants.UPGRADE_REMINDER_SNOOZE_TIME_DAYS).Ticks;
            this.Hide();
        }

        // Closing the window counts as Remind me later, and keeps the instance for the next offer.
        private void FrmUpgradeAvailable_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other reasons, such as Windows shutdown, let the form close without a snooze.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                remindLater();
            }
        }

        /// <summary>
        /// AcceptButton makes Enter choose Upgrade now; no CancelButton is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonUpgradeNow = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("UPGRADE_BUTTON_UPGRADE_NOW"), new EventHandler(this.buttonUpgradeNow_Click));
            this.buttonRemindLater = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("UPGRADE_BUTTON_REMIND_LATER"), new EventHandler(this.buttonRemindLater_Click));
            this.buttonDontRemind = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("UPGRADE_BUTTON_DONT_REMIND"), new EventHandler(this.buttonDontRemind_Click));
            this.buttonUpgradeNow.Name = "buttonUpgradeNow";
            this.buttonRemindLater.Name = "buttonRemindLater";
            this.buttonDontRemind.Name = "buttonDontRemind";
            this.labelMessage.Name = "labelMessage";
            this.SuspendLayout();
            FrmMessageDialog.InitialiseDialog(this, this.labelMessage, UtilsUI.GetLocalizedValue("PRODUCT_NAME_IN_UI"));
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonUpgradeNow);
            this.Controls.Add(this.buttonRemindLater);
            this.Controls.Add(this.buttonDontRemind);
            this.AcceptButton = this.buttonUpgradeNow;
            this.Name = "FrmUpgradeAvailable";
            this.FormClosing += new FormClosingEventHandler(this.FrmUpgradeAvailable_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
