namespace com.nordelor.jalvotix.forms
{
    internal partial class FrmPreview
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label labelConferenceName;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private System.Windows.Forms.RichTextBox rtbInviteBody;
        private System.Windows.Forms.CheckBox checkBoxIncludeLeaderCode;
        private JalvotixButton buttonAddRemove;
        private System.Windows.Forms.CheckBox checkBoxHideDialInNumbers;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.Panel panelMain;
        private JalvotixButton buttonInsert;
        private JalvotixButton buttonBack;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelPreviewPaneTitle;
        private System.Windows.Forms.Panel panelLanguageDropdownAndLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreview));
            this.labelWarning = new System.Windows.Forms.Label();
            this.labelConferenceName = new System.Windows.Forms.Label();
            this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
            this.rtbInviteBody = new System.Windows.Forms.RichTextBox();
            this.checkBoxIncludeLeaderCode = new System.Windows.Forms.CheckBox();
            this.checkBoxHideDialInNumbers = new System.Windows.Forms.CheckBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelPreviewPaneTitle = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelLanguageDropdownAndLabel = new System.Windows.Forms.Panel();
            this.buttonAddRemove = new JalvotixButton();
            this.buttonInsert = new JalvotixButton();
            this.buttonBack = new JalvotixButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelLanguageDropdownAndLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.BackColor = System.Drawing.Color.Transparent;
            this.labelWarning.Name = "labelWarning";
            // 
            // labelConferenceName
            // 
            resources.ApplyResources(this.labelConferenceName, "labelConferenceName");
            this.labelConferenceName.BackColor = System.Drawing.Color.Transparent;
            this.labelConferenceName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelConferenceName.Name = "labelConferenceName";
            // 
            // pictureBoxRing2Logo
            // 
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // rtbInviteBody
            // 
            this.rtbInviteBody.BackColor = System.Drawing.Color.White;
            this.rtbInviteBody.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.rtbInviteBody, "rtbInviteBody");
            this.rtbInviteBody.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.rtbInviteBody.Name = "rtbInviteBody";
            this.rtbInviteBody.ReadOnly = true;
            this.rtbInviteBody.ShortcutsEnabled = false;
            this.rtbInviteBody.TabStop = false;
            // 
            // checkBoxIncludeLeaderCode
            // 
            resources.ApplyResources(this.checkBoxIncludeLeaderCode, "checkBoxIncludeLeaderCode");
            this.checkBoxIncludeLeaderCode.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxIncludeLeaderCode.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.checkBoxIncludeLeaderCode.Name = "checkBoxIncludeLeaderCode";
            this.checkBoxIncludeLeaderCode.UseVisualStyleBackColor = false;
            this.checkBoxIncludeLeaderCode.CheckedChanged += new System.EventHandler(this.checkBoxIncludeLeaderCode_CheckedChanged);
            // 
            // checkBoxHideDialInNumbers
            // 
            resources.ApplyResources(this.checkBoxHideDialInNumbers, "checkBoxHideDialInNumbers");
            this.checkBoxHideDialInNumbers.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxHideDialInNumbers.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.checkBoxHideDialInNumbers.Name = "checkBoxHideDialInNumbers";
            this.checkBoxHideDialInNumbers.UseVisualStyleBackColor = false;
            this.checkBoxHideDialInNumbers.CheckedChanged += new System.EventHandler(this.checkBoxHideDialInNumbers_CheckedChanged);
            // 
            // labelLanguage
            // 
            resources.ApplyResources(this.labelLanguage, "labelLanguage");
            this.labelLanguage.BackColor = System.Drawing.Color.Transparent;
            this.labelLanguage.Name = "labelLanguage";
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.SelectedIndexChanged += new System.EventHandler(this.comboBoxLanguage_SelectedIndexChanged);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.panelMain.Controls.Add(this.labelPreviewPaneTitle);
            this.panelMain.Controls.Add(this.buttonAddRemove);
            this.panelMain.Controls.Add(this.rtbInviteBody);
            this.panelMain.Controls.Add(this.pictureBoxRing2Logo);
            this.panelMain.Controls.Add(this.labelConferenceName);
            this.panelMain.Controls.Add(this.buttonInsert);
            this.panelMain.Controls.Add(this.buttonBack);
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.checkBoxHideDialInNumbers);
            this.panelMain.Controls.Add(this.checkBoxIncludeLeaderCode);
            this.panelMain.Controls.Add(this.labelWarning);
            this.panelMain.Controls.Add(this.panelLanguageDropdownAndLabel);
            this.panelMain.Name = "panelMain";
            // 
            // labelPreviewPaneTitle
            // 
            resources.ApplyResources(this.labelPreviewPaneTitle, "labelPreviewPaneTitle");
            this.labelPreviewPaneTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelPreviewPaneTitle.Name = "labelPreviewPaneTitle";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelBottom.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // panelLanguageDropdownAndLabel
            // 
            this.panelLanguageDropdownAndLabel.Controls.Add(this.labelLanguage);
            this.panelLanguageDropdownAndLabel.Controls.Add(this.comboBoxLanguage);
            resources.ApplyResources(this.panelLanguageDropdownAndLabel, "panelLanguageDropdownAndLabel");
            this.panelLanguageDropdownAndLabel.Name = "panelLanguageDropdownAndLabel";
            // 
            // buttonAddRemove
            // 
            resources.ApplyResources(this.buttonAddRemove, "buttonAddRemove");
            this.buttonAddRemove.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddRemove.BackgroundImage = com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonAddRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAddRemove.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.buttonAddRemove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonAddRemove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonAddRemove.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.buttonAddRemove.Name = "buttonAddRemove";
            this.buttonAddRemove.UseVisualStyleBackColor = false;
            this.buttonAddRemove.Click += new System.EventHandler(this.buttonAddRemove_Click);
            this.buttonAddRemove.MouseEnter += new System.EventHandler(this.buttonAddRemove_MouseEnter);
            this.buttonAddRemove.MouseLeave += new System.EventHandler(this.buttonAddRemove_MouseLeave);
            // 
            // buttonInsert
            // 
            resources.ApplyResources(this.buttonInsert, "buttonInsert");
            this.buttonInsert.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.buttonInsert.BackgroundImage = com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonInsert.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonInsert.FlatAppearance.BorderSize = 0;
            this.buttonInsert.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonInsert.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonInsert.ForeColor = System.Drawing.Color.FromArgb(118, 178, 69);
            this.buttonInsert.Name = "buttonInsert";
            this.buttonInsert.UseVisualStyleBackColor = false;
            this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
            this.buttonInsert.MouseEnter += new System.EventHandler(this.buttonInsert_mouseEnter);
            this.buttonInsert.MouseLeave += new System.EventHandler(this.buttonInsert_mouseLeave);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.buttonBack.BackgroundImage = com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.ForeColor = System.Drawing.Color.FromArgb(118, 178, 69);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.buttonBack.MouseEnter += new System.EventHandler(this.buttonBack_MouseEnter);
            this.buttonBack.MouseLeave += new System.EventHandler(this.buttonBack_MouseLeave);
            // 
            // FrmPreview
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPreview";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.frmPreview_Activated);
            this.SizeChanged += new System.EventHandler(this.frmPreview_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelLanguageDropdownAndLabel.ResumeLayout(false);
            this.panelLanguageDropdownAndLabel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
