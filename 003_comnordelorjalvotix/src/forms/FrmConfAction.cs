/*
 * Shows a conference alert window and handles the user's reply. The constructor stores the
 * conference and brand; UpdateAndShowAlert fills in the conference name and join time, centres the
 * controls and shows the form on top. Once visible, the form plays the alert sound if enabled and
 * drops TopMost. The orange button marks the conference ignored, hides the form and opens the
 * monitor view in a browser, undoing the ignored flag if that fails. Closing the form also marks
 * the conference ignored.
 */
using com.nordelor.jalvotix.cfg;
using System;
using System.Drawing;
using System.Windows.Forms;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.adaptor;

namespace com.nordelor.jalvotix.forms {
    public partial class FrmConfAction : Form {
        private Conference myConf;

        private Constants.BRANDING brand;

        internal FrmConfAction(Conference conference, Constants.BRANDING brands)
        {
            this.myConf = conference;
            // Set before InitializeComponent because ApplyResources reads CurrentUICulture, so the
            // captions load in the user's language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            // Runs after InitializeComponent, once the label has its localized text.
            FormUtils.AdjustRuntimeHeight(labelSomeoneHasJoined);
            this.brand = brands;
        }

        internal void UpdateAndShowAlert(string csaStartTimeCaption)
        {
            Logger.Log("Updating confAction form with leader code " + myConf.AccessCodeLeader +
                       ", csaStartTimeCaption=" + csaStartTimeCaption);
            FormUtils.ChangeLabelCaptionWithAutoResize(this.labelConferenceName, this.myConf.ConferenceName);

            // An empty caption blanks the join time label; any other value, null included, takes
            // the first branch.
            if (string.Empty != csaStartTimeCaption)
            {
                labelJoinTime.Text = csaStartTimeCaption;
            }
            else
            {
                labelJoinTime.Text = string.Empty;
            }

            // Centring follows the text changes because the name label may have been resized to
            // fit the new name.
            FormUtils.CentreControlHorizontallyWithinForm(this, this.labelConferenceName);
            FormUtils.CentreControlHorizontallyWithinForm(this, this.labelSomeoneHasJoined);
            FormUtils.CentreControlHorizontallyWithinForm(this, this.buttonEnter);
            FormUtils.CentreControlHorizontallyWithinForm(this, this.pictureBox1);

            // TopMost is set before Show so the alert appears above other windows;
            // FrmConfAction_VisibleChanged clears it once the form is visible.
            this.TopMost = true;
            this.Show();
        }

        private void buttonMonitor_Click(Object sender, EventArgs e)
        {
            Logger.Log("Monitor button was clicked");
            // Marked ignored first; the catch block reverts the flag so the cached state does not
            // stay ignored when the monitor view never opened.
            Conference.SetCachedConferenceIgnoredState(this.myConf, true);
            this.Hide();
            try
            {
                UiActions.ShowMonitorWindowInBrowser(this.myConf, "Call Start Alert");
            }
            catch (Exception excp)
            {
                Conference.SetCachedConferenceIgnoredState(this.myConf, false);
                Logger.LogException("Encountered exception when trying to Monitor Conference with leader code " +
                                    this.myConf.AccessCodeLeader, excp);
                UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_MONITOR_CONFERENCE_IN_BROWSER"), null);
            }
        }

        private void FrmConfAction_FormClosing(object sender, FormClosingEventArgs e)
        {
            Logger.Log("CSA form for conference with leader code " + this.myConf.AccessCodeLeader + " is closing");
            // FormClosing does not cancel the close, so the conference is marked ignored and the
            // form then closes.
            this.ignoreConference();
            this.Hide();
        }

        private void ignoreConference()
        {
            Conference.SetCachedConferenceIgnoredState(this.myConf, true);
            Logger.Log("Conference with leader code " + this.myConf.AccessCodeLeader + " is now ignored");
        }

        private void FrmConfAction_VisibleChanged(object sender, EventArgs e)
        {
            // Only the change to visible plays the sound; hiding the form also raises this event
            // and does nothing here.
            if (this.Visible)
            {
                // Play sound as soon as form becomes visible, unless turned off in Preferences
                if (AppSettings.PlayCSASound)
                {
                    UiActions.CsaSoundPlayer.Play();
                    Logger.Log("Played CSA sound");
                }

                this.TopMost = false;
                Logger.Log("Set TopMost=false for CSA for conference with leaderCode " + this.myConf.AccessCodeLeader);
            }
        }

        /// <summary>
        /// A failed colour change is logged rather than thrown out of a mouse event handler.
        /// </summary>
        private static void setButtonBackColour(Button button, Color c)
        {
            try
            {
                button.BackColor = c;
            }
            catch (Exception excp)
            {
                Logger.LogException("Problem setting BackColor property on button " + button.Name, excp);
            }
        }

        private void buttonEnter_mouseEnter(object sender, EventArgs e)
        {
            // A lighter orange while the pointer is over the button.
            setButtonBackColour(this.buttonEnter, Color.FromArgb(255, 161, 26));
        }

        private void buttonEnter_mouseLeave(object sender, EventArgs e)
        {
            // Restores the orange set in InitializeComponent.
            setButtonBackColour(this.buttonEnter, Color.FromArgb(255, 150, 0));
        }
    }
}
