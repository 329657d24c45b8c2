/*
 * Shows a dialog that collects one billing code, either blank for adding or prefilled through
 * InitForEdit for editing. The constructor sets the UI culture, builds the controls, applies
 * brand-specific button fonts, centres the buttons and moves the visible controls onto the
 * wallpaper picture box. Pressing Done runs validateForm. Only when every check passes is the text
 * stored in NewOrEditedBillingCode and DialogResult set to OK. The caller reads the property after
 * the dialog hides.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.adaptor;
namespace com.nordelor.jalvotix.forms
{
	public class FrmAddOrEditBillingCode : Form
	{
		private Constants.BRANDING brand;
        /// <summary>
        /// Stays null until Done passes validation, so a cancelled dialog leaves it as it was.
        /// </summary>
        private string newOrEditedBillingCode;

        internal string NewOrEditedBillingCode
        {
            get { return newOrEditedBillingCode; }
        }
        
        internal FrmAddOrEditBillingCode(Constants.BRANDING brands)
		{
            // This is set before InitializeComponent because
            // ComponentResourceManager.ApplyResources reads the current UI culture, so designer
            // texts and layout load in the user's language.
            Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            brand = brands;
			InitializeComponent();
			FormUtils.MakeButtonsBorderTransparent(Controls);
			if (Utils.IsBrandEquals(brand, Constants.BRANDING.ZALVALIN, Constants.BRANDING.NORDELOR))
			{
				buttonCancel.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
				buttonDone.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
			}
			else if (Utils.IsBrandEquals(brand, new Constants.BRANDING[] { Constants.BRANDING.ALDALIO, Constants.BRANDING.BRIVITIX_DE, Constants.BRANDING.TELMERIX, Constants.BRANDING.BRIVITIX, Constants.BRANDING.SYSAZA }))
			{
				buttonCancel.Font = new Font("Microsoft Sans Serif", 11, FontStyle.Bold);
				buttonDone.Font = new Font("Microsoft Sans Serif", 11, FontStyle.Bold);
			}
			FormUtils.PositionLogo(pictureBoxRing2Logo);
			if (BrandConstants.CENTRE_LOGO_HORIZONTALLY)
			{
				FormUtils.CentreLogo(this, pictureBoxRing2Logo);
			}
            // For these brands FormUtils spreads the buttons first, but setButtonsLocation then
            // sets both buttons' X again, so its centring decides the final horizontal position.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.ZALVALIN, Constants.BRANDING.NORDELOR, Constants.BRANDING.GENERIC))
            {
                FormUtils.AdjustHorizontalButtonPosition(0, ClientSize.Width, buttonCancel, buttonDone);
            }
            setButtonsLocation();
            // Reparenting comes after all positioning because those steps work in form
            // coordinates; the text box is left on the form itself.
            makeChildOfBackground(labelBillingCode);
			makeChildOfBackground(pictureBoxRing2Logo);
            makeChildOfBackground(buttonCancel);
            makeChildOfBackground(buttonDone);
		}

		/// <summary>
		/// Centres the Cancel and Done pair on the form's outer Width with a fixed 48-pixel gap,
		/// keeping each button's Y. Example: a Width of 400 and two 100-pixel buttons give a span
		/// of 248, so Cancel goes to x 76 and Done to x 224.
		/// </summary>
		private void setButtonsLocation()
		{
			int availableWidth = Width;
			int buttonsWidth = buttonCancel.Width + 48 + buttonDone.Width; // 48 is gap between the two buttons
			int xOfFirstButton = (availableWidth - buttonsWidth) / 2;
			buttonCancel.Location = new Point(xOfFirstButton, buttonCancel.Location.Y);
			buttonDone.Location = new Point(xOfFirstButton + buttonCancel.Width + 48, buttonDone.Location.Y);
		}

		/// <summary>
		/// Moves a control onto the wallpaper so its transparent background shows the image.
		/// Because Location becomes relative to the new parent, the wallpaper's offset is
		/// subtracted: a control at (120, 50) over a wallpaper at (10, 0) ends at (110, 50). Null
		/// is ignored.
		/// </summary>
		private void makeChildOfBackground(Control control)
		{
			if (control != null)
			{
				control.Parent = pictureBoxWallpaper;
				// Must adjust the x,y location of the control because its parent is the background image.
				// The loaction is relative to its parent so the attach parent method does not work the same here.
				control.Left -= pictureBoxWallpaper.Left;
				control.Top -= pictureBoxWallpaper.Top;
			}
		}
        
        /// <summary>
        /// Prefills the text box for editing; a null code throws instead of opening an empty edit
        /// dialog.
        /// </summary>
        internal void InitForEdit(string billingCode)
        {
            if (billingCode != null)
            {
                textBoxBillingCode.Text = billingCode;
            }
            else
            {
                throw new Exception("Cannot edit the billing code because none was passed into the dialog");
            }
        }

    	/// <summary>
    	/// Returns true when no UI_FILTER_REGEX_PROJECT_CODE override is set; otherwise the regex
    	/// decides.
    	/// </summary>
    	private bool textBoxBillingCode_validate()
		{
			bool valid = false;
			string filterRegex = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableStringValue("UI_FILTER_REGEX_PROJECT_CODE", string.Empty);

			if (string.IsNullOrEmpty(filterRegex))
			{
				// no regex defined so must be OK
				valid = true;
			}
			else
			{
				// A pattern that cannot be parsed makes the Regex constructor throw; it is logged
				// and the input is rejected rather than letting the exception reach the click
				// handler.
				try
				{
					// parse (so that it is case sensitive)
					Regex regex = new Regex(filterRegex);
					Match match = regex.Match(textBoxBillingCode.Text);
					// The first match must equal the whole text. With pattern [A-Z]+ the input AB
					// passes, but AB12 fails because the first match is only AB.
					valid = match.Success && string.Equals(textBoxBillingCode.Text, match.ToString());
				}
				catch (Exception e)
				{
					Logger.LogException("Caught exception when trying to process regex pattern UI_FILTER_REGEX_PROJECT_CODE=" + filterRegex, e);
					valid = false;
				}
			}

			return valid;

		}

    	/// <summary>
    	/// Returns null when the text is acceptable, or the first failing ValidationException in
    	/// this order: empty, empty after Utils.NonNullNoSpacesString, equal to the localized none
    	/// value, then the regex filter. The exceptions only stop at the first failure; callers
    	/// never see them thrown.
    	/// </summary>
    	private ValidationException validateForm()
        {
            ValidationException exception = null;
            string none = UtilsUI.GetLocalizedValue("BILLING_CODE_NONE");
            try
            {
                if (string.Empty == textBoxBillingCode.Text)
                {
                    throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_BLANK"));
                }

                else if (string.Empty == Utils.NonNullNoSpacesString(textBoxBillingCode.Text))
                {
                    throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_SPACE_ONLY"));
                }
                else if (none.Equals(textBoxBillingCode.Text, StringComparison.OrdinalIgnoreCase))
                {
                    // The match ignores case, so typing NONE against a localized None is reported
                    // with the duplicate message filled with that value.
                    string msg = string.Format(UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_DUPLICATE"), none);
                    throw new ValidationException(msg);
                }
	            else if (!textBoxBillingCode_validate())
	            {
		            string msg = UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_ERROR");
		            throw new ValidationException(msg);
	            }
            }
            catch (ValidationException ex)
            {
                exception = ex;
            }
            return exception;
        }

        /// <summary>
        /// Hides without touching NewOrEditedBillingCode or DialogResult.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// A failure shows its message and keeps the dialog open for correction.
        /// </summary>
        private void buttonDone_Click(object sender, EventArgs e)
        {
            var validationException = validateForm();
            if (validationException == null)
            {
                newOrEditedBillingCode = textBoxBillingCode.Text;
                DialogResult = DialogResult.OK;
                Hide(); 
            }
            else
            {
                UiActions.ShowMessageDialog(validationException.Message, this);
            }
        }

		/// <summary>
		/// Background-image swap used by the mouse handlers below; any exception is logged so it
		/// never escapes the event handler.
		/// </summary>
		private static void setImage(Button button, Image image)
		{
			try
			{
				button.BackgroundImage = image;
			}
			catch (Exception ex)
			{
				Logger.LogException("Problem setting image on button " + button.Name, ex);
			}
		}

		/// <summary>
		/// Enter and Leave alternate between the hover and normal images, and MouseDown shows the
		/// clicked image.
		/// </summary>
		private void buttonCancel_mouseEnter(object sender, EventArgs e)
		{
			setImage(buttonCancel, Properties.Resources.cancel_small_hover);
		}

		private void buttonCancel_mouseLeave(object sender, EventArgs e)
		{
			setImage(buttonCancel, Properties.Resources.cancel_small);
		}

		private void buttonCancel_mouseDown(object sender, MouseEventArgs e)
		{
			setImage(buttonCancel, Properties.Resources.cancel_small_clicked);
		}

		private void buttonDone_mouseEnter(object sender, EventArgs e)
		{
			setImage(buttonDone, Properties.Resources.done_small_hover);
		}

		private void buttonDone_mouseLeave(object sender, EventArgs e)
		{
			setImage(buttonDone, Properties.Resources.done_small);
		}

		private void buttonDone_mouseDown(object sender, MouseEventArgs e)
		{
			setImage(buttonDone, Properties.Resources.done_small_clicked);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelBillingCode;
		private System.Windows.Forms.TextBox textBoxBillingCode;
		private System.Windows.Forms.PictureBox pictureBoxWallpaper;
		private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
		private JalvotixButton buttonCancel;
		private JalvotixButton buttonDone;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Texts, sizes and positions come from the localized resources. The wallpaper is added to
		/// Controls last, so it sits at the back of the z-order behind the other controls.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddOrEditBillingCode));
			this.labelBillingCode = new System.Windows.Forms.Label();
			this.textBoxBillingCode = new System.Windows.Forms.TextBox();
			this.pictureBoxWallpaper = new System.Windows.Forms.PictureBox();
			this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new JalvotixButton();
			this.buttonDone = new JalvotixButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWallpaper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
			this.SuspendLayout();
			// 
			// labelBillingCode
			// 
			resources.ApplyResources(this.labelBillingCode, "labelBillingCode");
			this.labelBillingCode.BackColor = System.Drawing.Color.Transparent;
			this.labelBillingCode.Name = "labelBillingCode";
			// 
			// textBoxBillingCode
			// 
			resources.ApplyResources(this.textBoxBillingCode, "textBoxBillingCode");
			this.textBoxBillingCode.Name = "textBoxBillingCode";
			// 
			// pictureBoxWallpaper
			// 
			resources.ApplyResources(this.pictureBoxWallpaper, "pictureBoxWallpaper");
			this.pictureBoxWallpaper.Image = Properties.Resources.smaller_bg_main_image;
			this.pictureBoxWallpaper.Name = "pictureBoxWallpaper";
			this.pictureBoxWallpaper.TabStop = false;
			// 
			// pictureBoxRing2Logo
			// 
			resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
			this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxRing2Logo.Image = Properties.Resources.bg_logo;
			this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
			this.pictureBoxRing2Logo.TabStop = false;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.BackgroundImage = Properties.Resources.cancel_small;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.ForeColor = System.Drawing.Color.White;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = false;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCancel_mouseDown);
			this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_mouseEnter);
			this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_mouseLeave);
			// 
			// buttonDone
			// 
			resources.ApplyResources(this.buttonDone, "buttonDone");
			this.buttonDone.BackColor = System.Drawing.Color.Transparent;
			this.buttonDone.BackgroundImage = Properties.Resources.done_small;
			this.buttonDone.FlatAppearance.BorderSize = 0;
			this.buttonDone.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonDone.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonDone.ForeColor = System.Drawing.Color.White;
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.UseVisualStyleBackColor = false;
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			this.buttonDone.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonDone_mouseDown);
			this.buttonDone.MouseEnter += new System.EventHandler(this.buttonDone_mouseEnter);
			this.buttonDone.MouseLeave += new System.EventHandler(this.buttonDone_mouseLeave);
			// 
			// FrmAddOrEditBillingCode
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.pictureBoxRing2Logo);
			this.Controls.Add(this.textBoxBillingCode);
			this.Controls.Add(this.labelBillingCode);
			this.Controls.Add(this.pictureBoxWallpaper);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAddOrEditBillingCode";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWallpaper)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
