using System.Drawing;
using System.Windows.Forms;

namespace EldeTix
{
    partial class CustomDialog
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
            this.labelMessage = new Label();
            this.listBoxPrerequisites = new ListBox();
            this.buttonInstall = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new Font("Segoe UI Light", 9.75F);
            this.labelMessage.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelMessage.Location = new System.Drawing.Point(15, 15);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(450, 40);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "The following components are required and will be downloaded and installed:";
            // 
            // listBoxPrerequisites
            // 
            this.listBoxPrerequisites.Font = new Font("Segoe UI Light", 9.75F);
            this.listBoxPrerequisites.Location = new System.Drawing.Point(15, 60);
            this.listBoxPrerequisites.Name = "listBoxPrerequisites";
            this.listBoxPrerequisites.SelectionMode = SelectionMode.None;
            this.listBoxPrerequisites.Size = new System.Drawing.Size(450, 80);
            this.listBoxPrerequisites.TabIndex = 1;
            // 
            // buttonInstall
            // 
            this.buttonInstall.Font = new Font("Segoe UI", 9.75F);
            this.buttonInstall.Location = new System.Drawing.Point(260, 155);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(100, 30);
            this.buttonInstall.TabIndex = 2;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Font = new Font("Segoe UI", 9.75F);
            this.buttonCancel.Location = new System.Drawing.Point(365, 155);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 30);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // CustomDialog
            // 
            this.AcceptButton = this.buttonInstall;
            this.CancelButton = this.buttonCancel;
            this.BackColor = Color.FromArgb(252, 252, 252);
            this.ClientSize = new System.Drawing.Size(480, 200);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.listBoxPrerequisites);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Required components";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private Label labelMessage;
        private ListBox listBoxPrerequisites;
        private Button buttonInstall;
        private Button buttonCancel;
    }
}
