namespace com.nordelor.jalvotix.forms
{
    partial class FrmLoginMisalin
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLoginMisalin));
            this.labelSignIn1 = new System.Windows.Forms.Label();
            this.labelLeader = new System.Windows.Forms.Label();
            this.textBoxLeaderCode = new System.Windows.Forms.TextBox();
            this.panelLogin1 = new System.Windows.Forms.Panel();
            this.pictureBoxGuest1 = new System.Windows.Forms.PictureBox();
            this.labelEmailRequired = new System.Windows.Forms.Label();
            this.buttonCloseSignIn = new JalvotixButton();
            this.pictureBoxMisalinLogoSignIn1 = new System.Windows.Forms.PictureBox();
            this.buttonNext = new JalvotixButton();
            this.labelMessage1 = new System.Windows.Forms.Label();
            this.panelBottomSignIn1 = new System.Windows.Forms.Panel();
            this.panelLoggingInProgress = new System.Windows.Forms.Panel();
            this.pictureBoxDotsLoading = new System.Windows.Forms.PictureBox();
            this.pictureBoxMisalinLogoSigningIn = new System.Windows.Forms.PictureBox();
            this.labelSigningIn = new System.Windows.Forms.Label();
            this.panelLoggedInGetStarted = new System.Windows.Forms.Panel();
            this.panelBottomWelcome = new System.Windows.Forms.Panel();
            this.buttonCloseWelcome = new JalvotixButton();
            this.labelWelcomeMessage = new System.Windows.Forms.Label();
            this.pictureBoxWelcome = new System.Windows.Forms.PictureBox();
            this.pictureBoxMisalinLogoWelcome = new System.Windows.Forms.PictureBox();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.panelSsoAutoProv = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonCloseSsoAutoProv = new JalvotixButton();
            this.labelActivationEmail = new System.Windows.Forms.Label();
            this.pictureBoxEmail3x = new System.Windows.Forms.PictureBox();
            this.pictureBoxMisaLinLogoSsoAutoProv = new System.Windows.Forms.PictureBox();
            this.panelLoggedInAskNumRes = new System.Windows.Forms.Panel();
            this.buttonAllow = new JalvotixButton();
            this.buttonCancel = new JalvotixButton();
            this.panelBottomNumRes = new System.Windows.Forms.Panel();
            this.linkLabelPrivacyPolicy = new System.Windows.Forms.LinkLabel();
            this.labelAlmostReady = new System.Windows.Forms.Label();
            this.panelLogin2a = new System.Windows.Forms.Panel();
            this.labelSignIn2a = new System.Windows.Forms.Label();
            this.labelEmailEntered = new System.Windows.Forms.Label();
            this.pictureBoxGuest2 = new System.Windows.Forms.PictureBox();
            this.linkForgotPassword = new System.Windows.Forms.LinkLabel();
            this.textBoxParticipantCode = new System.Windows.Forms.TextBox();
            this.labelPasswordRequired = new System.Windows.Forms.Label();
            this.labelParticipant = new System.Windows.Forms.Label();
            this.buttonSignIn = new JalvotixButton();
            this.buttonBack = new JalvotixButton();
            this.pictureBoxMisalinLogoSignIn2a = new System.Windows.Forms.PictureBox();
            this.labelMessage2a = new System.Windows.Forms.Label();
            this.panelBottomSignIn2a = new System.Windows.Forms.Panel();
            this.panelLogin2b = new System.Windows.Forms.Panel();
            this.webBrowserIdp = new System.Windows.Forms.WebBrowser();
            this.panelGetLoginMethodProgress = new System.Windows.Forms.Panel();
            this.pictureBoxDotsLoadingGetLoginMethod = new System.Windows.Forms.PictureBox();
            this.pictureBoxMisaLinLogoGetLoginMethod = new System.Windows.Forms.PictureBox();
            this.panelRedirectingToIdp = new System.Windows.Forms.Panel();
            this.labelRedirecting = new System.Windows.Forms.Label();
            this.pictureBoxDotsLoadingRedirectingToIdP = new System.Windows.Forms.PictureBox();
            this.pictureBoxMisaLinLogoRedirecting = new System.Windows.Forms.PictureBox();
            this.panelLogin1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGuest1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSignIn1)).BeginInit();
            this.panelLoggingInProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSigningIn)).BeginInit();
            this.panelLoggedInGetStarted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWelcome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoWelcome)).BeginInit();
            this.panelSsoAutoProv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmail3x)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoSsoAutoProv)).BeginInit();
            this.panelLoggedInAskNumRes.SuspendLayout();
            this.panelLogin2a.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGuest2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSignIn2a)).BeginInit();
            this.panelLogin2b.SuspendLayout();
            this.panelGetLoginMethodProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoadingGetLoginMethod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoGetLoginMethod)).BeginInit();
            this.panelRedirectingToIdp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoadingRedirectingToIdP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoRedirecting)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSignIn1
            // 
            resources.ApplyResources(this.labelSignIn1, "labelSignIn1");
            this.labelSignIn1.BackColor = System.Drawing.Color.Transparent;
            this.labelSignIn1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelSignIn1.Name = "labelSignIn1";
            // 
            // labelLeader
            // 
            resources.ApplyResources(this.labelLeader, "labelLeader");
            this.labelLeader.BackColor = System.Drawing.Color.Transparent;
            this.labelLeader.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.labelLeader.Name = "labelLeader";
            // 
            // textBoxLeaderCode
            // 
            this.textBoxLeaderCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxLeaderCode, "textBoxLeaderCode");
            this.textBoxLeaderCode.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.textBoxLeaderCode.Name = "textBoxLeaderCode";
            this.textBoxLeaderCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPressedEvent);
            // 
            // panelLogin1
            // 
            this.panelLogin1.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLogin1, "panelLogin1");
            this.panelLogin1.Controls.Add(this.labelSignIn1);
            this.panelLogin1.Controls.Add(this.pictureBoxGuest1);
            this.panelLogin1.Controls.Add(this.textBoxLeaderCode);
            this.panelLogin1.Controls.Add(this.labelEmailRequired);
            this.panelLogin1.Controls.Add(this.buttonCloseSignIn);
            this.panelLogin1.Controls.Add(this.pictureBoxMisalinLogoSignIn1);
            this.panelLogin1.Controls.Add(this.buttonNext);
            this.panelLogin1.Controls.Add(this.labelMessage1);
            this.panelLogin1.Controls.Add(this.labelLeader);
            this.panelLogin1.Controls.Add(this.panelBottomSignIn1);
            this.panelLogin1.Name = "panelLogin1";
            // 
            // pictureBoxGuest1
            // 
            this.pictureBoxGuest1.Image = global::com.nordelor.jalvotix.Properties.Resources.CSA_icon;
            resources.ApplyResources(this.pictureBoxGuest1, "pictureBoxGuest1");
            this.pictureBoxGuest1.Name = "pictureBoxGuest1";
            this.pictureBoxGuest1.TabStop = false;
            // 
            // labelEmailRequired
            // 
            resources.ApplyResources(this.labelEmailRequired, "labelEmailRequired");
            this.labelEmailRequired.BackColor = System.Drawing.Color.Transparent;
            this.labelEmailRequired.ForeColor = System.Drawing.Color.FromArgb(214, 32, 44);
            this.labelEmailRequired.Name = "labelEmailRequired";
            // 
            // buttonCloseSignIn
            // 
            resources.ApplyResources(this.buttonCloseSignIn, "buttonCloseSignIn");
            this.buttonCloseSignIn.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonCloseSignIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCloseSignIn.FlatAppearance.BorderSize = 0;
            this.buttonCloseSignIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseSignIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseSignIn.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonCloseSignIn.Name = "buttonCloseSignIn";
            this.buttonCloseSignIn.UseVisualStyleBackColor = false;
            this.buttonCloseSignIn.Click += new System.EventHandler(this.buttonCloseSignIn_Click);
            this.buttonCloseSignIn.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonCloseSignIn.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // pictureBoxMisalinLogoSignIn1
            // 
            resources.ApplyResources(this.pictureBoxMisalinLogoSignIn1, "pictureBoxMisalinLogoSignIn1");
            this.pictureBoxMisalinLogoSignIn1.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisalinLogoSignIn1.Name = "pictureBoxMisalinLogoSignIn1";
            this.pictureBoxMisalinLogoSignIn1.TabStop = false;
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonNext.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonNext.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonNext.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // labelMessage1
            // 
            resources.ApplyResources(this.labelMessage1, "labelMessage1");
            this.labelMessage1.BackColor = System.Drawing.Color.Transparent;
            this.labelMessage1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelMessage1.Name = "labelMessage1";
            // 
            // panelBottomSignIn1
            // 
            this.panelBottomSignIn1.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelBottomSignIn1.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottomSignIn1, "panelBottomSignIn1");
            this.panelBottomSignIn1.Name = "panelBottomSignIn1";
            // 
            // panelLoggingInProgress
            // 
            this.panelLoggingInProgress.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLoggingInProgress, "panelLoggingInProgress");
            this.panelLoggingInProgress.Controls.Add(this.pictureBoxDotsLoading);
            this.panelLoggingInProgress.Controls.Add(this.pictureBoxMisalinLogoSigningIn);
            this.panelLoggingInProgress.Controls.Add(this.labelSigningIn);
            this.panelLoggingInProgress.Name = "panelLoggingInProgress";
            // 
            // pictureBoxDotsLoading
            // 
            this.pictureBoxDotsLoading.Image = global::com.nordelor.jalvotix.Properties.Resources.dots_loading;
            resources.ApplyResources(this.pictureBoxDotsLoading, "pictureBoxDotsLoading");
            this.pictureBoxDotsLoading.Name = "pictureBoxDotsLoading";
            this.pictureBoxDotsLoading.TabStop = false;
            // 
            // pictureBoxMisalinLogoSigningIn
            // 
            resources.ApplyResources(this.pictureBoxMisalinLogoSigningIn, "pictureBoxMisalinLogoSigningIn");
            this.pictureBoxMisalinLogoSigningIn.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisalinLogoSigningIn.Name = "pictureBoxMisalinLogoSigningIn";
            this.pictureBoxMisalinLogoSigningIn.TabStop = false;
            // 
            // labelSigningIn
            // 
            resources.ApplyResources(this.labelSigningIn, "labelSigningIn");
            this.labelSigningIn.BackColor = System.Drawing.Color.Transparent;
            this.labelSigningIn.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelSigningIn.Name = "labelSigningIn";
            // 
            // panelLoggedInGetStarted
            // 
            this.panelLoggedInGetStarted.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLoggedInGetStarted, "panelLoggedInGetStarted");
            this.panelLoggedInGetStarted.Controls.Add(this.panelBottomWelcome);
            this.panelLoggedInGetStarted.Controls.Add(this.buttonCloseWelcome);
            this.panelLoggedInGetStarted.Controls.Add(this.labelWelcomeMessage);
            this.panelLoggedInGetStarted.Controls.Add(this.pictureBoxWelcome);
            this.panelLoggedInGetStarted.Controls.Add(this.pictureBoxMisalinLogoWelcome);
            this.panelLoggedInGetStarted.Controls.Add(this.labelWelcome);
            this.panelLoggedInGetStarted.Name = "panelLoggedInGetStarted";
            // 
            // panelBottomWelcome
            // 
            this.panelBottomWelcome.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelBottomWelcome.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottomWelcome, "panelBottomWelcome");
            this.panelBottomWelcome.Name = "panelBottomWelcome";
            // 
            // buttonCloseWelcome
            // 
            resources.ApplyResources(this.buttonCloseWelcome, "buttonCloseWelcome");
            this.buttonCloseWelcome.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.buttonCloseWelcome.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonCloseWelcome.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCloseWelcome.FlatAppearance.BorderSize = 0;
            this.buttonCloseWelcome.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseWelcome.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseWelcome.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonCloseWelcome.Name = "buttonCloseWelcome";
            this.buttonCloseWelcome.UseVisualStyleBackColor = false;
            this.buttonCloseWelcome.Click += new System.EventHandler(this.buttonCloseWelcome_Click);
            this.buttonCloseWelcome.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonCloseWelcome.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // labelWelcomeMessage
            // 
            resources.ApplyResources(this.labelWelcomeMessage, "labelWelcomeMessage");
            this.labelWelcomeMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelWelcomeMessage.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelWelcomeMessage.Name = "labelWelcomeMessage";
            // 
            // pictureBoxWelcome
            // 
            resources.ApplyResources(this.pictureBoxWelcome, "pictureBoxWelcome");
            this.pictureBoxWelcome.Image = global::com.nordelor.jalvotix.Properties.Resources.welcome_image;
            this.pictureBoxWelcome.Name = "pictureBoxWelcome";
            this.pictureBoxWelcome.TabStop = false;
            // 
            // pictureBoxMisalinLogoWelcome
            // 
            resources.ApplyResources(this.pictureBoxMisalinLogoWelcome, "pictureBoxMisalinLogoWelcome");
            this.pictureBoxMisalinLogoWelcome.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisalinLogoWelcome.Name = "pictureBoxMisalinLogoWelcome";
            this.pictureBoxMisalinLogoWelcome.TabStop = false;
            // 
            // labelWelcome
            // 
            resources.ApplyResources(this.labelWelcome, "labelWelcome");
            this.labelWelcome.BackColor = System.Drawing.Color.Transparent;
            this.labelWelcome.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelWelcome.Name = "labelWelcome";
            // 
            // panelSsoAutoProv
            // 
            this.panelSsoAutoProv.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelSsoAutoProv, "panelSsoAutoProv");
            this.panelSsoAutoProv.Controls.Add(this.panel2);
            this.panelSsoAutoProv.Controls.Add(this.buttonCloseSsoAutoProv);
            this.panelSsoAutoProv.Controls.Add(this.labelActivationEmail);
            this.panelSsoAutoProv.Controls.Add(this.pictureBoxEmail3x);
            this.panelSsoAutoProv.Controls.Add(this.pictureBoxMisaLinLogoSsoAutoProv);
            this.panelSsoAutoProv.Name = "panelSsoAutoProv";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panel2.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // buttonCloseSsoAutoProv
            // 
            resources.ApplyResources(this.buttonCloseSsoAutoProv, "buttonCloseSsoAutoProv");
            this.buttonCloseSsoAutoProv.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.buttonCloseSsoAutoProv.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonCloseSsoAutoProv.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCloseSsoAutoProv.FlatAppearance.BorderSize = 0;
            this.buttonCloseSsoAutoProv.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseSsoAutoProv.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonCloseSsoAutoProv.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonCloseSsoAutoProv.Name = "buttonCloseSsoAutoProv";
            this.buttonCloseSsoAutoProv.UseVisualStyleBackColor = false;
            this.buttonCloseSsoAutoProv.Click += new System.EventHandler(this.buttonCloseSsoAutoProv_Click);
            this.buttonCloseSsoAutoProv.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonCloseSsoAutoProv.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // labelActivationEmail
            // 
            resources.ApplyResources(this.labelActivationEmail, "labelActivationEmail");
            this.labelActivationEmail.BackColor = System.Drawing.Color.Transparent;
            this.labelActivationEmail.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelActivationEmail.Name = "labelActivationEmail";
            // 
            // pictureBoxEmail3x
            // 
            resources.ApplyResources(this.pictureBoxEmail3x, "pictureBoxEmail3x");
            this.pictureBoxEmail3x.Image = global::com.nordelor.jalvotix.Properties.Resources.email_icon_3x;
            this.pictureBoxEmail3x.Name = "pictureBoxEmail3x";
            this.pictureBoxEmail3x.TabStop = false;
            // 
            // pictureBoxMisaLinLogoSsoAutoProv
            // 
            resources.ApplyResources(this.pictureBoxMisaLinLogoSsoAutoProv, "pictureBoxMisaLinLogoSsoAutoProv");
            this.pictureBoxMisaLinLogoSsoAutoProv.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisaLinLogoSsoAutoProv.Name = "pictureBoxMisaLinLogoSsoAutoProv";
            this.pictureBoxMisaLinLogoSsoAutoProv.TabStop = false;
            // 
            // panelLoggedInAskNumRes
            // 
            this.panelLoggedInAskNumRes.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLoggedInAskNumRes, "panelLoggedInAskNumRes");
            this.panelLoggedInAskNumRes.Controls.Add(this.buttonAllow);
            this.panelLoggedInAskNumRes.Controls.Add(this.buttonCancel);
            this.panelLoggedInAskNumRes.Controls.Add(this.panelBottomNumRes);
            this.panelLoggedInAskNumRes.Controls.Add(this.linkLabelPrivacyPolicy);
            this.panelLoggedInAskNumRes.Controls.Add(this.labelAlmostReady);
            this.panelLoggedInAskNumRes.Name = "panelLoggedInAskNumRes";
            // 
            // buttonAllow
            // 
            resources.ApplyResources(this.buttonAllow, "buttonAllow");
            this.buttonAllow.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonAllow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAllow.FlatAppearance.BorderSize = 0;
            this.buttonAllow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonAllow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonAllow.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonAllow.Name = "buttonAllow";
            this.buttonAllow.UseVisualStyleBackColor = false;
            this.buttonAllow.Click += new System.EventHandler(this.buttonAllow_Click);
            this.buttonAllow.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonAllow.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // panelBottomNumRes
            // 
            this.panelBottomNumRes.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelBottomNumRes.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottomNumRes, "panelBottomNumRes");
            this.panelBottomNumRes.Name = "panelBottomNumRes";
            // 
            // linkLabelPrivacyPolicy
            // 
            resources.ApplyResources(this.linkLabelPrivacyPolicy, "linkLabelPrivacyPolicy");
            this.linkLabelPrivacyPolicy.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelPrivacyPolicy.LinkColor = System.Drawing.Color.FromArgb(40, 120, 0);
            this.linkLabelPrivacyPolicy.Name = "linkLabelPrivacyPolicy";
            this.linkLabelPrivacyPolicy.TabStop = true;
            this.linkLabelPrivacyPolicy.UseCompatibleTextRendering = true;
            this.linkLabelPrivacyPolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPrivacyPolicy_LinkClicked);
            // 
            // labelAlmostReady
            // 
            resources.ApplyResources(this.labelAlmostReady, "labelAlmostReady");
            this.labelAlmostReady.BackColor = System.Drawing.Color.Transparent;
            this.labelAlmostReady.Name = "labelAlmostReady";
            // 
            // panelLogin2a
            // 
            this.panelLogin2a.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLogin2a, "panelLogin2a");
            this.panelLogin2a.Controls.Add(this.labelSignIn2a);
            this.panelLogin2a.Controls.Add(this.labelEmailEntered);
            this.panelLogin2a.Controls.Add(this.pictureBoxGuest2);
            this.panelLogin2a.Controls.Add(this.linkForgotPassword);
            this.panelLogin2a.Controls.Add(this.textBoxParticipantCode);
            this.panelLogin2a.Controls.Add(this.labelPasswordRequired);
            this.panelLogin2a.Controls.Add(this.labelParticipant);
            this.panelLogin2a.Controls.Add(this.buttonSignIn);
            this.panelLogin2a.Controls.Add(this.buttonBack);
            this.panelLogin2a.Controls.Add(this.pictureBoxMisalinLogoSignIn2a);
            this.panelLogin2a.Controls.Add(this.labelMessage2a);
            this.panelLogin2a.Controls.Add(this.panelBottomSignIn2a);
            this.panelLogin2a.Name = "panelLogin2a";
            // 
            // labelSignIn2a
            // 
            resources.ApplyResources(this.labelSignIn2a, "labelSignIn2a");
            this.labelSignIn2a.BackColor = System.Drawing.Color.Transparent;
            this.labelSignIn2a.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelSignIn2a.Name = "labelSignIn2a";
            // 
            // labelEmailEntered
            // 
            resources.ApplyResources(this.labelEmailEntered, "labelEmailEntered");
            this.labelEmailEntered.BackColor = System.Drawing.Color.Transparent;
            this.labelEmailEntered.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelEmailEntered.Name = "labelEmailEntered";
            // 
            // pictureBoxGuest2
            // 
            this.pictureBoxGuest2.Image = global::com.nordelor.jalvotix.Properties.Resources.CSA_icon;
            resources.ApplyResources(this.pictureBoxGuest2, "pictureBoxGuest2");
            this.pictureBoxGuest2.Name = "pictureBoxGuest2";
            this.pictureBoxGuest2.TabStop = false;
            // 
            // linkForgotPassword
            // 
            resources.ApplyResources(this.linkForgotPassword, "linkForgotPassword");
            this.linkForgotPassword.BackColor = System.Drawing.Color.Transparent;
            this.linkForgotPassword.DisabledLinkColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.linkForgotPassword.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkForgotPassword.LinkColor = System.Drawing.Color.FromArgb(46, 153, 206);
            this.linkForgotPassword.Name = "linkForgotPassword";
            this.linkForgotPassword.TabStop = true;
            this.linkForgotPassword.VisitedLinkColor = System.Drawing.Color.FromArgb(46, 153, 206);
            this.linkForgotPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkForgotPassword_LinkClicked);
            // 
            // textBoxParticipantCode
            // 
            this.textBoxParticipantCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxParticipantCode, "textBoxParticipantCode");
            this.textBoxParticipantCode.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.textBoxParticipantCode.Name = "textBoxParticipantCode";
            this.textBoxParticipantCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPressedEvent);
            // 
            // labelPasswordRequired
            // 
            resources.ApplyResources(this.labelPasswordRequired, "labelPasswordRequired");
            this.labelPasswordRequired.BackColor = System.Drawing.Color.Transparent;
            this.labelPasswordRequired.ForeColor = System.Drawing.Color.FromArgb(214, 32, 44);
            this.labelPasswordRequired.Name = "labelPasswordRequired";
            // 
            // labelParticipant
            // 
            resources.ApplyResources(this.labelParticipant, "labelParticipant");
            this.labelParticipant.BackColor = System.Drawing.Color.Transparent;
            this.labelParticipant.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.labelParticipant.Name = "labelParticipant";
            // 
            // buttonSignIn
            // 
            resources.ApplyResources(this.buttonSignIn, "buttonSignIn");
            this.buttonSignIn.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonSignIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSignIn.FlatAppearance.BorderSize = 0;
            this.buttonSignIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonSignIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonSignIn.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonSignIn.Name = "buttonSignIn";
            this.buttonSignIn.UseVisualStyleBackColor = false;
            this.buttonSignIn.Click += new System.EventHandler(this.buttonSignIn_Click);
            this.buttonSignIn.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonSignIn.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.buttonBack.MouseEnter += new System.EventHandler(this.button_Hover);
            this.buttonBack.MouseLeave += new System.EventHandler(this.button_Leave);
            // 
            // pictureBoxMisalinLogoSignIn2a
            // 
            resources.ApplyResources(this.pictureBoxMisalinLogoSignIn2a, "pictureBoxMisalinLogoSignIn2a");
            this.pictureBoxMisalinLogoSignIn2a.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisalinLogoSignIn2a.Name = "pictureBoxMisalinLogoSignIn2a";
            this.pictureBoxMisalinLogoSignIn2a.TabStop = false;
            // 
            // labelMessage2a
            // 
            resources.ApplyResources(this.labelMessage2a, "labelMessage2a");
            this.labelMessage2a.BackColor = System.Drawing.Color.Transparent;
            this.labelMessage2a.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelMessage2a.Name = "labelMessage2a";
            // 
            // panelBottomSignIn2a
            // 
            this.panelBottomSignIn2a.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelBottomSignIn2a.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottomSignIn2a, "panelBottomSignIn2a");
            this.panelBottomSignIn2a.Name = "panelBottomSignIn2a";
            // 
            // panelLogin2b
            // 
            this.panelLogin2b.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelLogin2b, "panelLogin2b");
            this.panelLogin2b.Controls.Add(this.webBrowserIdp);
            this.panelLogin2b.Name = "panelLogin2b";
            // 
            // webBrowserIdp
            // 
            this.webBrowserIdp.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowserIdp, "webBrowserIdp");
            this.webBrowserIdp.Name = "webBrowserIdp";
            // 
            // panelGetLoginMethodProgress
            // 
            this.panelGetLoginMethodProgress.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelGetLoginMethodProgress, "panelGetLoginMethodProgress");
            this.panelGetLoginMethodProgress.Controls.Add(this.pictureBoxDotsLoadingGetLoginMethod);
            this.panelGetLoginMethodProgress.Controls.Add(this.pictureBoxMisaLinLogoGetLoginMethod);
            this.panelGetLoginMethodProgress.Name = "panelGetLoginMethodProgress";
            // 
            // pictureBoxDotsLoadingGetLoginMethod
            // 
            this.pictureBoxDotsLoadingGetLoginMethod.Image = global::com.nordelor.jalvotix.Properties.Resources.dots_loading;
            resources.ApplyResources(this.pictureBoxDotsLoadingGetLoginMethod, "pictureBoxDotsLoadingGetLoginMethod");
            this.pictureBoxDotsLoadingGetLoginMethod.Name = "pictureBoxDotsLoadingGetLoginMethod";
            this.pictureBoxDotsLoadingGetLoginMethod.TabStop = false;
            // 
            // pictureBoxMisaLinLogoGetLoginMethod
            // 
            resources.ApplyResources(this.pictureBoxMisaLinLogoGetLoginMethod, "pictureBoxMisaLinLogoGetLoginMethod");
            this.pictureBoxMisaLinLogoGetLoginMethod.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisaLinLogoGetLoginMethod.Name = "pictureBoxMisaLinLogoGetLoginMethod";
            this.pictureBoxMisaLinLogoGetLoginMethod.TabStop = false;
            // 
            // panelRedirectingToIdp
            // 
            this.panelRedirectingToIdp.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            resources.ApplyResources(this.panelRedirectingToIdp, "panelRedirectingToIdp");
            this.panelRedirectingToIdp.Controls.Add(this.labelRedirecting);
            this.panelRedirectingToIdp.Controls.Add(this.pictureBoxDotsLoadingRedirectingToIdP);
            this.panelRedirectingToIdp.Controls.Add(this.pictureBoxMisaLinLogoRedirecting);
            this.panelRedirectingToIdp.Name = "panelRedirectingToIdp";
            // 
            // labelRedirecting
            // 
            resources.ApplyResources(this.labelRedirecting, "labelRedirecting");
            this.labelRedirecting.BackColor = System.Drawing.Color.Transparent;
            this.labelRedirecting.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelRedirecting.Name = "labelRedirecting";
            // 
            // pictureBoxDotsLoadingRedirectingToIdP
            // 
            this.pictureBoxDotsLoadingRedirectingToIdP.Image = global::com.nordelor.jalvotix.Properties.Resources.dots_loading;
            resources.ApplyResources(this.pictureBoxDotsLoadingRedirectingToIdP, "pictureBoxDotsLoadingRedirectingToIdP");
            this.pictureBoxDotsLoadingRedirectingToIdP.Name = "pictureBoxDotsLoadingRedirectingToIdP";
            this.pictureBoxDotsLoadingRedirectingToIdP.TabStop = false;
            // 
            // pictureBoxMisaLinLogoRedirecting
            // 
            resources.ApplyResources(this.pictureBoxMisaLinLogoRedirecting, "pictureBoxMisaLinLogoRedirecting");
            this.pictureBoxMisaLinLogoRedirecting.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxMisaLinLogoRedirecting.Name = "pictureBoxMisaLinLogoRedirecting";
            this.pictureBoxMisaLinLogoRedirecting.TabStop = false;
            // 
            // FrmLoginMisalin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSsoAutoProv);
            this.Controls.Add(this.panelRedirectingToIdp);
            this.Controls.Add(this.panelLoggedInGetStarted);
            this.Controls.Add(this.panelLogin2b);
            this.Controls.Add(this.panelGetLoginMethodProgress);
            this.Controls.Add(this.panelLogin2a);
            this.Controls.Add(this.panelLoggedInAskNumRes);
            this.Controls.Add(this.panelLoggingInProgress);
            this.Controls.Add(this.panelLogin1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmLoginMisalin";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmLoginMisalin_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmLoginMisalin_FormClosed);
            this.panelLogin1.ResumeLayout(false);
            this.panelLogin1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGuest1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSignIn1)).EndInit();
            this.panelLoggingInProgress.ResumeLayout(false);
            this.panelLoggingInProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSigningIn)).EndInit();
            this.panelLoggedInGetStarted.ResumeLayout(false);
            this.panelLoggedInGetStarted.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWelcome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoWelcome)).EndInit();
            this.panelSsoAutoProv.ResumeLayout(false);
            this.panelSsoAutoProv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmail3x)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoSsoAutoProv)).EndInit();
            this.panelLoggedInAskNumRes.ResumeLayout(false);
            this.panelLoggedInAskNumRes.PerformLayout();
            this.panelLogin2a.ResumeLayout(false);
            this.panelLogin2a.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGuest2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisalinLogoSignIn2a)).EndInit();
            this.panelLogin2b.ResumeLayout(false);
            this.panelGetLoginMethodProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoadingGetLoginMethod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoGetLoginMethod)).EndInit();
            this.panelRedirectingToIdp.ResumeLayout(false);
            this.panelRedirectingToIdp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDotsLoadingRedirectingToIdP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMisaLinLogoRedirecting)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelSignIn1;
        private System.Windows.Forms.Label labelLeader;
        private System.Windows.Forms.TextBox textBoxLeaderCode;
        private System.Windows.Forms.Panel panelLogin1;
        private System.Windows.Forms.Panel panelLoggingInProgress;
        private System.Windows.Forms.Label labelSigningIn;
        private System.Windows.Forms.Panel panelLoggedInGetStarted;
        private System.Windows.Forms.Label labelWelcome;
        private System.Windows.Forms.Panel panelLoggedInAskNumRes;
        private System.Windows.Forms.LinkLabel linkLabelPrivacyPolicy;
        private System.Windows.Forms.Label labelAlmostReady;
        private System.Windows.Forms.Label labelMessage1;
        private System.Windows.Forms.PictureBox pictureBoxMisalinLogoSignIn1;
        private JalvotixButton buttonCloseSignIn;
        private System.Windows.Forms.Panel panelBottomSignIn1;
        private System.Windows.Forms.Label labelEmailRequired;
        private System.Windows.Forms.PictureBox pictureBoxMisalinLogoSigningIn;
        private System.Windows.Forms.PictureBox pictureBoxDotsLoading;
        private System.Windows.Forms.PictureBox pictureBoxMisalinLogoWelcome;
        private System.Windows.Forms.PictureBox pictureBoxWelcome;
        private System.Windows.Forms.Label labelWelcomeMessage;
        private System.Windows.Forms.Panel panelBottomWelcome;
        private JalvotixButton buttonCloseWelcome;
        private JalvotixButton buttonCancel;
        private System.Windows.Forms.Panel panelBottomNumRes;
        private JalvotixButton buttonAllow;
        private System.Windows.Forms.Panel panelLogin2a;
        private JalvotixButton buttonBack;
        private System.Windows.Forms.PictureBox pictureBoxMisalinLogoSignIn2a;
        private System.Windows.Forms.Label labelMessage2a;
        private System.Windows.Forms.Label labelSignIn2a;
        private System.Windows.Forms.Panel panelBottomSignIn2a;
        private JalvotixButton buttonNext;
        private JalvotixButton buttonSignIn;
        private System.Windows.Forms.LinkLabel linkForgotPassword;
        private System.Windows.Forms.TextBox textBoxParticipantCode;
        private System.Windows.Forms.Label labelPasswordRequired;
        private System.Windows.Forms.Label labelParticipant;
        private System.Windows.Forms.PictureBox pictureBoxGuest1;
        private System.Windows.Forms.PictureBox pictureBoxGuest2;
        private System.Windows.Forms.Label labelEmailEntered;
        private System.Windows.Forms.Panel panelLogin2b;
        private System.Windows.Forms.WebBrowser webBrowserIdp;
        private System.Windows.Forms.Panel panelGetLoginMethodProgress;
        private System.Windows.Forms.PictureBox pictureBoxDotsLoadingGetLoginMethod;
        private System.Windows.Forms.PictureBox pictureBoxMisaLinLogoGetLoginMethod;
        private System.Windows.Forms.Panel panelRedirectingToIdp;
        private System.Windows.Forms.PictureBox pictureBoxDotsLoadingRedirectingToIdP;
        private System.Windows.Forms.PictureBox pictureBoxMisaLinLogoRedirecting;
        private System.Windows.Forms.Label labelRedirecting;
        private System.Windows.Forms.Panel panelSsoAutoProv;
        private System.Windows.Forms.Panel panel2;
        private JalvotixButton buttonCloseSsoAutoProv;
        private System.Windows.Forms.Label labelActivationEmail;
        private System.Windows.Forms.PictureBox pictureBoxEmail3x;
        private System.Windows.Forms.PictureBox pictureBoxMisaLinLogoSsoAutoProv;
    }
}
