/*
 * Runs the installer's single window on its own UI thread and lets other threads drive it through
 * static methods that marshal onto that thread with Invoke. The window switches between a loading
 * view, a license view, a result view and a warning panel by changing which controls are visible
 * on one form. User choices go back through static fields (isLicenseAccepted,
 * ResultCheckOutlookBeforeInstallation), each set before waitHandle is signalled, so a thread
 * blocked on waitHandle reads the new value when it wakes. The expected order is ShowSplashScreen,
 * a wait on waitHandle for Shown, then mode calls; most wrappers swallow any exception, so a call
 * that fails does nothing.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace EldeTix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// When set, CloseFormInternal calls kill on it before closing the window. When null,
        /// nothing is stopped.
        /// </summary>
        public static PrerequisitesInstalation prereqs = null;

        /// <summary>
        /// Treated like prereqs: if it is non-null when the form closes, CloseFormInternal calls
        /// kill on it.
        /// </summary>
        public static Installer installer = null;

        /// <summary>
        /// Shared by the form thread and the install logic. An auto-reset event releases one
        /// waiting thread per Set and then resets. While nobody waits, extra Set calls stay as one
        /// pending signal. It is set on Shown, on FormClosing, and by each choice button.
        /// </summary>
        public static EventWaitHandle waitHandle = new AutoResetEvent(false);

        /// <summary>
        /// Set to true by the NEXT button and to false by the CANCEL button, and each handler then
        /// signals waitHandle. The close button signals without changing it, so a waiter then sees
        /// the last value, which starts as false.
        /// </summary>
        public static bool isLicenseAccepted = false;

        /// <summary>
        /// The one form instance, assigned on the form thread in ShowForm. Every static helper
        /// dereferences it. Most wrappers swallow the resulting exception when it is still null,
        /// but toggleTopMost lets that exception reach its caller.
        /// </summary>
        private static MainForm mainForm;

        /// <summary>
        /// Parameterless signature used to Invoke MainMode and LicenseMode on the form thread.
        /// </summary>
        private delegate void ModeDelegate();

        /// <summary>
        /// Also reused to Invoke HideFormInternal and DisplayFormInternal, since those have the
        /// same empty signature.
        /// </summary>
        private delegate void CloseDelegate();

        private delegate void HideWindowButtonDelegate();

        private delegate void ShowWindowButtonDelegate();

        /// <summary>
        /// Matches ResultMode. Invoke passes the arguments as an object array matched by position,
        /// so ShowResultForm supplies all five values rather than relying on the defaults.
        /// </summary>
        private delegate void ResultDelegate(bool isSuccess, int argStatusCode32 = 0, int argStatusCode64 = 0, string argMessage32 = "", string argMessage64 = "");
        
        /// <summary>
        /// Carries the status text to UpdateStatusInternal through Invoke.
        /// </summary>
        private delegate void UpdateStatus(string argStatus);

        /// <summary>
        /// Holds the choice made on the warning panel: true after Continue and false after Cancel.
        /// It is read only after the wait on waitHandle returns.
        /// </summary>
        private static bool resultOfCheckOutlookBeforeInstallation;
        /// <summary>
        /// Other classes can read it, but only the Continue and Cancel handlers on this form can
        /// set it.
        /// </summary>
        public static bool ResultCheckOutlookBeforeInstallation
        {
            get => resultOfCheckOutlookBeforeInstallation;
            private set => resultOfCheckOutlookBeforeInstallation = value;
        }

        /// <summary>
        /// Runs the form on its own foreground STA thread with its own message loop, so this
        /// returns before the form exists. Callers can wait on waitHandle, which Shown sets. A
        /// second call is ignored once mainForm is assigned. Being a foreground thread, it keeps
        /// the process alive until the form closes.
        /// </summary>
        public static void ShowSplashScreen(CultureInfo cultureInfo)
        {
            if (mainForm != null)
                return;

            Thread t = new Thread(new ThreadStart(ShowForm));
            t.IsBackground = false;
            // Generated resource classes such as Properties.strings look up text by the current UI
            // culture by default, so setting it here makes every text on the form use the chosen
            // language.
            t.CurrentUICulture = cultureInfo;
            // WinForms controls need a single-threaded apartment, and it must be chosen before
            // Start.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        ///  Create/Show form
        /// </summary>
        private static void ShowForm()
        {
            mainForm = new MainForm();
            // Puts the form into loading layout before it is first shown, so the warning panel and
            // the license and result controls never appear on the first paint.
            MainMode();
            // Blocks this thread in the form's message loop until the form closes. Other threads
            // must reach the form only through Invoke from here on.
            Application.Run(mainForm);
            mainForm.BringToFront();
            
        }

        public static void toggleTopMost(bool isTopMost)
        {
            // Invoke runs the lambda on the form thread and blocks the caller until it finishes.
            // There is no try here, unlike the other wrappers.
            mainForm.Invoke(new MethodInvoker(() =>
            {
                mainForm.TopMost = isTopMost;
                return;
            }));
        }

        /// <summary>
        ///  Show main form
        /// </summary>
        public static void ShowMainForm()
        {
            try
            {
                // Invoke is synchronous: the calling thread waits until the form thread has
                // applied the mode. The empty catch drops failures, such as a form that is not yet
                // created or already closed, so the installer thread keeps going.
                mainForm.Invoke(new ModeDelegate(MainMode));
            }
            catch { }
        }

        /// <summary>
        ///  Show license form
        /// </summary>
        public static void ShowLicenseForm()
        {
            try
            {
                mainForm.Invoke(new ModeDelegate(LicenseMode));
            }
            catch { }
        }

        /// <summary>
        ///  Show result form
        /// </summary>
        public static void ShowResultForm(bool isSuccess, int argStatusCode32 = 0, int argStatusCode64 = 0, string argMessage32 = "", string argMessage64 = "")
        {
            try
            {
                
                // Wraps the arguments in an array in the same order as ResultDelegate's
                // parameters.
                mainForm.Invoke(new ResultDelegate(ResultMode), new object[] { isSuccess, argStatusCode32, argStatusCode64, argMessage32, argMessage64 });
            }
            catch { }
        }

        public static void ShowCheckOutlookBeforeInstallationForm()
        {
            try
            {
                // Switches to the warning panel. The caller then waits on waitHandle for Continue
                // or Cancel.
                mainForm.Invoke(new MethodInvoker(() => { CheckOutlookBeforeInstallationMode(); }));
            }
            catch { }
        }

        private static void toggleTopMostInternal(bool isTopMost)
        {
            mainForm.TopMost = isTopMost;
        }

        /// <summary>
        ///  Close Form
        /// </summary>
        public static void CloseForm()
        {
            try
            {
                // Closing raises FormClosing, which signals waitHandle, and ends Application.Run
                // on the form thread.
                mainForm.Invoke(new CloseDelegate(CloseFormInternal));
            }
            catch { }
        }

        public static void HideForm()
        {
            try
            {
                // Hiding keeps the message loop alive, so DisplayForm can show the same window
                // again later.
                mainForm.Invoke(new CloseDelegate(HideFormInternal));
            }
            catch { }
        }

        public static void DisplayForm()
        {
            try
            {
                mainForm.Invoke(new CloseDelegate(DisplayFormInternal));
            }
            catch { }
        }

        /// <summary>
        ///  Update status text
        /// </summary>
        public static void SetProgressBar(string argStatus, int argProgress)
        {
            try
            {
                SetProgressBar(argStatus);
            }
            catch { }
        }

        public static void SetProgressBar(string argStatus)
        {
            try
            {
                // Any status update also resets the form to loading layout, because
                // UpdateStatusInternal calls MainMode first.
                mainForm.Invoke(new UpdateStatus(UpdateStatusInternal), new Object[] { argStatus });
            }
            catch { }
        }

        public static void HideWindowButton()
        {
            try
            {
                mainForm.Invoke(new HideWindowButtonDelegate(HideWindowButtonInternal));
            }
            catch { }
        }

        public static void ShowWindowButton()
        {
            try
            {
                mainForm.Invoke(new ShowWindowButtonDelegate(ShowWindowButtonInternal));
            }
            catch { }
        }

        private static void HideWindowButtonInternal()
        {
            mainForm.buttonClose.Visible = false;
            mainForm.buttonMinimize.Visible = false;
        }

        private static void ShowWindowButtonInternal()
        {
            mainForm.buttonClose.Visible = true;
            mainForm.buttonMinimize.Visible = true;
        }

        private static void UpdateStatusInternal(string argStatus)
        {
            // Must run before the text is set: MainMode writes the loading string into lblStatus,
            // and argStatus then replaces it.
            MainMode();

            mainForm.lblStatus.Text = argStatus;
        }

        /// <summary>
        /// Runs on the form thread. It is called directly by click handlers and through Invoke by
        /// CloseForm. It stops whichever of prereqs and installer is set, then closes the form.
        /// </summary>
        private static void CloseFormInternal()
        {
            if (prereqs != null)
            {
                prereqs.kill();
            }
            if (installer != null)
            {
                installer.kill();
            }
            mainForm.Close();
        }

        private static void HideFormInternal()
        {
            mainForm.Hide();
        }

        private static void DisplayFormInternal()
        {
            mainForm.Show();
        }

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Set main mode
        /// </summary>
        private static void MainMode()
        {
            // Loading layout: it shows the spinner, the main label and the status line, and hides
            // the window buttons, all license and result controls, and the warning panel. The null
            // check makes calls before ShowForm assigns the form do nothing.
            if (mainForm != null)
            {
                ShowComponentCheckOutlookBeforeInstallation(false);

                mainForm.panelBottomContent.Visible = true;
                mainForm.panelFooter.Visible = true;
                mainForm.lblStatus.Visible = true;
                mainForm.mainLabel.Visible = true;
                mainForm.pictureBoxMainLoading.Visible = true;

                mainForm.lblStatus.Text = Properties.strings.labelStatusLoading;
                mainForm.mainLabel.Text = Properties.strings.mainLabel;

                mainForm.buttonClose.Visible = false;
                mainForm.buttonMinimize.Visible = false;

                mainForm.buttonLicenseAccept.Visible = false;
                mainForm.buttonLicenseCancel.Visible = false;

                mainForm.checkBoxLicenseAgreement.Visible = false;
                mainForm.linkedLabelLicense.Visible = false;
                mainForm.labelLicenseTitle.Visible = false;
                mainForm.labelLicenseSubtitle.Visible = false;

                mainForm.labelResultErrorSubtitle.Visible = false;
                mainForm.labelResultErrorTitle.Visible = false;
                mainForm.labelResultSuccessTitle.Visible = false;
                mainForm.pictureBoxResultError.Visible = false;
                mainForm.pictureBoxResultSuccess.Visible = false;
            }
        }

        /// <summary>
        ///  Set license mode
        /// </summary>
        private static void LicenseMode()
        {
            if (mainForm != null)
            {
                ShowComponentCheckOutlookBeforeInstallation(false);

                mainForm.panelBottomContent.Visible = false;
                mainForm.panelFooter.Visible = true;
                mainForm.lblStatus.Visible = false;
                mainForm.mainLabel.Visible = false;
                mainForm.pictureBoxMainLoading.Visible = false;

                // Handlers are added each time LicenseMode runs. Repeated additions only set the
                // same fixed colours again, so the visible effect is the same.
                mainForm.buttonLicenseAccept.MouseHover += mainForm.button_MouseHover;
                mainForm.buttonLicenseAccept.MouseLeave += mainForm.button_MouseLeave;
                mainForm.buttonLicenseCancel.MouseHover += mainForm.button_MouseHover;
                mainForm.buttonLicenseCancel.MouseLeave += mainForm.button_MouseLeave;
                mainForm.buttonLicenseCancel.Text = Properties.strings.buttonLicenseCancelText;
                mainForm.buttonLicenseAccept.Text = Properties.strings.buttonLicenseAcceptText;
                mainForm.labelLicenseTitle.Text = Properties.strings.labelLicenseTitle;
                mainForm.labelLicenseSubtitle.Text = Properties.strings.labelLicenseSubtitle;

                mainForm.linkedLabelLicense.Visible = true;
                SetupLinkedLabelLicense();

                mainForm.buttonClose.Visible = true;
                mainForm.buttonMinimize.Visible = true;

                mainForm.buttonLicenseAccept.Visible = true;
                // The accept button starts disabled and grey.
                // checkBoxLicenseAgreement_CheckedChanged enables it once the box is ticked.
                ToggleButtonLicenseAccept(false);
                mainForm.buttonLicenseCancel.Visible = true;
                mainForm.checkBoxLicenseAgreement.Visible = true;
                mainForm.labelLicenseTitle.Visible = true;
                mainForm.labelLicenseSubtitle.Visible = true;

                mainForm.labelResultErrorSubtitle.Visible = false;
                mainForm.labelResultErrorTitle.Visible = false;
                mainForm.labelResultSuccessTitle.Visible = false;
                mainForm.pictureBoxResultError.Visible = false;
                mainForm.pictureBoxResultSuccess.Visible = false;
            }
        }

        /// <summary>
        ///  Set result mode
        /// </summary>
        private static void ResultMode(bool isSuccess, int argStatusCode32 = 0, int argStatusCode64 = 0, string argMessage32 = "", string argMessage64 = "")
        {
            if (mainForm != null)
            {
                ShowComponentCheckOutlookBeforeInstallation(false);

                mainForm.panelBottomContent.Visible = true;
                mainForm.panelFooter.Visible = false;
                mainForm.lblStatus.Visible = false;
                mainForm.mainLabel.Visible = false;
                mainForm.pictureBoxMainLoading.Visible = false;

                mainForm.buttonLicenseAccept.Visible = false;
                mainForm.buttonLicenseCancel.Visible = false;
                mainForm.labelLicenseTitle.Visible = false;
                mainForm.labelLicenseSubtitle.Visible = false;

                mainForm.buttonResultClose.MouseHover += mainForm.button_MouseHover;
                mainForm.buttonResultClose.MouseLeave += mainForm.button_MouseLeave;

                mainForm.buttonClose.Visible = true;
                mainForm.buttonMinimize.Visible = true;

                // The success and error controls are set as opposite pairs, so only one outcome's
                // title and icon is visible.
                mainForm.labelResultSuccessTitle.Visible = isSuccess;
                mainForm.labelResultSuccessTitle.Text = Properties.strings.labelResultSuccessTitle;
                mainForm.labelResultErrorTitle.Text = Properties.strings.labelResultErrorTitle;
                mainForm.labelResultErrorSubtitle.Text = Properties.strings.genericErrorMessage;
                mainForm.labelResultErrorSubtitle.Visible = !isSuccess;
                mainForm.labelResultErrorTitle.Visible = !isSuccess;
                mainForm.pictureBoxResultError.Visible = !isSuccess;
                mainForm.pictureBoxResultSuccess.Visible = isSuccess;

                // The && binds tighter than ||, so this block runs when either architecture has
                // both a non-empty message and a non-zero code. Example: code32 = 5, message32 =
                // "x" and code64 = 0 give the status "<labelStatusErrorCode> 32x(5)" and the
                // subtitle "x".
                if (!string.IsNullOrEmpty(argMessage32) && argStatusCode32 != 0 ||
                    !string.IsNullOrEmpty(argMessage64) && argStatusCode64 != 0)
                {
                    // On success the footer and status stay hidden, even though the error text
                    // below is still written into them.
                    mainForm.panelFooter.Visible = !isSuccess;
                    mainForm.lblStatus.Visible = !isSuccess;
                    mainForm.lblStatus.Text = Properties.strings.labelStatusErrorCode;

                    if (argStatusCode32 != 0)
                    {
                        mainForm.lblStatus.Text += " 32x(" + argStatusCode32 + ")";
                    }
                    if (argStatusCode64 != 0)
                    {
                        mainForm.lblStatus.Text += " 64x(" + argStatusCode64 + ")";
                    }

                    // When both messages are present, the 32-bit message wins.
                    if (!string.IsNullOrEmpty(argMessage32))
                    {
                        mainForm.labelResultErrorSubtitle.Text = argMessage32;
                    }
                    else if (!string.IsNullOrEmpty(argMessage64))
                    {
                        mainForm.labelResultErrorSubtitle.Text = argMessage64;
                    }

                    // Centres the subtitle horizontally and keeps its vertical position. Example:
                    // a form 790 wide and a label 770 wide give x = (790 − 770) / 2 = 10.
                    mainForm.labelResultErrorSubtitle.Location = new Point((mainForm.Width - mainForm.labelResultErrorSubtitle.Width) / 2, mainForm.labelResultErrorSubtitle.Location.Y);
                }
            }
        }

        /// <summary>
        ///  Set check outlook before installation mode
        /// </summary>
        private static void CheckOutlookBeforeInstallationMode()
        {
            // Reuses the license cancel text for this panel's Cancel button. Unlike the other mode
            // methods, it has no null check on mainForm.
            mainForm.buttonCancel.Text = Properties.strings.buttonLicenseCancelText;
            mainForm.buttonContinue.Text = Properties.strings.buttonContinueText;
            mainForm.labelWarningMessage.Text = Properties.strings.warningMessage;
            mainForm.panelFooter.Visible = true;

            ShowComponentCheckOutlookBeforeInstallation();
        }

        /// <summary>
        /// The warning panel is placed at the origin and is larger than the client area, so it
        /// covers the docked panels when it is brought to the front. Sending it to the back when
        /// hidden lets the docked layout show again.
        /// </summary>
        private static void ShowComponentCheckOutlookBeforeInstallation(bool isShown = true)
        {
            foreach (Control control in mainForm.panelCheckOutlookBeforeInstallation.Controls)
            {
                control.Visible = isShown;
            }

            if (isShown)
            {
                mainForm.panelCheckOutlookBeforeInstallation.Visible = true;
                mainForm.panelCheckOutlookBeforeInstallation.BringToFront();
            }
            else
            {
                mainForm.panelCheckOutlookBeforeInstallation.Visible = false;
                mainForm.panelCheckOutlookBeforeInstallation.SendToBack();
            }
        }


        /// <summary>
        /// Enabled state and colour move together: green (118, 178, 70) when the box is checked,
        /// grey (153, 153, 153) when it is not.
        /// </summary>
        private static void ToggleButtonLicenseAccept(bool checkBoxLicenseAgreementChecked)
        {
            mainForm.buttonLicenseAccept.Enabled = checkBoxLicenseAgreementChecked;

            if (checkBoxLicenseAgreementChecked)
            {
                mainForm.buttonLicenseAccept.ForeColor = Color.FromArgb(118, 178, 70);
            }
            else
            {
                mainForm.buttonLicenseAccept.ForeColor = Color.FromArgb(153, 153, 153);
            }
        }

        private static void SetupLinkedLabelLicense()
        {
            mainForm.linkedLabelLicense.Text = Properties.strings.linkedLabelLicense;
            mainForm.linkedLabelLicense.VisitedLinkColor = Color.FromArgb(46, 153, 206);
            mainForm.linkedLabelLicense.LinkBehavior = LinkBehavior.HoverUnderline;
            mainForm.linkedLabelLicense.LinkColor = Color.FromArgb(46, 153, 206);
            mainForm.linkedLabelLicense.ActiveLinkColor = Color.FromArgb(46, 153, 206);
            // Tab index 0 gives the link text first keyboard focus in the middle panel.
            mainForm.linkedLabelLicense.TabIndex = 0;
            mainForm.linkedLabelLicense.TabStop = true;
            mainForm.linkedLabelLicense.LinkClicked += new LinkLabelLinkClickedEventHandler(mainForm.linkedLabelLicense_LinkClicked);

            string termOfService = Properties.strings.linkedLabelLicenseTemsOfServiceText;
            string privacyPolicy = Properties.strings.linkedLabelLicensePrivacyPolicyText;
            string termOfServiceUrl = "https://company.example/legal/terms-service/";
            string privacyPolicyUrl = "https://company.example/legal/privacy-policy/";

            // Links are added only when the localized text is at least 45 characters long. Each
            // link covers the first occurrence of its phrase in the text and carries a target
            // string as LinkData, which linkedLabelLicense_LinkClicked passes on.
            if (mainForm.linkedLabelLicense.Text.Length >= 45)
            {
                mainForm.linkedLabelLicense.Links.Add(mainForm.linkedLabelLicense.Text.IndexOf(termOfService), termOfService.Length, termOfServiceUrl);
                mainForm.linkedLabelLicense.Links.Add(mainForm.linkedLabelLicense.Text.IndexOf(privacyPolicy), privacyPolicy.Length, privacyPolicyUrl);
            }
        }

        private void checkBoxLicenseAgreement_CheckedChanged(object sender, EventArgs e)
        {
            ToggleButtonLicenseAccept(mainForm.checkBoxLicenseAgreement.Checked);
        }

        private void linkedLabelLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the clicked link as visited so VisitedLinkColor applies, which is set to the
            // same blue here.
            mainForm.linkedLabelLicense.Links[mainForm.linkedLabelLicense.Links.IndexOf(e.Link)].Visited = true;
            string linkData = e.Link.LinkData as string;

            if (linkData != null)
            {
                // Under the .NET Framework, Process.Start with a web address opens it through the
                // shell, usually in the default browser.
                Process.Start(linkData);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Signals before closing so a waiting thread is released. It leaves isLicenseAccepted
            // and ResultCheckOutlookBeforeInstallation unchanged.
            waitHandle.Set();
            CloseFormInternal();
        }

        private void buttonMinimize_Click(object sender, EventArgs e)
        {
            // With ControlBox and MinimizeBox off, this custom button is the only way to minimize
            // the window.
            WindowState = FormWindowState.Minimized;
        }

        private void buttonLicenseAccept_Click(object sender, EventArgs e)
        {
            // The field is written before Set, so the thread woken by Set reads the new value.
            isLicenseAccepted = true;
            waitHandle.Set();
        }

        private void buttonLicenseCancel_Click(object sender, EventArgs e)
        {
            isLicenseAccepted = false;
            waitHandle.Set();
        }

        private void pictureBoxResultSuccess_Click(object sender, EventArgs e)
        {
            // The success icon doubles as a close control, and it does not signal waitHandle
            // itself. Closing still raises FormClosing, which does.
            CloseFormInternal();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Like the license buttons, it records the choice first and then wakes the waiter.
            ResultCheckOutlookBeforeInstallation = false;
            waitHandle.Set();
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            ResultCheckOutlookBeforeInstallation = true;
            waitHandle.Set();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Signals that the window is now shown, so Invoke calls from other threads can reach it.
            // Load would be too early under Mono, whose first show runs such calls before it ends.
            SetWaitHandler();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases any thread blocked on waitHandle, whatever way the window closes, so it
            // does not wait forever.
            SetWaitHandler();
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            SetHoverColor(button, false);
        }

        private void button_MouseHover(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            SetHoverColor(button, true);
        }

        /// <summary>
        /// Used by the license buttons and the result close button: darker green (94, 142, 56) on
        /// hover, and back to (118, 178, 70) when the mouse leaves.
        /// </summary>
        private static void SetHoverColor(Button button, bool hover)
        {
            if (hover)
            {
                button.ForeColor = Color.FromArgb(94, 142, 56);
            }
            else
            {
                button.ForeColor = Color.FromArgb(118, 178, 70);
            }
        }

        private static void SetWaitHandler()
        {
            // Any exception from Set is dropped, so the Shown and FormClosing handlers never
            // throw.
            try
            {
                waitHandle.Set();
            }
            catch { }
        }
    }
}
