namespace com.nordelor.jalvotix.forms {
    partial class FrmConfAction {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfAction));
            this.labelConferenceName = new System.Windows.Forms.Label();
            this.labelSomeoneHasJoined = new System.Windows.Forms.Label();
            this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
            this.labelJoinTime = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonEnter = new JalvotixButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelConferenceName
            // 
            resources.ApplyResources(this.labelConferenceName, "labelConferenceName");
            this.labelConferenceName.BackColor = System.Drawing.Color.Transparent;
            this.labelConferenceName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelConferenceName.Name = "labelConferenceName";
            // 
            // labelSomeoneHasJoined
            // 
            resources.ApplyResources(this.labelSomeoneHasJoined, "labelSomeoneHasJoined");
            this.labelSomeoneHasJoined.BackColor = System.Drawing.Color.Transparent;
            this.labelSomeoneHasJoined.Name = "labelSomeoneHasJoined";
            // 
            // pictureBoxRing2Logo
            // 
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // labelJoinTime
            // 
            resources.ApplyResources(this.labelJoinTime, "labelJoinTime");
            this.labelJoinTime.AutoEllipsis = true;
            this.labelJoinTime.BackColor = System.Drawing.Color.Transparent;
            this.labelJoinTime.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelJoinTime.Name = "labelJoinTime";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::com.nordelor.jalvotix.Properties.Resources.CSA_icon;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // buttonEnter
            // 
            resources.ApplyResources(this.buttonEnter, "buttonEnter");
            this.buttonEnter.BackColor = System.Drawing.Color.FromArgb(255, 150, 0);
            this.buttonEnter.FlatAppearance.BorderSize = 0;
            this.buttonEnter.ForeColor = System.Drawing.Color.White;
            this.buttonEnter.Name = "buttonEnter";
            this.buttonEnter.UseVisualStyleBackColor = false;
            this.buttonEnter.Click += new System.EventHandler(this.buttonMonitor_Click);
            this.buttonEnter.MouseEnter += new System.EventHandler(this.buttonEnter_mouseEnter);
            this.buttonEnter.MouseLeave += new System.EventHandler(this.buttonEnter_mouseLeave);
            // 
            // FrmConfAction
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelJoinTime);
            this.Controls.Add(this.pictureBoxRing2Logo);
            this.Controls.Add(this.labelConferenceName);
            this.Controls.Add(this.buttonEnter);
            this.Controls.Add(this.labelSomeoneHasJoined);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConfAction";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmConfAction_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.FrmConfAction_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelConferenceName;
        private System.Windows.Forms.Label labelSomeoneHasJoined;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private System.Windows.Forms.Label labelJoinTime;
        private JalvotixButton buttonEnter;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
