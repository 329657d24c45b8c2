/*
 * Shows a dialog for adding or editing a join number made of a display label, a country chosen
 * from a list, and an area code with number. The constructor builds the controls, applies brand
 * fonts and centres the buttons. It then rebuilds the shared Country.Countries list and binds it
 * to the combo box, preselecting the last-used country. InitForEdit can then prefill the fields.
 * On success, Done builds an EditableJoinNumber from the three fields, saves its country code to
 * AppSettings for the next opening, sets DialogResult to OK and hides; the caller reads
 * NewOrEditedJoinNumber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.adaptor;

namespace com.nordelor.jalvotix.forms
{
	public class FrmAddOrEditNumber : Form
	{
		/// <summary>
		/// Null until Done passes validation; a new EditableJoinNumber is created on each accepted
		/// press.
		/// </summary>
		private EditableJoinNumber newOrEditedJoinNumber;

		
		internal EditableJoinNumber NewOrEditedJoinNumber
		{
			get { return newOrEditedJoinNumber; }
		}

		
		private Constants.BRANDING brand;
		internal FrmAddOrEditNumber(Constants.BRANDING brands)
		{
			InitializeComponent();
			brand = brands;
			FormUtils.MakeButtonsBorderTransparent(Controls);
			if (Utils.IsBrandEquals(brand, Constants.BRANDING.ZALVALIN, Constants.BRANDING.NORDELOR))
			{
				buttonCancel.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
				buttonDone.Font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
			}
			else if (Utils.IsBrandEquals(brand, new Constants.BRANDING[] { Constants.BRANDING.ALDALIO, Constants.BRANDING.BRIVITIX_DE, Constants.BRANDING.TELMERIX, Constants.BRANDING.BRIVITIX, Constants.BRANDING.SYSAZA, Constants.BRANDING.DORTAVEX }))
			{
				buttonCancel.Font = new Font("Microsoft Sans Serif", 11, FontStyle.Bold);
				buttonDone.Font = new Font("Microsoft Sans Serif", 11, FontStyle.Bold);
			}
			FormUtils.PositionLogo(pictureBoxRing2Logo);
			if (BrandConstants.CENTRE_LOGO_HORIZONTALLY)
			{
				FormUtils.CentreLogo(this, pictureBoxRing2Logo);
			}
			// The buttons are positioned before the controls are reparented onto the wallpaper,
			// since positioning works in form coordinates. The combo box and text boxes stay on
			// the form.
			setButtonsLocation();
			initialiseCountryCodeList();
			makeChildOfBackground(labelLabel);
			makeChildOfBackground(labelEg);
			makeChildOfBackground(labelCountryCode);
			makeChildOfBackground(labelNumber);
			makeChildOfBackground(pictureBoxRing2Logo);
			makeChildOfBackground(buttonCancel);
			makeChildOfBackground(buttonDone);
		}
		
		/// <summary>
		/// Centres the two buttons on the outer Width with a 48-pixel gap. Example: a Width of 360
		/// with buttons of 90 and 110 gives a span of 248, putting Cancel at x 56 and Done at 56 +
		/// 90 + 48 = 194.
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
		/// Reparents onto the wallpaper so transparent labels and buttons draw over its image. The
		/// wallpaper's own offset is subtracted because Location becomes relative to it. Null
		/// controls are skipped.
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
		/// Prefills all three fields from an existing number and optionally locks the label. The
		/// country is matched through the combo box's ValueMember, CountryCode. Null throws, so
		/// callers must pass the number being edited.
		/// </summary>
		internal void InitForEdit(EditableJoinNumber editJoinNumber, bool isDisplayNameReadOnly)
		{
			if (editJoinNumber != null)
			{
				textBoxLabel.Text = editJoinNumber.DisplayName;
				comboBoxCountry.SelectedValue = editJoinNumber.CountryCode;
				textBoxNumber.Text = editJoinNumber.AreaCodeAndNumber;
				textBoxLabel.ReadOnly = isDisplayNameReadOnly;
			}
			else
			{
				throw new Exception("Cannot edit the JoinNumber because none was passed into the dialog");
			}
		}

		/// <summary>
		/// Rebuilds the list before binding so each dialog starts from the current localized
		/// entries. It then preselects AppSettings.LastJoinNumCountryCode, which buttonDone_Click
		/// updates after each accepted entry.
		/// </summary>
		private void initialiseCountryCodeList()
		{
			InitialiseCountryList();
			// Country.Countries is static, so every instance of this form binds the same list
			// object.
			comboBoxCountry.DataSource = Country.Countries;
			comboBoxCountry.DisplayMember = "DisplayMember";
			comboBoxCountry.ValueMember = "CountryCode";
			comboBoxCountry.SelectedValue = AppSettings.LastJoinNumCountryCode;
		}

		private bool textBoxNumber_validate()
		{
			return validateCharsInField(textBoxNumber, BrandConstants.ALLOWED_CHARS_IN_JOIN_NUMBER);
		}

		/// <summary>
		/// Validates the characters in the field passed in.
		/// </summary>
		/// <param name="textBox">The text box object.</param>
		/// <param name="validChars">The valid chars.</param>

		private bool validateCharsInField(TextBox textBox, string validChars)
		{
			bool valid = true;

			string s = textBox.Text;
			// Empty text counts as valid, which is why validateForm tests for an empty number
			// first.
			if (s != null && "" != s)
			{
				// Each character must appear somewhere in validChars; the loop stops at the first
				// one that doesn't. With validChars 0123456789, the text 0207 passes and 020-7
				// fails at the hyphen.
				for (int i = 0; i < s.Length; i++)
				{
					string c = s.Substring(i, 1);
					if (validChars.IndexOf(c) == -1)
					{
						valid = false;
						break;
					}
				}
			}

			return valid;
		}

		/// <summary>
		/// Returns null on success, or the first failure in this order: empty label, nothing
		/// selected, empty number, a disallowed character, then a selected country whose
		/// CountryCode is empty, such as the default first entry.
		/// </summary>
		private ValidationException validateForm()
		{
			ValidationException exception = null;
			try
			{
				if ("" == textBoxLabel.Text)
				{
					throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_LABEL_EMPTY"));
				}
				else if (comboBoxCountry.SelectedItem == null)
				{
					throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_COUNTRY_CODE_EMPTY"));
				}
				else if ("" == textBoxNumber.Text)
				{
					throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_PHONE_NUMBER_EMPTY"));
				}
				else if (!textBoxNumber_validate())
				{
					throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_PHONE_NUMBER_ERROR"));
				}
				else
				{
					// Any exception here is caught by the inner catch and replaced with the same
					// country-code message. That includes a failed cast to Country and the
					// empty-code ValidationException just thrown.
					try
					{
						Country country = (Country)comboBoxCountry.SelectedItem;
						if (string.Empty == country.CountryCode)
						{
							throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_COUNTRY_CODE_EMPTY"));
						}
					}
					catch (Exception)
					{
						throw new ValidationException(UtilsUI.GetLocalizedValue("MESSAGE_NUMBER_COUNTRY_CODE_EMPTY"));
					}
				}
			}
			catch (ValidationException ex)
			{
				exception = ex;
			}
			return exception;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private void buttonDone_Click(object sender, EventArgs e)
		{
			var validationException = validateForm();
			if (validationException == null)
			{
				// SelectedValue gives the selected Country's CountryCode through ValueMember. The
				// label and number are stored exactly as typed, without trimming.
				newOrEditedJoinNumber = new EditableJoinNumber(textBoxLabel.Text, comboBoxCountry.SelectedValue.ToString(), textBoxNumber.Text);

				// Saved so the next opening of this dialog preselects the same country.
				AppSettings.LastJoinNumCountryCode = newOrEditedJoinNumber.CountryCode;

				DialogResult = DialogResult.OK;
				Hide();
			}
			else
			{
				UiActions.ShowMessageDialog(validationException.Message, this);
			}
		}

		/// <summary>
		/// Background-image swap used by the six mouse handlers below; failures are only logged, so
		/// a bad image never breaks the event.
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

		/// <summary>
		/// Clears and refills the shared list in order. First comes a localized default entry with
		/// an empty code, which validateForm rejects. Next is an On-Net entry with code local:,
		/// only when the cached profile's DialoutOnNet is 1. Last comes one entry per usable line
		/// of the localized countrylist text.
		/// </summary>
		private static void InitialiseCountryList()
		{
			Country.Countries.Clear();
			Country.Countries.Add(new Country(UtilsUI.GetLocalizedValue("DEFAULT_COUNTRY_CODE"), string.Empty));
			if (OrionAdaptor.CachedProfile.XpUserCap.DialoutOnNet == 1)
			{
				Country.Countries.Add(new Country("On-Net", "local:"));
			}

			string countrylist = UtilsUI.GetLocalizedValue("countrylist");
			if (!string.IsNullOrEmpty(countrylist))
			{
				using (StringReader reader = new StringReader(countrylist))
				{ 
					while (reader.Peek() >= 0)
					{
						String line = reader.ReadLine();
						// Each line is split on commas into display text and code. A line such as
						// X,12,extra adds X with code 12 and ignores the rest, while a line
						// without a comma is skipped.
						string[] bits = line.Split(',');
						if (bits.Length > 1)
						{
							Country.Countries.Add(new Country(bits[0], bits[1]));
						}
					}
				}
			}
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelLabel;
		private System.Windows.Forms.Label labelEg;
		private System.Windows.Forms.Label labelCountryCode;
		private System.Windows.Forms.ComboBox comboBoxCountry;
		private System.Windows.Forms.Label labelNumber;
		private System.Windows.Forms.TextBox textBoxNumber;
		private System.Windows.Forms.TextBox textBoxLabel;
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
		/// The combo box uses DropDownList, so only listed countries can be chosen. The wallpaper
		/// is added to Controls last, placing it behind every other control.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddOrEditNumber));
			this.labelLabel = new System.Windows.Forms.Label();
			this.labelEg = new System.Windows.Forms.Label();
			this.labelCountryCode = new System.Windows.Forms.Label();
			this.comboBoxCountry = new System.Windows.Forms.ComboBox();
			this.labelNumber = new System.Windows.Forms.Label();
			this.textBoxNumber = new System.Windows.Forms.TextBox();
			this.textBoxLabel = new System.Windows.Forms.TextBox();
			this.pictureBoxWallpaper = new System.Windows.Forms.PictureBox();
			this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new JalvotixButton();
			this.buttonDone = new JalvotixButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxWallpaper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
			this.SuspendLayout();
			// 
			// labelLabel
			// 
			resources.ApplyResources(this.labelLabel, "labelLabel");
			this.labelLabel.BackColor = System.Drawing.Color.Transparent;
			this.labelLabel.Name = "labelLabel";
			// 
			// labelEg
			// 
			resources.ApplyResources(this.labelEg, "labelEg");
			this.labelEg.BackColor = System.Drawing.Color.Transparent;
			this.labelEg.Name = "labelEg";
			// 
			// labelCountryCode
			// 
			resources.ApplyResources(this.labelCountryCode, "labelCountryCode");
			this.labelCountryCode.BackColor = System.Drawing.Color.Transparent;
			this.labelCountryCode.Name = "labelCountryCode";
			// 
			// comboBoxCountry
			// 
			this.comboBoxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxCountry, "comboBoxCountry");
			this.comboBoxCountry.FormattingEnabled = true;
			this.comboBoxCountry.Name = "comboBoxCountry";
			// 
			// labelNumber
			// 
			resources.ApplyResources(this.labelNumber, "labelNumber");
			this.labelNumber.BackColor = System.Drawing.Color.Transparent;
			this.labelNumber.Name = "labelNumber";
			// 
			// textBoxNumber
			// 
			resources.ApplyResources(this.textBoxNumber, "textBoxNumber");
			this.textBoxNumber.Name = "textBoxNumber";
			// 
			// textBoxLabel
			// 
			resources.ApplyResources(this.textBoxLabel, "textBoxLabel");
			this.textBoxLabel.Name = "textBoxLabel";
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
			// FrmAddOrEditNumber
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.pictureBoxRing2Logo);
			this.Controls.Add(this.textBoxLabel);
			this.Controls.Add(this.textBoxNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.comboBoxCountry);
			this.Controls.Add(this.labelCountryCode);
			this.Controls.Add(this.labelEg);
			this.Controls.Add(this.labelLabel);
			this.Controls.Add(this.pictureBoxWallpaper);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAddOrEditNumber";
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
