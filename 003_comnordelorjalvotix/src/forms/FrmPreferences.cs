/*
 * Builds the Preferences window in code and keeps it in step with the login state and AppSettings.
 * InitializeComponent places every control at a fixed position and wires it to its handler. InitUi
 * reads OrionAdaptor and AppSettings into the controls while the isInitialising flag is set. The
 * check-box handlers write user changes back to AppSettings, and the other buttons and the links
 * pass straight on to UiActions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// The Preferences window (UiActions.ShowPreferences). It holds what nothing else reaches: log
    /// out, refresh profile, check for upgrade, the help, licence and privacy links, the version,
    /// and the user's own settings in AppSettings: call-start alerts and their sound, names from
    /// Outlook contacts in the live monitor, and billing-code prompting. InitUi refreshes it from
    /// the login state and settings, also while it is hidden; closing only hides it.
    /// </summary>
    public class FrmPreferences : Form
    {
        /// <summary>
        /// Only BUILD_NUMBER is read from it, for the version label in InitUi.
        /// </summary>
        private Brand brand;
        // Set while InitUi fills the check boxes, so that doing so saves nothing.
        private bool isInitialising = false;

        private Label labelStatus;
        private JalvotixButton buttonLogOut;
        private JalvotixButton buttonRefreshProfile;
        private JalvotixButton buttonCheckForUpgrade;
        private CheckBox checkBoxShowCsa;
        private CheckBox checkBoxPlayCsaSound;
        private CheckBox checkBoxAllowLiveMonitor;
        private CheckBox checkBoxPromptBillingCode;
        private LinkLabel linkLabelHelp;
        private LinkLabel linkLabelEula;
        private LinkLabel linkLabelPrivacyPolicy;
        private Label labelVersion;
        private JalvotixButton buttonClose;

        /// <summary>
        /// The UI culture is set on the calling thread as a whole, not just for this form, before
        /// InitializeComponent fetches every control text through UtilsUI.GetLocalizedValue; all
        /// controls exist once this returns, so InitUi can be called before the window is first
        /// shown.
        /// </summary>
        internal FrmPreferences(Brand brandToApply)
        {
            this.brand = brandToApply;
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
        }

        /// <summary>
        /// Can run any number of times, and each call overwrites the values it sets from the
        /// current state. Setting Checked raises CheckedChanged whenever the value differs, so the
        /// flag makes the handlers skip their AppSettings writes and the UserOverride flags.
        /// </summary>
        internal void InitUi()
        {
            isInitialising = true;
            try
            {
                OrionProfile profile = OrionAdaptor.CachedProfile;
                // Logged in means a cached profile exists and its Status equals
                // RESPONSE_STATUS_OK_200; a null profile short-circuits before Status is read.
                bool isLoggedIn = profile != null && OrionAdaptor.RESPONSE_STATUS_OK_200 == profile.Status;
                if (isLoggedIn && profile.User != null)
                {
                    // A logged-in profile whose User is null falls to the not-logged-in text,
                    // while buttonLogOut below still follows isLoggedIn.
                    labelStatus.Text = string.Format(UtilsUI.GetLocalizedValue("PREFERENCES_LOGGED_IN_AS"), profile.User.DisplayNameUser);
                }
                else
                {
                    labelStatus.Text = UtilsUI.GetLocalizedValue("PREFERENCES_NOT_LOGGED_IN");
                }
                buttonLogOut.Enabled = isLoggedIn;

                checkBoxShowCsa.Checked = AppSettings.AllowCSA;
                checkBoxPlayCsaSound.Checked = AppSettings.PlayCSASound;
                // If the line above changed the value, the ShowCsa handler has already set this;
                // it is set here as well because the handler does not fire when the value is
                // unchanged.
                checkBoxPlayCsaSound.Enabled = AppSettings.AllowCSA;

                // The profile can decide the live-monitor names itself (UI_F_LOCALNAMES_TO_SERVER 2
                // or 4); only when it leaves them to the user (0) can the box be changed.
                checkBoxAllowLiveMonitor.Checked = isLoggedIn ? OrionAdaptor.AllowAltairMonitor : AppSettings.AllowAltairMonitorLocal;
                // Logged out, the box shows AppSettings.AllowAltairMonitorLocal but stays
                // disabled; logged in, it shows OrionAdaptor.AllowAltairMonitor.
                checkBoxAllowLiveMonitor.Enabled = isLoggedIn && 0 == OrionAdaptor.AllowAltairMonitor_Server;

                // Only "prompt" and "optional" leave billing-code prompting to the user.
                string promptForBillingCode = isLoggedIn ? OrionAdaptor.PromptForBillingCode_Server : string.Empty;
                // The check state always comes from the local setting, whatever the server value.
                // The server value decides only Enabled, by exact case-sensitive match, and when
                // logged out the empty string leaves the box disabled.
                checkBoxPromptBillingCode.Checked = AppSettings.PromptBillingCode;
                checkBoxPromptBillingCode.Enabled = "prompt" == promptForBillingCode || "optional" == promptForBillingCode;

                labelVersion.Text = string.Format(UtilsUI.GetLocalizedValue("PREFERENCES_VERSION"), brand.BUILD_NUMBER);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so controls after the failing step keep
                // their earlier values; finally still clears the flag, so later user changes are
                // saved.
                Logger.LogException("Problem initialising the Preferences dialog", ex);
            }
            finally
            {
                isInitialising = false;
            }
        }

        private void buttonLogOut_Click(object sender, EventArgs e)
        {
            Logger.Log("The button '" + buttonLogOut.Name + "' was clicked");
            UiActions.LogoutOrCancelClicked(string.Empty);
        }

        private void buttonRefreshProfile_Click(object sender, EventArgs e)
        {
            Logger.Log("The button '" + buttonRefreshProfile.Name + "' was clicked");
            UiActions.RefreshProfileClicked();
        }

        private void buttonCheckForUpgrade_Click(object sender, EventArgs e)
        {
            Logger.Log("The button '" + buttonCheckForUpgrade.Name + "' was clicked");
            UiActions.CheckForUpgrade();
        }

        /// <summary>
        /// The sound box is enabled or disabled even during InitUi, so it always follows this box;
        /// only user changes save AllowCSA and set UserOverrideCSA.
        /// </summary>
        private void checkBoxShowCsa_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxPlayCsaSound.Enabled = checkBoxShowCsa.Checked;
            if (!isInitialising)
            {
                AppSettings.AllowCSA = checkBoxShowCsa.Checked;
                AppSettings.UserOverrideCSA = true;
            }
        }

        private void checkBoxPlayCsaSound_CheckedChanged(object sender, EventArgs e)
        {
            if (!isInitialising)
            {
                AppSettings.PlayCSASound = checkBoxPlayCsaSound.Checked;
                AppSettings.UserOverridePlayCSASound = true;
            }
        }

        /// <summary>
        /// Writes only AllowAltairMonitorLocal; when logged in, InitUi fills the box from
        /// OrionAdaptor.AllowAltairMonitor instead.
        /// </summary>
        private void checkBoxAllowLiveMonitor_CheckedChanged(object sender, EventArgs e)
        {
            if (!isInitialising)
            {
                AppSettings.AllowAltairMonitorLocal = checkBoxAllowLiveMonitor.Checked;
            }
        }

        private void checkBoxPromptBillingCode_CheckedChanged(object sender, EventArgs e)
        {
            if (!isInitialising)
            {
                AppSettings.PromptBillingCode = checkBoxPromptBillingCode.Checked;
            }
        }

        /// <summary>
        /// Each link passes its own displayed text to UiActions.
        /// </summary>
        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UiActions.ShowHelp(linkLabelHelp.Text);
        }

        private void linkLabelEula_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UiActions.ShowEula(linkLabelEula.Text);
        }

        private void linkLabelPrivacyPolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UiActions.ShowPrivacyPolicy(linkLabelPrivacyPolicy.Text);
        }

        /// <summary>
        /// Hides rather than closes, as FormClosing does, so the instance and its controls stay
        /// available for the next InitUi.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Only user closes, such as the title-bar button or Alt+F4, become a hide; other reasons,
        /// such as Windows shutdown or Application.Exit, let the form close.
        /// </summary>
        private void FrmPreferences_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Adds the box to the form itself, so InitializeComponent does not add it again. The width
        /// is 420 - x, so every box ends at x=420: the indented sound box at x=40 is 380 wide.
        /// </summary>
        private CheckBox newCheckBox(string name, string key, int x, int y, EventHandler checkedChanged)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Name = name;
            checkBox.Text = UtilsUI.GetLocalizedValue(key);
            checkBox.Location = new Point(x, y);
            checkBox.Size = new Size(420 - x, 24);
            checkBox.CheckedChanged += checkedChanged;
            this.Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// The width is the text measured in the form's Font plus 6, so InitializeComponent must
        /// set this.Font before it creates the links. Each link is then placed 20 px after the
        /// Right of the one before.
        /// </summary>
        private LinkLabel newLinkLabel(string name, string key, int x, int y, LinkLabelLinkClickedEventHandler clicked)
        {
            LinkLabel linkLabel = new LinkLabel();
            linkLabel.Name = name;
            linkLabel.Text = UtilsUI.GetLocalizedValue(key);
            linkLabel.Location = new Point(x, y);
            linkLabel.Size = new Size(TextRenderer.MeasureText(linkLabel.Text, this.Font).Width + 6, 20);
            linkLabel.LinkClicked += clicked;
            this.Controls.Add(linkLabel);
            return linkLabel;
        }

        /// <summary>
        /// InitialiseDialog gives labelStatus its own 9.75 pt font, and the 9 pt form Font then
        /// passes to the controls that set none. The top buttons are chained 10 px apart by their
        /// measured widths, and ClientSize grows past 440 only when they reach beyond it: three
        /// 100-wide buttons end at 340, so the width stays 440, and three 150-wide ones end at 490,
        /// giving 510. buttonClose is right-aligned to x=420 and is also the CancelButton, so
        /// Escape hides the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelStatus = new Label();
            FrmMessageDialog.InitialiseDialog(this, this.labelStatus, UtilsUI.GetLocalizedValue("PREFERENCES_TITLE"));
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new Point(20, 20);
            this.labelStatus.Size = new Size(400, 20);
            this.Controls.Add(this.labelStatus);

            this.buttonLogOut = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("PREFERENCES_BUTTON_LOG_OUT"), new EventHandler(this.buttonLogOut_Click));
            this.buttonRefreshProfile = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("PREFERENCES_BUTTON_REFRESH_PROFILE"), new EventHandler(this.buttonRefreshProfile_Click));
            this.buttonCheckForUpgrade = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("PREFERENCES_BUTTON_CHECK_FOR_UPGRADE"), new EventHandler(this.buttonCheckForUpgrade_Click));
            this.buttonLogOut.Name = "buttonLogOut";
            this.buttonRefreshProfile.Name = "buttonRefreshProfile";
            this.buttonCheckForUpgrade.Name = "buttonCheckForUpgrade";
            this.buttonLogOut.Location = new Point(20, 50);
            this.buttonRefreshProfile.Location = new Point(this.buttonLogOut.Right + 10, 50);
            this.buttonCheckForUpgrade.Location = new Point(this.buttonRefreshProfile.Right + 10, 50);
            this.Controls.Add(this.buttonLogOut);
            this.Controls.Add(this.buttonRefreshProfile);
            this.Controls.Add(this.buttonCheckForUpgrade);

            this.checkBoxShowCsa = newCheckBox("checkBoxShowCsa", "PREFERENCES_CHECKBOX_SHOW_CSA", 20, 100, new EventHandler(this.checkBoxShowCsa_CheckedChanged));
            this.checkBoxPlayCsaSound = newCheckBox("checkBoxPlayCsaSound", "PREFERENCES_CHECKBOX_PLAY_CSA_SOUND", 40, 126, new EventHandler(this.checkBoxPlayCsaSound_CheckedChanged));
            this.checkBoxAllowLiveMonitor = newCheckBox("checkBoxAllowLiveMonitor", "PREFERENCES_CHECKBOX_ALLOW_LIVE_MONITOR", 20, 152, new EventHandler(this.checkBoxAllowLiveMonitor_CheckedChanged));
            this.checkBoxPromptBillingCode = newCheckBox("checkBoxPromptBillingCode", "PREFERENCES_CHECKBOX_PROMPT_BILLING_CODE", 20, 178, new EventHandler(this.checkBoxPromptBillingCode_CheckedChanged));

            this.linkLabelHelp = newLinkLabel("linkLabelHelp", "PREFERENCES_LINK_HELP", 20, 220, new LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked));
            this.linkLabelEula = newLinkLabel("linkLabelEula", "PREFERENCES_LINK_EULA", this.linkLabelHelp.Right + 20, 220, new LinkLabelLinkClickedEventHandler(this.linkLabelEula_LinkClicked));
            this.linkLabelPrivacyPolicy = newLinkLabel("linkLabelPrivacyPolicy", "PREFERENCES_LINK_PRIVACY_POLICY", this.linkLabelEula.Right + 20, 220, new LinkLabelLinkClickedEventHandler(this.linkLabelPrivacyPolicy_LinkClicked));

            this.labelVersion = new Label();
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Location = new Point(20, 254);
            this.labelVersion.Size = new Size(280, 20);
            this.Controls.Add(this.labelVersion);

            this.buttonClose = FrmMessageDialog.NewDialogButton(UtilsUI.GetLocalizedValue("DIALOG_BUTTON_CLOSE"), new EventHandler(this.buttonClose_Click));
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new Point(420 - this.buttonClose.Width, 250);
            this.Controls.Add(this.buttonClose);

            this.ClientSize = new Size(Math.Max(440, this.buttonCheckForUpgrade.Right + 20), 300);
            this.CancelButton = this.buttonClose;
            this.Name = "FrmPreferences";
            this.FormClosing += new FormClosingEventHandler(this.FrmPreferences_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
