/*
 * Lets the user edit a single text value, passed in as location, in a small branded dialog. The
 * constructor styles the buttons by brand, places the logo, moves the label, logo and buttons onto
 * the wallpaper picture box and loads the text. Done copies the text into NewLocation, sets
 * DialogResult to OK and hides the form; Cancel only hides it, so the caller should read
 * NewLocation only after an OK result. The mouse handlers swap the button background images
 * between normal, hover and pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.Properties;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms {

    public partial class FrmEditSubject : Form {

        private Constants.BRANDING brand;

        /// <summary>
        /// Stays empty unless Done is clicked.
        /// </summary>
        internal string NewLocation = string.Empty;

        internal FrmEditSubject(string location, Constants.BRANDING brands) {
            InitializeComponent();
            this.brand = brands;
            FormUtils.MakeButtonsBorderTransparent(this.Controls);

            // These three brands get 9-point bold button text, the six brands below get 11-point,
            // and any other brand keeps the designer font.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.DEFAULT, Constants.BRANDING.OBMENO, Constants.BRANDING.IV_OCIS))
            {
                buttonCancel.Font = new Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
                buttonDone.Font = new Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.ObneNor, Constants.BRANDING.Zalnenex, Constants.BRANDING.PBX, Constants.BRANDING.NORDELOR, Constants.BRANDING.SYRAFEN, Constants.BRANDING.GALROTRO_NORVIVIO)) {
                buttonCancel.Font = new Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
                buttonDone.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            }
            FormUtils.PositionLogo(this.pictureBoxRing2Logo);
            // Centring replaces the horizontal position chosen by PositionLogo.
            if (BrandConstants.CENTRE_LOGO_HORIZONTALLY) {
                FormUtils.CentreLogo(this, this.pictureBoxRing2Logo);
            }

            if (Utils.IsBrandEquals(brand, Constants.BRANDING.DEFAULT, Constants.BRANDING.OBMENO, Constants.BRANDING.IV_OCIS)) {
                // Only X is changed; both buttons keep their designer Y.
                this.buttonDone.Location = new Point(233, this.buttonDone.Location.Y);
                this.buttonCancel.Location = new Point(80, this.buttonCancel.Location.Y);
            }

            // Runs after the brand positioning above, which used form coordinates. With a
            // transparent BackColor a child shows its parent's background, so these controls draw
            // over the wallpaper image.
            makeChildOfBackground(this.labelLabel);
            makeChildOfBackground(this.pictureBoxRing2Logo);
            makeChildOfBackground(this.buttonCancel);
            makeChildOfBackground(this.buttonDone);

            // The text box stays a child of the form, so it is centred within the form's width.
            FormUtils.CentreControlHorizontallyWithinForm(this, this.textBoxLabel);
            this.textBoxLabel.Text = location;
        }

        /// <summary>
        /// Keeps the control at the same place on screen by converting to wallpaper coordinates: a
        /// control at (50, 120) on the form over a wallpaper at (0, 20) moves to (50, 100). A null
        /// control is skipped.
        /// </summary>
        private void makeChildOfBackground(Control control) {
            if (control != null) {
                control.Parent = pictureBoxWallpaper;
                control.Left -= pictureBoxWallpaper.Left;
                control.Top -= pictureBoxWallpaper.Top;
            }
        }

        private void buttonCancel_Click(Object sender, EventArgs e) {
            this.Hide();
        }

        private void buttonDone_Click(Object sender, EventArgs e) {
            // The text is copied unchecked, so an empty or unchanged value is also returned with
            // OK.
            this.NewLocation = this.textBoxLabel.Text;
            this.DialogResult = DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// A failed image swap is logged instead of thrown out of a mouse event handler.
        /// </summary>
        private static void setImage(Button button, Image image) {
            try {
                button.BackgroundImage = image;
            }
            catch (Exception excp) {
                Logger.LogException("Problem setting image on button " + button.Name, excp);
            }
        }

        private void buttonCancel_mouseEnter(object sender, EventArgs e) {
            setImage(this.buttonCancel, Resources.cancel_small_hover);
        }

        private void buttonCancel_mouseLeave(object sender, EventArgs e) {
            setImage(this.buttonCancel, Resources.cancel_small);
        }

        /// <summary>
        /// Shows the pressed image; the normal image comes back on mouse leave.
        /// </summary>
        private void buttonCancel_mouseDown(object sender, MouseEventArgs e) {
            setImage(this.buttonCancel, Resources.cancel_small_clicked);
        }

        private void buttonDone_mouseEnter(object sender, EventArgs e) {
            setImage(this.buttonDone, Resources.done_small_hover);
        }

        private void buttonDone_mouseLeave(object sender, EventArgs e) {
            setImage(this.buttonDone, Resources.done_small);
        }

        private void buttonDone_mouseDown(object sender, MouseEventArgs e) {
            setImage(this.buttonDone, Resources.done_small_clicked);
        }
    }
}
