using System;
using System.Drawing;
using System.Windows.Forms;

namespace EldeTix
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.mainLabel = new Label();
            this.pictureBoxLogo = new PictureBox();
            this.buttonClose = new Button();
            this.buttonMinimize = new Button();
            this.panelHeader = new Panel();
            this.panelTopContent = new Panel();
            this.pictureBoxResultSuccess = new PictureBox();
            this.pictureBoxResultError = new PictureBox();
            this.labelLicenseTitle = new Label();
            this.labelLicenseSubtitle = new Label();
            this.panelMiddleContent = new Panel();
            this.labelResultErrorTitle = new Label();
            this.checkBoxLicenseAgreement = new CheckBox();
            this.labelResultSuccessTitle = new Label();
            this.linkedLabelLicense = new LinkLabel();
            this.panelBottomContent = new Panel();
            this.labelResultErrorSubtitle = new Label();
            this.pictureBoxMainLoading = new PictureBox();
            this.panelFooter = new Panel();
            this.buttonLicenseAccept = new Button();
            this.buttonResultClose = new Button();
            this.buttonLicenseCancel = new Button();
            this.panelFooterDivider = new Panel();
            this.panelCheckOutlookBeforeInstallation = new Panel();
            this.buttonCancel = new Button();
            this.panelWarningFooter = new Panel();
            this.pictureBoxWarning = new PictureBox();
            this.pictureBoxLogoCheckOutlooBeforeInstallation = new PictureBox();
            this.buttonContinue = new Button();
            this.labelWarningMessage = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelTopContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResultSuccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResultError)).BeginInit();
            this.panelMiddleContent.SuspendLayout();
            this.panelBottomContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainLoading)).BeginInit();
            this.panelFooter.SuspendLayout();
            this.panelCheckOutlookBeforeInstallation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoCheckOutlooBeforeInstallation)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Dock = DockStyle.Bottom;
            this.lblStatus.Font = new Font("Segoe UI Light", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.lblStatus.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblStatus.Location = new System.Drawing.Point(0, 51);
            this.lblStatus.Margin = new Padding(4, 0, 4, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new Padding(15, 0, 0, 15);
            this.lblStatus.Size = new System.Drawing.Size(106, 43);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Loading...";
            // 
            // mainLabel
            // 
            this.mainLabel.Dock = DockStyle.Top;
            this.mainLabel.Font = new Font("Segoe UI Light", 18F);
            this.mainLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.mainLabel.Location = new System.Drawing.Point(0, 0);
            this.mainLabel.Margin = new Padding(0);
            this.mainLabel.Name = "mainLabel";
            this.mainLabel.Size = new System.Drawing.Size(758, 65);
            this.mainLabel.TabIndex = 2;
            this.mainLabel.Text = "Add-in for Microsoft Outlook®";
            this.mainLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackColor = Color.FromArgb(252, 252, 252);
            this.pictureBoxLogo.Dock = DockStyle.Top;
            this.pictureBoxLogo.Image = Properties.Resources.bg_logo;
            this.pictureBoxLogo.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLogo.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Padding = new Padding(15, 0, 0, 0);
            this.pictureBoxLogo.Size = new System.Drawing.Size(758, 103);
            this.pictureBoxLogo.TabIndex = 3;
            this.pictureBoxLogo.TabStop = false;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonClose.AutoSize = true;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatStyle = FlatStyle.Flat;
            this.buttonClose.Image = Properties.Resources.close_button_small;
            this.buttonClose.Location = new System.Drawing.Point(710, 15);
            this.buttonClose.Margin = new Padding(0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(40, 42);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Visible = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonMinimize
            // 
            this.buttonMinimize.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonMinimize.AutoSize = true;
            this.buttonMinimize.FlatAppearance.BorderSize = 0;
            this.buttonMinimize.FlatStyle = FlatStyle.Flat;
            this.buttonMinimize.Image = Properties.Resources.min_button_small;
            this.buttonMinimize.Location = new System.Drawing.Point(666, 15);
            this.buttonMinimize.Margin = new Padding(0);
            this.buttonMinimize.Name = "buttonMinimize";
            this.buttonMinimize.Size = new System.Drawing.Size(40, 42);
            this.buttonMinimize.TabIndex = 7;
            this.buttonMinimize.UseVisualStyleBackColor = false;
            this.buttonMinimize.Visible = false;
            this.buttonMinimize.Click += new System.EventHandler(this.buttonMinimize_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.AutoSize = true;
            this.panelHeader.Controls.Add(this.buttonMinimize);
            this.panelHeader.Controls.Add(this.buttonClose);
            this.panelHeader.Controls.Add(this.pictureBoxLogo);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new Padding(4, 5, 4, 5);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(758, 103);
            this.panelHeader.TabIndex = 8;
            // 
            // panelTopContent
            // 
            this.panelTopContent.Controls.Add(this.pictureBoxResultSuccess);
            this.panelTopContent.Controls.Add(this.pictureBoxResultError);
            this.panelTopContent.Controls.Add(this.labelLicenseTitle);
            this.panelTopContent.Controls.Add(this.labelLicenseSubtitle);
            this.panelTopContent.Dock = DockStyle.Top;
            this.panelTopContent.Location = new System.Drawing.Point(0, 103);
            this.panelTopContent.Margin = new Padding(4, 5, 4, 5);
            this.panelTopContent.Name = "panelTopContent";
            this.panelTopContent.Size = new System.Drawing.Size(758, 97);
            this.panelTopContent.TabIndex = 8;
            // 
            // pictureBoxResultSuccess
            // 
            this.pictureBoxResultSuccess.Image = Properties.Resources.tick_icon;
            this.pictureBoxResultSuccess.Location = new System.Drawing.Point(339, 0);
            this.pictureBoxResultSuccess.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxResultSuccess.Name = "pictureBoxResultSuccess";
            this.pictureBoxResultSuccess.Size = new System.Drawing.Size(118, 97);
            this.pictureBoxResultSuccess.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxResultSuccess.TabIndex = 21;
            this.pictureBoxResultSuccess.TabStop = false;
            this.pictureBoxResultSuccess.Visible = false;
            this.pictureBoxResultSuccess.Click += new System.EventHandler(this.pictureBoxResultSuccess_Click);
            // 
            // pictureBoxResultError
            // 
            this.pictureBoxResultError.Image = Properties.Resources.error_icon;
            this.pictureBoxResultError.Location = new System.Drawing.Point(339, 0);
            this.pictureBoxResultError.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxResultError.Name = "pictureBoxResultError";
            this.pictureBoxResultError.Size = new System.Drawing.Size(118, 98);
            this.pictureBoxResultError.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxResultError.TabIndex = 20;
            this.pictureBoxResultError.TabStop = false;
            this.pictureBoxResultError.Visible = false;
            // 
            // labelLicenseTitle
            // 
            this.labelLicenseTitle.Font = new Font("Segoe UI Light", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.labelLicenseTitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelLicenseTitle.Location = new System.Drawing.Point(0, 0);
            this.labelLicenseTitle.Margin = new Padding(4, 0, 4, 0);
            this.labelLicenseTitle.Name = "labelLicenseTitle";
            this.labelLicenseTitle.Padding = new Padding(15, 0, 0, 0);
            this.labelLicenseTitle.Size = new System.Drawing.Size(782, 68);
            this.labelLicenseTitle.TabIndex = 17;
            this.labelLicenseTitle.Text = "License Agreement and Privacy Policy";
            this.labelLicenseTitle.Visible = false;
            // 
            // labelLicenseSubtitle
            // 
            this.labelLicenseSubtitle.Font = new Font("Segoe UI Light", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.labelLicenseSubtitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelLicenseSubtitle.Location = new System.Drawing.Point(0, 58);
            this.labelLicenseSubtitle.Margin = new Padding(0);
            this.labelLicenseSubtitle.Name = "labelLicenseSubtitle";
            this.labelLicenseSubtitle.Padding = new Padding(18, 0, 0, 0);
            this.labelLicenseSubtitle.Size = new System.Drawing.Size(794, 40);
            this.labelLicenseSubtitle.TabIndex = 18;
            this.labelLicenseSubtitle.Text = "Please read the following license agreement and privacy policy.";
            this.labelLicenseSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLicenseSubtitle.Visible = false;
            // 
            // panelMiddleContent
            // 
            this.panelMiddleContent.AutoSize = true;
            this.panelMiddleContent.Controls.Add(this.mainLabel);
            this.panelMiddleContent.Controls.Add(this.labelResultErrorTitle);
            this.panelMiddleContent.Controls.Add(this.labelResultSuccessTitle);
            this.panelMiddleContent.Controls.Add(this.checkBoxLicenseAgreement);
            this.panelMiddleContent.Controls.Add(this.linkedLabelLicense);
            this.panelMiddleContent.Dock = DockStyle.Top;
            this.panelMiddleContent.Location = new System.Drawing.Point(0, 200);
            this.panelMiddleContent.Margin = new Padding(4, 5, 4, 5);
            this.panelMiddleContent.Name = "panelMiddleContent";
            this.panelMiddleContent.Size = new System.Drawing.Size(758, 90);
            this.panelMiddleContent.TabIndex = 0;
            // 
            // labelResultErrorTitle
            // 
            this.labelResultErrorTitle.Font = new Font("Segoe UI Light", 25F);
            this.labelResultErrorTitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelResultErrorTitle.Location = new System.Drawing.Point(0, 0);
            this.labelResultErrorTitle.Margin = new Padding(0);
            this.labelResultErrorTitle.Name = "labelResultErrorTitle";
            this.labelResultErrorTitle.Size = new System.Drawing.Size(754, 74);
            this.labelResultErrorTitle.TabIndex = 5;
            this.labelResultErrorTitle.Text = "Installation unsuccessful";
            this.labelResultErrorTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelResultErrorTitle.Visible = false;
            // 
            // checkBoxLicenseAgreement
            // 
            this.checkBoxLicenseAgreement.AutoSize = true;
            this.checkBoxLicenseAgreement.Font = new Font("Segoe UI Light", 9.75F);
            this.checkBoxLicenseAgreement.ImeMode = ImeMode.NoControl;
            this.checkBoxLicenseAgreement.Location = new System.Drawing.Point(4, 62);
            this.checkBoxLicenseAgreement.Margin = new Padding(3, 2, 3, 2);
            this.checkBoxLicenseAgreement.Name = "checkBoxLicenseAgreement";
            this.checkBoxLicenseAgreement.Padding = new Padding(17, 0, 0, 0);
            this.checkBoxLicenseAgreement.Size = new System.Drawing.Size(39, 21);
            this.checkBoxLicenseAgreement.TabIndex = 10;
            this.checkBoxLicenseAgreement.UseVisualStyleBackColor = true;
            this.checkBoxLicenseAgreement.CheckedChanged += new System.EventHandler(this.checkBoxLicenseAgreement_CheckedChanged);
            // 
            // labelResultSuccessTitle
            // 
            this.labelResultSuccessTitle.Font = new Font("Segoe UI Light", 25F);
            this.labelResultSuccessTitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelResultSuccessTitle.Location = new System.Drawing.Point(4, 16);
            this.labelResultSuccessTitle.Margin = new Padding(0);
            this.labelResultSuccessTitle.Name = "labelResultSuccessTitle";
            this.labelResultSuccessTitle.Size = new System.Drawing.Size(754, 74);
            this.labelResultSuccessTitle.TabIndex = 7;
            this.labelResultSuccessTitle.Text = "Installation complete";
            this.labelResultSuccessTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelResultSuccessTitle.Visible = false;
            // 
            // linkedLabelLicense
            // 
            this.linkedLabelLicense.Font = new Font("Segoe UI Light", 9.75F);
            this.linkedLabelLicense.ImeMode = ImeMode.NoControl;
            this.linkedLabelLicense.Location = new System.Drawing.Point(50, 52);
            this.linkedLabelLicense.Name = "linkedLabelLicense";
            this.linkedLabelLicense.Size = new System.Drawing.Size(744, 38);
            this.linkedLabelLicense.TabIndex = 22;
            this.linkedLabelLicense.TabStop = true;
            this.linkedLabelLicense.Text = "I agree to the terms of service and privacy policy.";
            this.linkedLabelLicense.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelBottomContent
            // 
            this.panelBottomContent.AutoSize = true;
            this.panelBottomContent.Controls.Add(this.pictureBoxMainLoading);
            this.panelBottomContent.Controls.Add(this.labelResultErrorSubtitle);
            this.panelBottomContent.Dock = DockStyle.Top;
            this.panelBottomContent.Location = new System.Drawing.Point(0, 290);
            this.panelBottomContent.Margin = new Padding(4, 5, 4, 5);
            this.panelBottomContent.Name = "panelBottomContent";
            this.panelBottomContent.Size = new System.Drawing.Size(758, 65);
            this.panelBottomContent.TabIndex = 0;
            // 
            // labelResultErrorSubtitle
            // 
            this.labelResultErrorSubtitle.Font = new Font("Segoe UI Light", 14F);
            this.labelResultErrorSubtitle.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelResultErrorSubtitle.Location = new System.Drawing.Point(-2, -11);
            this.labelResultErrorSubtitle.Margin = new Padding(4, 0, 4, 0);
            this.labelResultErrorSubtitle.Name = "labelResultErrorSubtitle";
            this.labelResultErrorSubtitle.Size = new System.Drawing.Size(770, 60);
            this.labelResultErrorSubtitle.TabIndex = 6;
            this.labelResultErrorSubtitle.Text = "Please try again or contact your administrator";
            this.labelResultErrorSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelResultErrorSubtitle.Visible = false;
            // 
            // pictureBoxMainLoading
            // 
            this.pictureBoxMainLoading.Dock = DockStyle.Top;
            this.pictureBoxMainLoading.Image = Properties.Resources.dots_loading;
            this.pictureBoxMainLoading.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxMainLoading.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxMainLoading.Name = "pictureBoxMainLoading";
            this.pictureBoxMainLoading.Size = new System.Drawing.Size(758, 65);
            this.pictureBoxMainLoading.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxMainLoading.TabIndex = 8;
            this.pictureBoxMainLoading.TabStop = false;
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.buttonLicenseAccept);
            this.panelFooter.Controls.Add(this.buttonResultClose);
            this.panelFooter.Controls.Add(this.buttonLicenseCancel);
            this.panelFooter.Controls.Add(this.panelFooterDivider);
            this.panelFooter.Controls.Add(this.lblStatus);
            this.panelFooter.Dock = DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 354);
            this.panelFooter.Margin = new Padding(0);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(758, 94);
            this.panelFooter.TabIndex = 8;
            // 
            // buttonLicenseAccept
            // 
            this.buttonLicenseAccept.BackColor = Color.Transparent;
            this.buttonLicenseAccept.Cursor = Cursors.Hand;
            this.buttonLicenseAccept.FlatAppearance.BorderColor = Color.FromArgb(50, 150, 0);
            this.buttonLicenseAccept.FlatAppearance.BorderSize = 0;
            this.buttonLicenseAccept.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonLicenseAccept.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonLicenseAccept.FlatStyle = FlatStyle.Flat;
            this.buttonLicenseAccept.Font = new Font("Segoe UI", 12F);
            this.buttonLicenseAccept.ForeColor = Color.FromArgb(118, 178, 70);
            this.buttonLicenseAccept.Location = new System.Drawing.Point(621, 18);
            this.buttonLicenseAccept.Margin = new Padding(0);
            this.buttonLicenseAccept.Name = "buttonLicenseAccept";
            this.buttonLicenseAccept.Size = new System.Drawing.Size(150, 50);
            this.buttonLicenseAccept.TabIndex = 3;
            this.buttonLicenseAccept.Text = "NEXT";
            this.buttonLicenseAccept.UseVisualStyleBackColor = false;
            this.buttonLicenseAccept.Visible = false;
            this.buttonLicenseAccept.Click += new System.EventHandler(this.buttonLicenseAccept_Click);
            // 
            // buttonResultClose
            // 
            this.buttonResultClose.BackColor = Color.Transparent;
            this.buttonResultClose.BackgroundImageLayout = ImageLayout.None;
            this.buttonResultClose.Cursor = Cursors.Hand;
            this.buttonResultClose.FlatAppearance.BorderColor = Color.FromArgb(50, 150, 0);
            this.buttonResultClose.FlatAppearance.BorderSize = 0;
            this.buttonResultClose.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonResultClose.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonResultClose.FlatStyle = FlatStyle.Flat;
            this.buttonResultClose.Font = new Font("Segoe UI", 12F);
            this.buttonResultClose.ForeColor = Color.FromArgb(118, 178, 70);
            this.buttonResultClose.ImeMode = ImeMode.NoControl;
            this.buttonResultClose.Location = new System.Drawing.Point(621, 18);
            this.buttonResultClose.Margin = new Padding(0);
            this.buttonResultClose.Name = "buttonResultClose";
            this.buttonResultClose.Size = new System.Drawing.Size(150, 50);
            this.buttonResultClose.TabIndex = 33;
            this.buttonResultClose.Text = "CLOSE";
            this.buttonResultClose.UseVisualStyleBackColor = false;
            this.buttonResultClose.Visible = false;
            // 
            // buttonLicenseCancel
            // 
            this.buttonLicenseCancel.AutoSize = true;
            this.buttonLicenseCancel.Cursor = Cursors.Hand;
            this.buttonLicenseCancel.FlatAppearance.BorderColor = Color.FromArgb(51, 51, 51);
            this.buttonLicenseCancel.FlatAppearance.BorderSize = 0;
            this.buttonLicenseCancel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonLicenseCancel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonLicenseCancel.FlatStyle = FlatStyle.Flat;
            this.buttonLicenseCancel.Font = new Font("Segoe UI", 12F);
            this.buttonLicenseCancel.ForeColor = Color.FromArgb(118, 178, 70);
            this.buttonLicenseCancel.Location = new System.Drawing.Point(464, 18);
            this.buttonLicenseCancel.Margin = new Padding(0);
            this.buttonLicenseCancel.Name = "buttonLicenseCancel";
            this.buttonLicenseCancel.Size = new System.Drawing.Size(150, 50);
            this.buttonLicenseCancel.TabIndex = 2;
            this.buttonLicenseCancel.Text = "CANCEL";
            this.buttonLicenseCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonLicenseCancel.UseVisualStyleBackColor = false;
            this.buttonLicenseCancel.Visible = false;
            this.buttonLicenseCancel.Click += new System.EventHandler(this.buttonLicenseCancel_Click);
            // 
            // panelFooterDivider
            // 
            this.panelFooterDivider.BackColor = Color.FromArgb(230, 230, 230);
            this.panelFooterDivider.ForeColor = Color.White;
            this.panelFooterDivider.Location = new System.Drawing.Point(0, 0);
            this.panelFooterDivider.Margin = new Padding(4, 5, 4, 5);
            this.panelFooterDivider.Name = "panelFooterDivider";
            this.panelFooterDivider.Size = new System.Drawing.Size(800, 2);
            this.panelFooterDivider.TabIndex = 34;
            // 
            // panelCheckOutlookBeforeInstallation
            // 
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.buttonCancel);
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.panelWarningFooter);
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.pictureBoxWarning);
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.pictureBoxLogoCheckOutlooBeforeInstallation);
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.buttonContinue);
            this.panelCheckOutlookBeforeInstallation.Controls.Add(this.labelWarningMessage);
            this.panelCheckOutlookBeforeInstallation.Location = new System.Drawing.Point(0, 0);
            this.panelCheckOutlookBeforeInstallation.Margin = new Padding(0);
            this.panelCheckOutlookBeforeInstallation.Name = "panelCheckOutlookBeforeInstallation";
            this.panelCheckOutlookBeforeInstallation.Size = new System.Drawing.Size(780, 470);
            this.panelCheckOutlookBeforeInstallation.TabIndex = 19;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.BackColor = Color.Transparent;
            this.buttonCancel.Cursor = Cursors.Hand;
            this.buttonCancel.FlatAppearance.BorderColor = Color.FromArgb(51, 51, 51);
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Font = new Font("Segoe UI", 12F);
            this.buttonCancel.ForeColor = Color.FromArgb(118, 178, 70);
            this.buttonCancel.Location = new System.Drawing.Point(450, 380);
            this.buttonCancel.Margin = new Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(150, 50);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelWarningFooter
            // 
            this.panelWarningFooter.BackColor = Color.FromArgb(230, 230, 230);
            this.panelWarningFooter.ForeColor = Color.White;
            this.panelWarningFooter.Location = new System.Drawing.Point(0, 369);
            this.panelWarningFooter.Margin = new Padding(4, 5, 4, 5);
            this.panelWarningFooter.Name = "panelWarningFooter";
            this.panelWarningFooter.Size = new System.Drawing.Size(800, 2);
            this.panelWarningFooter.TabIndex = 35;
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Image = Properties.Resources.error_icon;
            this.pictureBoxWarning.Location = new System.Drawing.Point(339, 161);
            this.pictureBoxWarning.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(118, 98);
            this.pictureBoxWarning.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxWarning.TabIndex = 5;
            this.pictureBoxWarning.TabStop = false;
            // 
            // pictureBoxLogoCheckOutlooBeforeInstallation
            // 
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Dock = DockStyle.Top;
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Image = Properties.Resources.bg_logo;
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Margin = new Padding(4, 5, 4, 5);
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Name = "pictureBoxLogoCheckOutlooBeforeInstallation";
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Padding = new Padding(15, 0, 0, 0);
            this.pictureBoxLogoCheckOutlooBeforeInstallation.Size = new System.Drawing.Size(780, 103);
            this.pictureBoxLogoCheckOutlooBeforeInstallation.TabIndex = 6;
            this.pictureBoxLogoCheckOutlooBeforeInstallation.TabStop = false;
            // 
            // buttonContinue
            // 
            this.buttonContinue.BackColor = Color.Transparent;
            this.buttonContinue.Cursor = Cursors.Hand;
            this.buttonContinue.FlatAppearance.BorderColor = Color.FromArgb(50, 150, 0);
            this.buttonContinue.FlatAppearance.BorderSize = 0;
            this.buttonContinue.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonContinue.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonContinue.FlatStyle = FlatStyle.Flat;
            this.buttonContinue.Font = new Font("Segoe UI", 12F);
            this.buttonContinue.ForeColor = Color.FromArgb(118, 178, 70);
            this.buttonContinue.Location = new System.Drawing.Point(610, 380);
            this.buttonContinue.Margin = new Padding(4, 5, 4, 5);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(150, 50);
            this.buttonContinue.TabIndex = 5;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.UseVisualStyleBackColor = false;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // labelWarningMessage
            // 
            this.labelWarningMessage.Font = new Font("Segoe UI Light", 14F);
            this.labelWarningMessage.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelWarningMessage.Location = new System.Drawing.Point(0, 289);
            this.labelWarningMessage.Margin = new Padding(4, 0, 4, 0);
            this.labelWarningMessage.Name = "labelWarningMessage";
            this.labelWarningMessage.Size = new System.Drawing.Size(756, 38);
            this.labelWarningMessage.TabIndex = 1;
            this.labelWarningMessage.Text = "Please close Outlook first, then continue the installation.";
            this.labelWarningMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(252, 252, 252);
            this.ClientSize = new System.Drawing.Size(758, 448);
            this.ControlBox = false;
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.panelBottomContent);
            this.Controls.Add(this.panelMiddleContent);
            this.Controls.Add(this.panelTopContent);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelCheckOutlookBeforeInstallation);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = Properties.Resources.misalin_icon_128;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelTopContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResultSuccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResultError)).EndInit();
            this.panelMiddleContent.ResumeLayout(false);
            this.panelMiddleContent.PerformLayout();
            this.panelBottomContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainLoading)).EndInit();
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            this.panelCheckOutlookBeforeInstallation.ResumeLayout(false);
            this.panelCheckOutlookBeforeInstallation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoCheckOutlooBeforeInstallation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblStatus;
        private Label mainLabel;
        private PictureBox pictureBoxLogo;
        private Button buttonClose;
        private Button buttonMinimize;
        private Panel panelHeader;
        private Panel panelTopContent;
        private Panel panelMiddleContent;
        private Panel panelBottomContent;
        private Panel panelFooter;
        private Button buttonLicenseCancel;
        private Button buttonLicenseAccept;
        private Label labelLicenseSubtitle;
        private Label labelLicenseTitle;
        private PictureBox pictureBoxResultError;
        private PictureBox pictureBoxResultSuccess;
        private Label labelResultErrorSubtitle;
        private Label labelResultErrorTitle;
        private Label labelResultSuccessTitle;
        private PictureBox pictureBoxMainLoading;
        private Panel panelCheckOutlookBeforeInstallation;
        private Label labelWarningMessage;
        private Button buttonCancel;
        private Button buttonContinue;
        private PictureBox pictureBoxWarning;
        private PictureBox pictureBoxLogoCheckOutlooBeforeInstallation;
        private LinkLabel linkedLabelLicense;
        private CheckBox checkBoxLicenseAgreement;
        private Button buttonResultClose;
        private Panel panelFooterDivider;
        private Panel panelWarningFooter;
    }
}
