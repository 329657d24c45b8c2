/*
 * Runs a sign-in dialog that swaps between full-size panels inside one fixed window: an email
 * panel, a password panel, progress panels, an embedded browser for an identity provider, and
 * panels shown after login. After the email is entered, OrionAdaptor.GetLoginMethod is called and
 * the form waits for the GetLoginMethodUpdated event. Its handler moves onto the UI thread and
 * picks the password panel for "MisaLin" or the browser flow for "SAML2". In the browser flow,
 * idpFlowState moves from PRE_IDP to IDP_PAGE to POST_IDP as navigations leave and return to the
 * form's own host, and UiActions.LoginWithLoginGuid takes over once OrionAdaptor recognises the
 * success redirect. Other code drives the form through UpdateLoginFormState, InitialiseLoginForm
 * and UpdateLogoutFormMessageAndMode, and currentPanel decides both what Enter does and whether
 * the form counts as a login or a logout form.
 */
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Web;

namespace com.nordelor.jalvotix.forms
{
    partial class FrmLoginMisalin : Form
    {
        /// <summary>
        /// P/Invoke into WinINet, used only by endBrowserSession with a null handle and no buffer.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// WinINet option number for ending the browser session; it is passed with a zero handle,
        /// so it applies process-wide rather than to one connection.
        /// </summary>
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;
        /// <summary>
        /// Compared with the start of Uri.Host, not searched for anywhere in the URL; both
        /// constants are lower-cased before comparing.
        /// </summary>
        private const string IDP_FLOW_IN_OUR_DOMAIN_URL_CONTAINS = "orion";
        private const string IDP_FLOW_IN_OUR_DOMAIN_HOST_DOMAIN_CONTAINS = ".misalin.com";

        /// <summary>
        /// Modes passed in by callers of UpdateLogoutFormMessageAndMode; SetLogoutFormMode switches
        /// panels for JustLoggedIn, StillLoggedIn, LoggingOut and SsoAutoProvInProgress, and only
        /// logs for Pending and Unchanged.
        /// </summary>
        internal enum FormMode
        {
            Pending, JustLoggedIn, StillLoggedIn, Unchanged, LoggingOut, SsoAutoProvInProgress
        }

        /// <summary>
        /// The panel last passed successfully to MakeCurrentPanel; null until the constructor shows
        /// panelLogin1, and read by isLoginPanelShowing, ProcessCmdKey and keyPressedEvent to
        /// decide behaviour.
        /// </summary>
        private Panel currentPanel;
        /// <summary>
        /// Position in the identity-provider browser flow; loginMethodSAML2 resets it to PRE_IDP
        /// before each navigation, and only processBrowserNavigation moves it forward.
        /// </summary>
        private IdpFlowState idpFlowState;

        /// <summary>
        /// True while one of the five sign-in or sign-in progress panels is current; it is always
        /// the exact opposite of IsFrmLogout.
        /// </summary>
        internal bool IsFrmLogin
        {
            get
            {
                return isLoginPanelShowing();
            }
        }

        /// <summary>
        /// True for every other panel, including panelLogin2b with the embedded browser, the
        /// post-login panels and panelSsoAutoProv, and also while currentPanel is still null.
        /// </summary>
        internal bool IsFrmLogout
        {
            get
            {
                return !isLoginPanelShowing();
            }
        }

        /// <summary>
        /// Compares references against a fixed list of five panels; panelLogin2b, the
        /// embedded-browser panel, is not in the list.
        /// </summary>
        private bool isLoginPanelShowing()
        {
            bool isShowing = false;
            if (this.currentPanel == this.panelLogin1 ||
                this.currentPanel == this.panelLogin2a ||
                this.currentPanel == this.panelLoggingInProgress ||
                this.currentPanel == this.panelGetLoginMethodProgress ||
                this.currentPanel == this.panelRedirectingToIdp)
            {
                isShowing = true;
            }
            return isShowing;
        }

        /// <summary>
        /// Captured from labelMessage1's designer colour in the constructor and used as the neutral
        /// colour that reset and validation code restore after highlighting.
        /// </summary>
        private Color originalTextColor = Color.Empty;

        /// <summary>
        /// Order matters here. The UI culture is set before InitializeComponent so that
        /// ApplyResources loads localised text and sizes. Runtime layout runs only after the
        /// controls exist, and originalTextColor is read before any reset code uses it. FormClosing
        /// removes the GetLoginMethodUpdated subscription made here.
        /// </summary>
        public FrmLoginMisalin()
        {
            Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            FormUtils.MakeButtonsBorderTransparent(Controls);
            this.originalTextColor = this.labelMessage1.ForeColor;
            // Stacks every panel at the origin, so MakeCurrentPanel only has to toggle visibility
            // and resize the client area.
            initialiseMultiPanelLayout();
            RepositionControlsAtRuntime();
            InsertPrivacyPolicyLink();
            initLoginByEmail();
            GetLoginMethodResult.Helper.GetLoginMethodUpdated += GetLoginMethodCallback;
            subscribeToIdpBrowserNavigationEvents();
            // Showing panelLogin1 also sets currentPanel, so Enter handling works from the first
            // keystroke.
            MakeCurrentPanel(panelLogin1);
            this.textBoxLeaderCode.Focus();
        }

        /// <summary>
        /// Places the validation labels, the forgot-password link and the wizard buttons after
        /// localised sizes have been applied. Each AdjustRuntimeHeight call comes before the
        /// CentreControl call for the same label, so centring acts on the adjusted height.
        /// </summary>
        private void RepositionControlsAtRuntime()
        {
            FormUtils.RightAlignControlAtRuntime(this.labelEmailRequired, this.textBoxLeaderCode);
            FormUtils.RightAlignControlAtRuntime(this.labelPasswordRequired, this.textBoxParticipantCode);
            FormUtils.RightAlignControlAtRuntime(this.linkForgotPassword, this.textBoxParticipantCode);

            // In each pair the rightmost button is placed first and then passed as the second
            // argument to ReduceButtonDistance, so each pair keeps this order.
            FormUtils.setPositionForRightmostButtonInWizardBar(panelLogin1, buttonNext);
            FormUtils.ReduceButtonDistance(buttonCloseSignIn, buttonNext);

            FormUtils.setPositionForRightmostButtonInWizardBar(panelLogin2a, buttonSignIn);
            FormUtils.ReduceButtonDistance(buttonBack, buttonSignIn);

            FormUtils.setPositionForRightmostButtonInWizardBar(panelLoggedInAskNumRes, buttonAllow);
            FormUtils.ReduceButtonDistance(buttonCancel, buttonAllow);

            FormUtils.setPositionForRightmostButtonInWizardBar(panelSsoAutoProv, buttonCloseSsoAutoProv);

            FormUtils.setPositionForRightmostButtonInWizardBar(panelLoggedInGetStarted, buttonCloseWelcome);

            FormUtils.AdjustRuntimeHeight(labelRedirecting);
            FormUtils.CentreControl(panelRedirectingToIdp, labelRedirecting);

            FormUtils.AdjustRuntimeHeight(labelActivationEmail);
            FormUtils.CentreControl(panelSsoAutoProv, labelActivationEmail);

            FormUtils.AdjustRuntimeHeight(labelWelcome);
            FormUtils.AdjustRuntimeHeight(labelWelcomeMessage);
            FormUtils.CentreControl(panelLoggedInGetStarted, labelWelcomeMessage);
        }

        /// <summary>
        /// Clears the link areas set by the designer, then adds a clickable area for the localised
        /// privacy-policy text. The link target is looked up only when clicked, in
        /// linkLabelPrivacyPolicy_LinkClicked.
        /// </summary>
        private void InsertPrivacyPolicyLink()
        {
            this.linkLabelPrivacyPolicy.Links.Clear();
            string localizedValue = UtilsUI.GetLocalizedValue("DEFAULT_PRIVACY_POLICY_CLICKABLE_TEXT");
            FormUtils.AddClickableText(this.linkLabelPrivacyPolicy, localizedValue, UtilsUI.GetLocalizedValue("PRIVACY_POLICY_LINK_NAME"));

            FormUtils.AdjustRuntimeHeight(linkLabelPrivacyPolicy);
            FormUtils.CentreControl(panelLoggedInAskNumRes, linkLabelPrivacyPolicy);
        }

        /// <summary>
        /// Called from the constructor and again by ensureIdpBrowserAvailable for a replacement
        /// browser, so each WebBrowser instance is subscribed once; FormClosing unsubscribes.
        /// </summary>
        private void subscribeToIdpBrowserNavigationEvents()
        {
            this.webBrowserIdp.Navigating += webBrowserIdp_Navigating;
            this.webBrowserIdp.Navigated += webBrowserIdp_Navigated;
        }

        /// <summary>
        /// Casts every top-level control to Panel, so a non-Panel control added directly to the
        /// form would throw InvalidCastException here and in MakeCurrentPanel. Child picture boxes
        /// and labels are made transparent so the panel background shows through.
        /// </summary>
        private void initialiseMultiPanelLayout()
        {
            foreach (Panel ctrl in this.Controls)
            {
                ctrl.Location = new Point(0, 0);
                foreach (Control ctrl2 in ctrl.Controls)
                {
                    if (ctrl2 is PictureBox || ctrl2 is Label || ctrl2 is LinkLabel)
                    {
                        ctrl2.BackColor = Color.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Resizes the window to the chosen panel and shows only that panel among the form's
        /// panels. A null p makes p.Size throw; the exception is logged with "[null]", and the
        /// previous panel stays visible and current.
        /// </summary>
        internal void MakeCurrentPanel(Panel p)
        {
            string message = "[null]";
            if (p != null)
            {
                message = p.Name;
            }
            try
            {
                this.ClientSize = p.Size;
                foreach (Panel panel2 in this.Controls)
                {
                    if (p == panel2)
                    {
                        panel2.Visible = true;
                    }
                    else
                    {
                        panel2.Visible = false;
                    }
                }
                this.currentPanel = p;
                Logger.Log("The current panel is now " + this.currentPanel.Name);
            }
            catch (Exception exception)
            {
                Logger.LogException("Caught exception when trying to show panel " + message, exception);
            }
        }

        /// <summary>
        /// Masks the password box, caps both boxes at Constants.MAX_EMAIL_PW_LENGTH_CHARS, and
        /// replaces the designer's link colours with brand colours. Any exception is logged and
        /// construction carries on.
        /// </summary>
        private void initLoginByEmail()
        {
            try
            {
                this.textBoxParticipantCode.PasswordChar = '*';
                this.textBoxLeaderCode.MaxLength = Constants.MAX_EMAIL_PW_LENGTH_CHARS;
                this.textBoxParticipantCode.MaxLength = Constants.MAX_EMAIL_PW_LENGTH_CHARS;
                this.linkForgotPassword.ActiveLinkColor = BrandConstants.LOGIN_MESSAGE_FORGOT_PASSWORD;
                this.linkForgotPassword.DisabledLinkColor = BrandConstants.LOGIN_MESSAGE_FORGOT_PASSWORD;

                resetEmailPanel();
                resetPasswordPanel();
            }
            catch (Exception exception)
            {
                Logger.LogException("Caught exception when initialising login mode, stack trace follows:", exception);
            }
        }

        /// <summary>
        /// Clears the email panel's message and error highlighting but keeps the typed email in
        /// textBoxLeaderCode.
        /// </summary>
        private void resetEmailPanel()
        {
            FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage1, string.Empty);
            labelMessage1.ForeColor = originalTextColor;
            labelLeader.ForeColor = originalTextColor;
            labelEmailRequired.Visible = false;
        }

        /// <summary>
        /// Does the same for the password panel and also empties the password box, so every return
        /// to that panel starts without a password.
        /// </summary>
        private void resetPasswordPanel()
        {
            FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage2a, string.Empty);
            labelMessage2a.ForeColor = originalTextColor;
            labelParticipant.ForeColor = originalTextColor;
            labelPasswordRequired.Visible = false;
            textBoxParticipantCode.Text = string.Empty;
        }

        /// <summary>
        /// Copies the raw typed text into labelEmailEntered for the password panel, then validates
        /// a copy with spaces removed and URL-encoded. Only emptiness is checked: "  " fails, while
        /// "a b" passes as "ab". GetLoginMethod receives the unmodified textBoxLeaderCode.Text.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            labelEmailEntered.Text = textBoxLeaderCode.Text;
            FormUtils.CentreControl(panelLogin2a, labelEmailEntered);

            bool isEmailValid = true;

            string email = textBoxLeaderCode.Text;
            email = email.Replace(" ", string.Empty);
            email = HttpUtility.UrlEncode(email);

            if (string.IsNullOrEmpty(email))
            {
                isEmailValid = false;
                textBoxLeaderCode.Focus();
            }

            labelEmailRequired.Visible = string.IsNullOrEmpty(email);
            labelLeader.ForeColor = emailPasswordCaptionColor(email);

            if (isEmailValid)
            {
                Logger.Log("The email field was not blank, so now calling getLoginMethod");
                // Nothing here leaves the progress panel; processGetLoginMethodCallBack picks the
                // next panel when the event arrives.
                MakeCurrentPanel(panelGetLoginMethodProgress);
                OrionAdaptor.GetLoginMethod(textBoxLeaderCode.Text);
            }
            else
            {
                Logger.Log("The email field was blank, so clearing message and leaving frmLoginMisaLin open on email panel");
                UpdateLoginFormState(string.Empty, Color.Empty, false);
            }

            // UpdateLoginFormState in the blank branch resets labelLeader to the neutral colour,
            // so the caption colour is applied again here to keep the empty-email highlight.
            this.labelLeader.ForeColor = emailPasswordCaptionColor(email);
        }

        /// <summary>
        /// The event may be raised off the UI thread. Invoke runs processGetLoginMethodCallBack
        /// synchronously on the UI thread; when no marshalling is needed, it runs directly and a
        /// warning is logged.
        /// </summary>
        public void GetLoginMethodCallback(object sender, EventArgs e)
        {
            bool isInvokeRequired = this.InvokeRequired;
            Logger.Log("login form received callback, loginMethod=" + OrionAdaptor.LoginMethod + ", isFormInvokeRequired=" + isInvokeRequired);
            if (isInvokeRequired)
            {
                base.Invoke(new MethodInvoker(processGetLoginMethodCallBack));
            }
            else
            {
                Logger.LogWarning("isFormInvokeRequired==false, which is unexpected");
                processGetLoginMethodCallBack();
            }
        }

        /// <summary>
        /// Branches on OrionAdaptor.LoginMethod with exact, case-sensitive matching. Any other
        /// value, including null, shows the localised server-error message on the email panel. In
        /// every case the submission is then reported with its outcome.
        /// </summary>
        private void processGetLoginMethodCallBack()
        {
            Logger.Log("processGetLoginMethodCallBack started");
            string loginMethod = OrionAdaptor.LoginMethod;
            bool isSuccess = false;
            switch (loginMethod)
            {
                case "MisaLin":
                    isSuccess = true;
                    loginMethodMisaLin();
                    break;

                case "SAML2":
                    isSuccess = true;
                    loginMethodSAML2();
                    break;

                default:
                    isSuccess = false;
                    Logger.LogWarning("loginMethod=" + loginMethod + ", so unable to continue login");
                    UpdateLoginFormState(UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_SERVER_ERROR"), Color.Empty, false);
                    break;
            }

            trackEmailSubmitted(isSuccess);
        }

        /// <summary>
        /// Reports the email stored in OrionAdaptor.LoginEmail, not the text-box contents, with the
        /// method and the success flag converted by AnalyticsAdaptor.BoolToString.
        /// </summary>
        private static void trackEmailSubmitted(bool isSuccess)
        {
            string emailEntered = OrionAdaptor.LoginEmail;
            string loginMethod = OrionAdaptor.LoginMethod;
            string successString = AnalyticsAdaptor.BoolToString(isSuccess);
            var eventDetails = new Dictionary<string, string>
            {
                {"email", emailEntered },
                {"signInMethod", loginMethod },
                {"success", successString }
            };
            AnalyticsAdaptor.Track("Email Submitted", eventDetails);
        }

        private void loginMethodMisaLin()
        {
            Logger.Log("loginMethodMisaLin started");
            resetPasswordPanel();
            MakeCurrentPanel(panelLogin2a);
            textBoxParticipantCode.Focus();
        }

        /// <summary>
        /// Builds a form POST: the sign-in URL and body come from OrionAdaptor, and the header line
        /// declares the body as form-encoded. The session is ended and idpFlowState set to PRE_IDP
        /// before Navigate, so the first navigation to a foreign host switches to the browser
        /// panel.
        /// </summary>
        private void loginMethodSAML2()
        {
            Logger.Log("loginMethodSAML2 started");
            resetPasswordPanel();

            var idpRedirectUrl = OrionAdaptor.Saml2SignInUrl();
            var targetFrameName = string.Empty;
            var postData = OrionAdaptor.Saml2SignInPostData();
            string additionalHeaders = "Content-Type: application/x-www-form-urlencoded" + Environment.NewLine;

            // Covers a browser that FormClosing has already disposed and set to null.
            ensureIdpBrowserAvailable();
            endBrowserSession();
            this.idpFlowState = IdpFlowState.PRE_IDP;
            MakeCurrentPanel(panelRedirectingToIdp);
            this.webBrowserIdp.Navigate(idpRedirectUrl, targetFrameName, postData, additionalHeaders);
        }

        /// <summary>
        /// Creates and subscribes a fresh WebBrowser only when the field is null or disposed;
        /// otherwise the existing one and its subscriptions are kept.
        /// </summary>
        private void ensureIdpBrowserAvailable()
        {
            if (webBrowserIdp==null || webBrowserIdp.IsDisposed)
            {
                webBrowserIdp = new WebBrowser();
                subscribeToIdpBrowserNavigationEvents();
            }
        }

        /// <summary>
        /// Exceptions from the call, such as the DLL failing to load, are logged and swallowed, so
        /// the sign-in flow continues either way.
        /// </summary>
        private void endBrowserSession()
        {
            try
            {
                Logger.Log("Attempting to end embedded browser session");
                InternetSetOption((IntPtr)0, INTERNET_OPTION_END_BROWSER_SESSION, (IntPtr)0, 0);
                Logger.Log("Embedded browser session ended OK");
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when ending embedded browser session: ", ex);
            }
        }

        /// <summary>
        /// Navigating and Navigated both feed processBrowserNavigation, so one page load produces
        /// two calls; the state checks there let only the first of the two change the panel.
        /// </summary>
        private void webBrowserIdp_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e != null && null != e.Url)
            {
                processBrowserNavigation("Navigating", e.Url);
            }
        }

        private void webBrowserIdp_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (e != null && null != e.Url)
            {
                processBrowserNavigation("Navigated", e.Url);
            }
        }

        private void processBrowserNavigation(string eventName, Uri theUri)
        {
            // Uri.Host comes back lower-cased for http and https, so both constants are
            // lower-cased to match. The host counts as ours only if it starts with "orion" and
            // ends with ".misalin.com". For example, "orion.misalin.com" and
            // "orion2.eu.misalin.com" match, but "login.misalin.com" and "orion.example.com" do
            // not.
            var isOurHost = theUri.Host.StartsWith(IDP_FLOW_IN_OUR_DOMAIN_URL_CONTAINS.ToLower())
                            && theUri.Host.EndsWith(IDP_FLOW_IN_OUR_DOMAIN_HOST_DOMAIN_CONTAINS.ToLower());
                            
            // log only the scheme, host and path, not the query or fragment,
            // so that no user data carried in the url ends up in the log
            Logger.Log(eventName 
                       + " to " + theUri.GetLeftPart(UriPartial.Path)
                       + ", isOurUrl=" + isOurHost
                       + ", when idpFlowState was=" + idpFlowState.ToString());

            // Reaching our host matters only after the IdP page; while still PRE_IDP it changes
            // nothing, and the redirecting panel stays up.
            if (isOurHost)
            {
                if (IdpFlowState.IDP_PAGE== idpFlowState)
                {
                    this.idpFlowState = IdpFlowState.POST_IDP;
                    Logger.Log("idpFlowState has changed to " + idpFlowState.ToString());
                    MakeCurrentPanel(panelLoggingInProgress);
                }

            }
            else
            {
                // The first foreign host seen while PRE_IDP is treated as the IdP page and reveals
                // the embedded browser. Later foreign hosts, such as redirects inside the IdP,
                // leave the state unchanged.
                if (IdpFlowState.PRE_IDP == idpFlowState)
                {
                    this.idpFlowState = IdpFlowState.IDP_PAGE;
                    Logger.Log("idpFlowState has changed to " + idpFlowState.ToString());
                    MakeCurrentPanel(panelLogin2b);
                }
            }

            // Checked on every navigation whatever idpFlowState is. On success the session is
            // ended again and the browser is sent to about:blank before
            // UiActions.LoginWithLoginGuid continues the login.
            if (OrionAdaptor.IsSuccessfulIdpAuthRedirectUrl(theUri))
            {
                Logger.Log("IdP auth succeeded, will now try to get profile");
                endBrowserSession();
                this.webBrowserIdp.Document.Window.Navigate("about:blank");
                UiActions.LoginWithLoginGuid();
            }
        }

        /// <summary>
        /// Returns to the email panel and keeps the typed email so the user can correct it.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            MakeCurrentPanel(panelLogin1);
            this.textBoxLeaderCode.Focus();
            resetEmailPanel();
            this.textBoxLeaderCode.Focus();
        }

        private void buttonSignIn_Click(object sender, EventArgs e)
        {
            Logger.Log("The sign in button was clicked");
            login();
        }

        /// <summary>
        /// Validates the password the same way buttonNext_Click validates the email: spaces are
        /// removed, the text is URL-encoded, and only an empty result fails. The processed text
        /// goes into AccessCodePair, while the email is passed as typed. For example, "ab c"
        /// becomes "abc" and "a&amp;b" becomes "a%26b".
        /// </summary>
        private void login()
        {
            bool AllRequiredFieldsFilled = true;

            string email = textBoxLeaderCode.Text;
            string participantCode = textBoxParticipantCode.Text;

            participantCode = participantCode.Replace(" ", string.Empty);
            participantCode = HttpUtility.UrlEncode(participantCode);

            if (string.IsNullOrEmpty(participantCode))
            {
                AllRequiredFieldsFilled = false;
                this.textBoxParticipantCode.Focus();
            }

            labelPasswordRequired.Visible = string.IsNullOrEmpty(participantCode);
            labelParticipant.ForeColor = emailPasswordCaptionColor(participantCode);

            if (AllRequiredFieldsFilled)
            {
                Logger.Log("The credential fields were valid, so now attempting login");
                var accessCodePair = new AccessCodePair(email, participantCode);
                UiActions.LoginClicked(accessCodePair);
            }
            else
            {
                Logger.Log("The credentials did not pass validation, so clearing message and leaving frmLoginMisaLin open");
                FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage2a, string.Empty);
                this.labelMessage2a.ForeColor = originalTextColor;
            }

            this.labelParticipant.ForeColor = emailPasswordCaptionColor(participantCode);
        }

        /// <summary>
        /// Returns the highlight colour for empty input and the neutral colour otherwise; callers
        /// pass the processed text, so an entry made only of spaces is highlighted.
        /// </summary>
        private Color emailPasswordCaptionColor(string txt)
        {
            Color result = originalTextColor;
            if (string.IsNullOrEmpty(txt))
            {
                result = BrandConstants.LOGIN_MESSAGE_HIGHLIGHT_COLOUR;
            }
            return result;
        }

        /// <summary>
        /// Failures from Show are logged instead of thrown, so callers such as UpdateLoginFormState
        /// carry on.
        /// </summary>
        internal void ShowForm()
        {
            try
            {
                base.Show();
                Logger.Log("Showed frmLoginMisaLin using standard Show method with message: " + this.labelMessage1.Text);
            }
            catch (Exception exception)
            {
                Logger.LogException("Problem when trying to show frmLoginMisaLin", exception);
            }
        }

        /// <summary>
        /// While a request is in progress, only the progress panel is shown. Otherwise message is
        /// treated as a resource key, and its localised value is used if non-empty, else the key
        /// itself. The colour depends only on whether the message is empty, because both branches
        /// below overwrite messageColour. The window is then restored and activated if visible, or
        /// shown if not.
        /// </summary>
        internal void UpdateLoginFormState(string message, Color messageColour, bool isLoginRequestInProgress)
        {
            if (isLoginRequestInProgress)
            {
                MakeCurrentPanel(panelLoggingInProgress);
            }
            else
            {
                String localisedMessage = message;
                Color effectiveTextColour = BrandConstants.LOGIN_MESSAGE_HIGHLIGHT_COLOUR;

                if (string.IsNullOrEmpty(message))
                {
                    messageColour = originalTextColor;
                }
                else
                {
                    localisedMessage = UtilsUI.GetLocalizedValue(message);
                    if (string.IsNullOrEmpty(localisedMessage))
                    {
                        localisedMessage = message;
                    }
                    messageColour = BrandConstants.LOGIN_MESSAGE_HIGHLIGHT_COLOUR;
                }

                // Only when originalTextColor is still Color.Empty does the highlight default from
                // the declaration above remain.
                if (Color.Empty != messageColour)
                {
                    effectiveTextColour = messageColour;
                }

                // The password panel is used only when there is a message and the method is
                // "MisaLin", for example a wrong-password error. Every other case returns to the
                // email panel.
                if (string.Empty == Utils.NonNullString(localisedMessage)
                    || "MisaLin" != OrionAdaptor.LoginMethod)
                {
                    MakeCurrentPanel(panelLogin1);
                    this.textBoxLeaderCode.Focus();
                    FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage1, localisedMessage);
                    FormUtils.CentreControl(panelLogin1, labelMessage1);
                    labelMessage1.ForeColor = effectiveTextColour;
                }
                else
                {
                    MakeCurrentPanel(panelLogin2a);
                    this.textBoxParticipantCode.Focus();
                    FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage2a, localisedMessage);
                    FormUtils.CentreControl(panelLogin2a, labelMessage2a);
                    this.labelMessage2a.ForeColor = effectiveTextColour;
                }
                // Both captions follow the message colour, so after an error both are highlighted
                // and after an empty message both return to neutral.
                this.labelLeader.ForeColor = effectiveTextColour;
                this.labelParticipant.ForeColor = effectiveTextColour;
                Logger.Log("frmLoginMisaLin was updated, message=" + localisedMessage + "(" + effectiveTextColour.ToString() + ")");

                trackAnalyticsEvents(localisedMessage);
            }

            if (this.Visible)
            {
                base.WindowState = FormWindowState.Normal;
                base.Activate();
                this.BringToFront();
            }
            else
            {
                ShowForm();
            }
        }

        /// <summary>
        /// Reports the displayed message, if any, and separately reports which "required" labels
        /// are visible, so one call can send two events. The card value is always labelSignIn1's
        /// text, even when the message appears on the password panel. Example: only
        /// labelPasswordRequired visible sends "Password Required".
        /// </summary>
        private void trackAnalyticsEvents(string messageText)
        {
            if (!string.IsNullOrEmpty(messageText))
            {
                var eventDetails = new Dictionary<string, string>
                {
                    {"card", this.labelSignIn1.Text },
                    {"message", messageText }
                };
                AnalyticsAdaptor.Track("Error Message Displayed", eventDetails);
            }

            {
                string validationMessage = string.Empty;

                if (labelEmailRequired.Visible)
                {
                    if (labelPasswordRequired.Visible)
                    {
                        validationMessage = "Email and Password";
                    }
                    else
                    {
                        validationMessage = "Email";
                    }
                }
                else if (labelPasswordRequired.Visible)
                {
                    validationMessage = "Password";
                }

                if (!string.IsNullOrEmpty(validationMessage))
                {
                    validationMessage += " Required";
                    var eventDetails = new Dictionary<string, string>
                {
                    {"card", this.labelSignIn1.Text },
                    {"message", validationMessage }
                };
                    AnalyticsAdaptor.Track("Error Message Displayed", eventDetails);
                }
            }
        }

        internal void ClearCredentialFields()
        {
            textBoxLeaderCode.Text = string.Empty;
            textBoxParticipantCode.Text = string.Empty;
        }

        /// <summary>
        /// The message is shown through UpdateLoginFormState first, which may itself call Show, and
        /// only then are the fields cleared and focus set. The validation labels are hidden after
        /// that call's analytics have already reported them.
        /// </summary>
        internal void InitialiseLoginForm(string message)
        {
            UpdateLoginFormState(message, Color.Empty, false);
            ClearCredentialFields();
            this.Focus();
            this.textBoxLeaderCode.Focus();
            this.ActiveControl = this.textBoxLeaderCode;
            this.labelEmailRequired.Visible = false;
            this.labelPasswordRequired.Visible = false;
            Logger.Log("frmLoginMisaLin's credential fields were cleared, and focus set to the leader code box");
        }

        /// <summary>
        /// message is a resource key with the same fallback as UpdateLoginFormState. For
        /// "LOGOUT_MESSAGE_SUCCESSFULLY_LOGGED_IN_AS", the localised text is a format string whose
        /// {0} receives the display name from OrionAdaptor.CachedProfile, which must then be set.
        /// In the JustLoggedIn and StillLoggedIn modes labelMessage1 is left as it is and only the
        /// log records it. The mode then picks the panel.
        /// </summary>
        internal void UpdateLogoutFormMessageAndMode(String message, FormMode mode)
        {
            Logger.Log("Updating logout form:  message=" + message + "; FrmLogout.FormMode=" + mode.ToString());

            string localisedMessage = UtilsUI.GetLocalizedValue(message);

            if (string.IsNullOrEmpty(localisedMessage))
            {
                localisedMessage = message;
            }

            if (message == "LOGOUT_MESSAGE_SUCCESSFULLY_LOGGED_IN_AS")
            {
                localisedMessage = string.Format(localisedMessage, OrionAdaptor.CachedProfile.User.DisplayNameUser);

            }

            if (string.IsNullOrEmpty(localisedMessage))
            {
                FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage1, UtilsUI.GetLocalizedValue("LOGIN_MESSAGE_DEFAULT_LOGIN"));
                FormUtils.CentreControl(panelLogin2a, labelMessage2a);
            }
            else
            {
                if (mode == FormMode.JustLoggedIn || mode == FormMode.StillLoggedIn)
                {
                    Logger.Log("frmLoginMisaLin's labelSuccessfullyLoggedInAs fields were updated to: " + this.labelMessage1.Text);
                }
                else
                {
                    FormUtils.ChangeLabelCaptionWithAutoResize(labelMessage1, localisedMessage);
                    Logger.Log("frmLoginMisaLin's message was updated to: " + this.labelMessage1.Text);
                    FormUtils.CentreControl(panelLogin2a, labelMessage2a);
                }
            }

            this.SetLogoutFormMode(mode);
        }

        /// <summary>
        /// Both logged-in modes show the consent panel when OrionAdaptor.AllowAltairMonitor_Server
        /// is 0 and the welcome panel otherwise. Whichever branch runs, both validation labels are
        /// hidden afterwards.
        /// </summary>
        private void SetLogoutFormMode(FormMode mode)
        {
            switch (mode)
            {
                case FormMode.JustLoggedIn:
                case FormMode.StillLoggedIn:
                    if (0 == OrionAdaptor.AllowAltairMonitor_Server)
                    {
                        this.MakeCurrentPanel(panelLoggedInAskNumRes);
                    }
                    else
                    {
                        this.MakeCurrentPanel(panelLoggedInGetStarted);
                    }
                    break;
                case FormMode.LoggingOut:
                    this.MakeCurrentPanel(panelLogin1);
                    this.textBoxLeaderCode.Focus();
                    break;
                case FormMode.SsoAutoProvInProgress:
                    this.MakeCurrentPanel(panelSsoAutoProv);
                    break;
                case FormMode.Pending:
                default:
                    Logger.Log("SetLogoutFormMode was passed a FormMode which was unhandled: " + mode.ToString());
                    break;
            }

            this.labelEmailRequired.Visible = false;
            this.labelPasswordRequired.Visible = false;
        }

        #region event handlers

        /// <summary>
        /// The close buttons hide the form rather than close it, so the form, its event
        /// subscriptions and its browser stay alive for reuse; FormClosing cleanup runs only on a
        /// real close.
        /// </summary>
        private void buttonCloseSignIn_Click(object sender, EventArgs e)
        {
            Logger.Log("The close button was clicked (sign in panel)");
            this.Hide();
        }

        private void buttonCloseWelcome_Click(object sender, EventArgs e)
        {
            Logger.Log("The close button was clicked (welcome panel)");
            this.Hide();
        }

        private void buttonCloseSsoAutoProv_Click(object sender, EventArgs e)
        {
            Logger.Log("The close button was clicked (SSO auto-prov panel)");
            this.Hide();
        }

        /// <summary>
        /// Stores the choice in AppSettings.AllowAltairMonitorLocal and moves on to the welcome
        /// panel; buttonCancel_Click stores false the same way.
        /// </summary>
        private void buttonAllow_Click(object sender, EventArgs e)
        {
            Logger.Log("The button '" + buttonAllow.Name + "' was clicked");
            AppSettings.AllowAltairMonitorLocal = true;
            MakeCurrentPanel(panelLoggedInGetStarted);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Logger.Log("The button '" + buttonCancel.Name + "' was clicked");
            AppSettings.AllowAltairMonitorLocal = false;
            MakeCurrentPanel(panelLoggedInGetStarted);
        }

        /// <summary>
        /// The URL comes from the cached profile's client pack, with the brand default as fallback,
        /// so OrionAdaptor.CachedProfile must be set when the link is clicked.
        /// </summary>
        private void linkLabelPrivacyPolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Logger.Log("The link '" + this.linkLabelPrivacyPolicy.Text + "' was clicked");
            string processStartCommandText = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableStringValue("PRIVACY_POLICY_URL", BrandConstants.DEFAULT_PRIVACY_POLICY_URL);
            string linkLabelText = ((LinkLabel)sender).Text;
            Utils.OpenGetUrlInBrowser(processStartCommandText, linkLabelText);
        }

        /// <summary>
        /// Shared by every JalvotixButton on the form; button_Leave restores the ForeColor the
        /// designer assigns to these buttons.
        /// </summary>
        private void button_Hover(object sender, EventArgs e)
        {
            ((Button)sender).ForeColor = Color.FromArgb(94, 142, 56);
        }

        private void button_Leave(object sender, EventArgs e)
        {
            ((Button)sender).ForeColor = Color.FromArgb(118, 178, 70);
        }

        /// <summary>
        /// Enter is handled here before the focused control sees it: Next runs on the email panel
        /// and Sign in on the password panel. On other panels Enter returns false without calling
        /// base. Every other key goes to base.ProcessCmdKey.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = false;
            if (Keys.Return == keyData)
            {
                if (currentPanel == panelLogin1)
                {
                    Logger.Log("Enter was pressed when currentPanel=panelLogin1");
                    this.buttonNext_Click(null, null);
                    result = true;
                }
                else if (currentPanel == panelLogin2a)
                {
                    Logger.Log("Enter was pressed when currentPanel=panelLogin2a");
                    this.buttonSignIn_Click(null, null);
                    result = true;
                }
            }
            else
            {
                result = base.ProcessCmdKey(ref msg, keyData);
            }

            return result;
        }

        /// <summary>
        /// Handles Enter typed into either text box. On the password panel it calls login directly,
        /// the same work buttonSignIn_Click does apart from its log line.
        /// </summary>
        private void keyPressedEvent(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (int)Keys.Enter)
            {
                if (currentPanel == panelLogin1)
                {
                    Logger.Log("Enter was pressed when currentPanel=panelLogin1");
                    this.buttonNext_Click(null, null);
                }
                else if (currentPanel == panelLogin2a)
                {
                    Logger.Log("Enter was pressed when currentPanel=panelLogin2a");
                    this.login();
                }
            }
        }

        /// <summary>
        /// Passes the link's visible text to UiActions.ShowForgotPassword.
        /// </summary>
        private void linkForgotPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string linkLabelText = ((LinkLabel)sender).Text;
            UiActions.ShowForgotPassword(linkLabelText);
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor and in
        /// subscribeToIdpBrowserNavigationEvents, then disposes the browser. Setting the field to
        /// null lets ensureIdpBrowserAvailable build a new one if SAML2 sign-in runs again.
        /// </summary>
        private void FrmLoginMisalin_FormClosing(object sender, FormClosingEventArgs e)
        {
            GetLoginMethodResult.Helper.GetLoginMethodUpdated -= GetLoginMethodCallback;
            this.webBrowserIdp.Navigating -= webBrowserIdp_Navigating;
            this.webBrowserIdp.Navigated -= webBrowserIdp_Navigated;
            this.webBrowserIdp.Dispose();
            this.webBrowserIdp = null;
            Logger.Log("FrmLoginMisalin_FormClosing");
        }

        private void FrmLoginMisalin_FormClosed(object sender, FormClosedEventArgs e)
        {
            Logger.Log("FrmLoginMisalin_FormClosed");
        }

        #endregion

        /// <summary>
        /// PRE_IDP: the sign-in URL is loading. IDP_PAGE: a foreign host has been seen and the
        /// browser panel is showing. POST_IDP: our host was reached again after that and the
        /// progress panel is showing. Within one attempt the state only moves forward.
        /// </summary>
        internal enum IdpFlowState
        {
            PRE_IDP, IDP_PAGE, POST_IDP
        }
    }
}
