namespace com.nordelor.jalvotix.forms {
    partial class FrmAddRemoveDialIns {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAddRemoveDialIns));
            this.listViewDialIns = new System.Windows.Forms.ListView();
            this.labelConferenceName = new System.Windows.Forms.Label();
            this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
            this.comboBoxPrimaryDialIn = new System.Windows.Forms.ComboBox();
            this.labelPrimaryDialin = new System.Windows.Forms.Label();
            this.labelSecondaryDialin = new System.Windows.Forms.Label();
            this.comboBoxSecondaryDialIn = new System.Windows.Forms.ComboBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.linkLabelSelectDefault = new System.Windows.Forms.LinkLabel();
            this.labelPipeDivider2 = new System.Windows.Forms.Label();
            this.labelPipeDivider1 = new System.Windows.Forms.Label();
            this.linkLabelSelectNone = new System.Windows.Forms.LinkLabel();
            this.linkLabelSelectAll = new System.Windows.Forms.LinkLabel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonNext = new JalvotixButton();
            this.buttonBack = new JalvotixButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewDialIns
            // 
            this.listViewDialIns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listViewDialIns, "listViewDialIns");
            this.listViewDialIns.FullRowSelect = true;
            this.listViewDialIns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewDialIns.HideSelection = false;
            this.listViewDialIns.MultiSelect = false;
            this.listViewDialIns.Name = "listViewDialIns";
            this.listViewDialIns.ShowGroups = false;
            this.listViewDialIns.UseCompatibleStateImageBehavior = false;
            this.listViewDialIns.View = System.Windows.Forms.View.Details;
            this.listViewDialIns.ClientSizeChanged += new System.EventHandler(this.listViewDialIns_ClientSizeChanged);
            // 
            // labelConferenceName
            // 
            resources.ApplyResources(this.labelConferenceName, "labelConferenceName");
            this.labelConferenceName.BackColor = System.Drawing.Color.Transparent;
            this.labelConferenceName.Name = "labelConferenceName";
            // 
            // pictureBoxRing2Logo
            // 
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // comboBoxPrimaryDialIn
            // 
            this.comboBoxPrimaryDialIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxPrimaryDialIn, "comboBoxPrimaryDialIn");
            this.comboBoxPrimaryDialIn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.comboBoxPrimaryDialIn.FormattingEnabled = true;
            this.comboBoxPrimaryDialIn.Name = "comboBoxPrimaryDialIn";
            this.comboBoxPrimaryDialIn.TabStop = false;
            // 
            // labelPrimaryDialin
            // 
            resources.ApplyResources(this.labelPrimaryDialin, "labelPrimaryDialin");
            this.labelPrimaryDialin.BackColor = System.Drawing.Color.Transparent;
            this.labelPrimaryDialin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelPrimaryDialin.Name = "labelPrimaryDialin";
            // 
            // labelSecondaryDialin
            // 
            resources.ApplyResources(this.labelSecondaryDialin, "labelSecondaryDialin");
            this.labelSecondaryDialin.BackColor = System.Drawing.Color.Transparent;
            this.labelSecondaryDialin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelSecondaryDialin.Name = "labelSecondaryDialin";
            // 
            // comboBoxSecondaryDialIn
            // 
            this.comboBoxSecondaryDialIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSecondaryDialIn, "comboBoxSecondaryDialIn");
            this.comboBoxSecondaryDialIn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.comboBoxSecondaryDialIn.FormattingEnabled = true;
            this.comboBoxSecondaryDialIn.Name = "comboBoxSecondaryDialIn";
            this.comboBoxSecondaryDialIn.TabStop = false;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panelMain.Controls.Add(this.linkLabelSelectDefault);
            this.panelMain.Controls.Add(this.labelPipeDivider2);
            this.panelMain.Controls.Add(this.comboBoxSecondaryDialIn);
            this.panelMain.Controls.Add(this.comboBoxPrimaryDialIn);
            this.panelMain.Controls.Add(this.labelPipeDivider1);
            this.panelMain.Controls.Add(this.linkLabelSelectNone);
            this.panelMain.Controls.Add(this.linkLabelSelectAll);
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.buttonNext);
            this.panelMain.Controls.Add(this.buttonBack);
            this.panelMain.Controls.Add(this.labelSecondaryDialin);
            this.panelMain.Controls.Add(this.labelPrimaryDialin);
            this.panelMain.Controls.Add(this.pictureBoxRing2Logo);
            this.panelMain.Controls.Add(this.labelConferenceName);
            this.panelMain.Controls.Add(this.listViewDialIns);
            this.panelMain.Name = "panelMain";
            // 
            // linkLabelSelectDefault
            // 
            resources.ApplyResources(this.linkLabelSelectDefault, "linkLabelSelectDefault");
            this.linkLabelSelectDefault.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectDefault.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelSelectDefault.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectDefault.Name = "linkLabelSelectDefault";
            this.linkLabelSelectDefault.TabStop = true;
            this.linkLabelSelectDefault.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSelectDefault_LinkClicked);
            // 
            // labelPipeDivider2
            // 
            resources.ApplyResources(this.labelPipeDivider2, "labelPipeDivider2");
            this.labelPipeDivider2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelPipeDivider2.Name = "labelPipeDivider2";
            // 
            // labelPipeDivider1
            // 
            resources.ApplyResources(this.labelPipeDivider1, "labelPipeDivider1");
            this.labelPipeDivider1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelPipeDivider1.Name = "labelPipeDivider1";
            // 
            // linkLabelSelectNone
            // 
            resources.ApplyResources(this.linkLabelSelectNone, "linkLabelSelectNone");
            this.linkLabelSelectNone.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectNone.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelSelectNone.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectNone.Name = "linkLabelSelectNone";
            this.linkLabelSelectNone.TabStop = true;
            this.linkLabelSelectNone.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectNone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSelectNone_LinkClicked);
            // 
            // linkLabelSelectAll
            // 
            resources.ApplyResources(this.linkLabelSelectAll, "linkLabelSelectAll");
            this.linkLabelSelectAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectAll.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelSelectAll.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectAll.Name = "linkLabelSelectAll";
            this.linkLabelSelectAll.TabStop = true;
            this.linkLabelSelectAll.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(70)))));
            this.linkLabelSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSelectAll_LinkClicked);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panelBottom.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackColor = System.Drawing.Color.Transparent;
            this.buttonNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonNext.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(69)))));
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonNext.MouseEnter += new System.EventHandler(this.buttonNext_mouseEnter);
            this.buttonNext.MouseLeave += new System.EventHandler(this.buttonNext_mouseLeave);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackColor = System.Drawing.Color.Transparent;
            this.buttonBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(69)))));
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.buttonBack.MouseEnter += new System.EventHandler(this.buttonBack_mouseEnter);
            this.buttonBack.MouseLeave += new System.EventHandler(this.buttonBack_mouseLeave);
            // 
            // FrmAddRemoveDialIns
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAddRemoveDialIns";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView listViewDialIns;
        private System.Windows.Forms.Label labelConferenceName;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private System.Windows.Forms.ComboBox comboBoxPrimaryDialIn;
        private System.Windows.Forms.Label labelPrimaryDialin;
        private System.Windows.Forms.Label labelSecondaryDialin;
        private System.Windows.Forms.ComboBox comboBoxSecondaryDialIn;
        private JalvotixButton buttonBack;
        private JalvotixButton buttonNext;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.LinkLabel linkLabelSelectAll;
        private System.Windows.Forms.Label labelPipeDivider1;
        private System.Windows.Forms.LinkLabel linkLabelSelectNone;
        private System.Windows.Forms.LinkLabel linkLabelSelectDefault;
        private System.Windows.Forms.Label labelPipeDivider2;
    }
}
