namespace com.nordelor.jalvotix.forms {
    partial class FrmEditSubject {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEditSubject));
            this.labelLabel = new System.Windows.Forms.Label();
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
            // textBoxLabel
            // 
            resources.ApplyResources(this.textBoxLabel, "textBoxLabel");
            this.textBoxLabel.Name = "textBoxLabel";
            // 
            // pictureBoxWallpaper
            // 
            resources.ApplyResources(this.pictureBoxWallpaper, "pictureBoxWallpaper");
            this.pictureBoxWallpaper.Image = global::com.nordelor.jalvotix.Properties.Resources.smaller_bg_main_image;
            this.pictureBoxWallpaper.Name = "pictureBoxWallpaper";
            this.pictureBoxWallpaper.TabStop = false;
            // 
            // pictureBoxRing2Logo
            // 
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.cancel_small;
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
            this.buttonDone.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.done_small;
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
            // FrmEditSubject
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDone);
            this.Controls.Add(this.pictureBoxRing2Logo);
            this.Controls.Add(this.textBoxLabel);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.pictureBoxWallpaper);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEditSubject";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWallpaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelLabel;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.PictureBox pictureBoxWallpaper;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private JalvotixButton buttonCancel;
        private JalvotixButton buttonDone;
    }
}
