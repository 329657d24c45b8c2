/*
 * Runs the add-in end to end inside an OutlookApplication host on the tests' one UI thread.
 * HostFixture is built once and shared by every HostTests test through the Host collection. It
 * resets the process-wide statics, points the settings folder, browser log and PATH at a fresh
 * temporary tree, starts the StandIns servers on newly probed ports and writes the log-in server's
 * address into the settings, then starts the add-in when the explorer window is first shown. Tests
 * act only as a user would, through Ui, Later and WaitFor, which run work on the explorer window's
 * thread and poll for results. Since the fixture is shared, every test but LogFilesAreWritten
 * first sets the log-in state it needs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using com.nordelor.jalvotix;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;
using OutlookStandIn;
using StandIns = StandInServers.StandIns;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The add-in started through its start class in the Outlook stand-in, once for all host tests (the
    /// add-in starts once a process), against the stand-in servers on their own ports, with its settings in
    /// a folder of its own. Its windows live on the tests' one UI thread; tests act there as a user would.
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// Root is the nearest folder upward holding Enterprise.sln; ConfigDir becomes
        /// XDG_CONFIG_HOME, so the add-in's settings and logs land there; DataDir is a writable
        /// copy of the data files the servers read; BrowserLog is read back by BrowserUrls as the
        /// list of opened links.
        /// </summary>
        public readonly string Root, ConfigDir, DataDir, BrowserLog;
        public readonly StandIns Servers;
        /// <summary>
        /// One entry per key of StandIns.DefaultPorts, each a port freePort found free; tests build
        /// expected URLs from it, as with Ports["tioman"].
        /// </summary>
        public readonly System.Collections.Generic.Dictionary<string, int> Ports;
        /// <summary>
        /// Set on the UI thread inside the constructor's UiThread.Run and read from test threads
        /// only after the add-in has signalled that it started.
        /// </summary>
        public OutlookApplication App;
        public OutlookExplorer Explorer;
        /// <summary>
        /// Put back in Dispose, so test classes that run after the host see the config folder they
        /// had before.
        /// </summary>
        private readonly string previousConfig;

        public HostFixture()
        {
            // Starts from statics as a new process has them, because the add-in starts only once
            // per process and earlier test classes may have started adaptors.
            FreshProcess.Reset();
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "Enterprise.sln"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            // A GUID in "N" format is 32 hex digits without dashes, so each fixture gets its own
            // config, data, output and log folders.
            string temp = Path.Combine(Path.GetTempPath(), "host-tests-" + Guid.NewGuid().ToString("N"));
            ConfigDir = Path.Combine(temp, "config");
            previousConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Computed before XDG_CONFIG_HOME changes on the next line: under Mono,
            // ApplicationData follows that variable, so this still names the current
            // .mono/new-certs store, which is then copied under the new folder.
            string trust = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigDir);
            if (Directory.Exists(trust)) copyFolder(trust, Path.Combine(ConfigDir, ".mono", "new-certs"));
            BrowserLog = Path.Combine(temp, "browser.log");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", BrowserLog);
            // Programs in the repository's stubs folder are found before any of the same name
            // elsewhere on PATH; this variable and XDG_OPEN_LOG are inherited by child processes
            // too.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            DataDir = Path.Combine(temp, "data");
            // The copy lets tests rewrite data files, as RefreshProfileFetchesTheChangedProfile
            // does, without touching the build output.
            copyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), DataDir);
            var probes = new System.Collections.Generic.List<System.Net.Sockets.TcpListener>();
            // Each freePort call binds a new listener while the earlier ones still hold their
            // ports, so with, say, three keys the operating system hands out three distinct ports.
            Ports = StandIns.DefaultPorts().ToDictionary(p => p.Key, p => freePort(probes));
            probes.ForEach(p => p.Stop()); // held until all are taken, so no two servers are given the same port
            Servers = new StandIns(DataDir, Path.Combine(temp, "out"), Ports);
            // Written after XDG_CONFIG_HOME is set, so these values go to ConfigDir's settings;
            // the host name carries the port picked for "orion", e.g. "localhost:40123".
            Utils.WriteStringKeyValueToSettingsFiles("PROV_AUTODETECT_HOSTNAME", "localhost:" + Ports["orion"]);
            Utils.WriteStringKeyValueToSettingsFiles("PARTNER_URI", "urn:partner:standin");
            Utils.WriteStringKeyValueToSettingsFiles("l", "1");

            // Set from the UI thread only after Startup returns; the constructor waits up to 60000
            // ms (60 s) and fails the whole fixture if Startup never finishes or throws.
            var started = new ManualResetEvent(false);
            UiThread.Run(() =>
            {
                App = new OutlookApplication();
                Explorer = App.OpenExplorer();
                var addIn = new AddIn();
                // Startup runs on the UI thread in the first Shown event, after the window is on
                // screen, and the add-in's later windows share that thread.
                Explorer.Window.Shown += (s, e) => { addIn.Startup(App); started.Set(); };
                // Closing the explorer window, as Dispose does, is what shuts the add-in down.
                Explorer.Window.FormClosed += (s, e) => addIn.Shutdown();
                Explorer.Window.Show();
            });
            Assert.True(started.WaitOne(60000), "the add-in did not start");
        }

        /// <summary>
        /// Binding loopback port 0 lets the operating system pick an unused port; the listener is
        /// left running in probes so later calls cannot get the same one, and the caller stops them
        /// all once every port is chosen.
        /// </summary>
        internal static int freePort(System.Collections.Generic.List<System.Net.Sockets.TcpListener> probes)
        {
            var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            probes.Add(free);
            return ((IPEndPoint)free.LocalEndpoint).Port;
        }

        /// <summary>
        /// Recursive copy that keeps relative paths and overwrites existing files; the Length + 1
        /// also strips the separator, e.g. from "/a/data" and file "/a/data/x/p.xml" the target is
        /// to + "x/p.xml", so from must have no trailing separator.
        /// </summary>
        private static void copyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>Runs on the UI thread and waits for it.</summary>
        public T Ui<T>(Func<T> f)
        {
            // Invoke blocks until the delegate has run on the window's thread and hands its result
            // back; an exception thrown there is rethrown to the calling test thread.
            return (T)Explorer.Window.Invoke(f);
        }

        public void Ui(System.Action a)
        {
            Explorer.Window.Invoke(a);
        }

        /// <summary>Starts on the UI thread without waiting, for what opens a modal window.</summary>
        public void Later(System.Action a)
        {
            // BeginInvoke returns at once, so an action that opens a modal dialog does not block
            // the test, which then finds the dialog with WaitForForm.
            Explorer.Window.BeginInvoke(a);
        }

        public void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            // Polls every 200 ms, evaluating the condition on the UI thread so it may read
            // controls; with the default 30 seconds that is about 150 polls before the named
            // failure.
            for (var until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; Thread.Sleep(200))
            {
                if (Ui(condition)) return;
            }
            Assert.True(false, "timed out waiting for " + what);
        }

        /// <summary>The open window of the add-in's form type, or null (on the UI thread).</summary>
        public Form Form(string typeName)
        {
            // Must run on the UI thread. Hidden forms are skipped, because tests hide the log-in
            // and preferences forms rather than closing them, and LastOrDefault picks the latest
            // of the visible ones in OpenForms order.
            return System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible);
        }

        public Form WaitForForm(string typeName)
        {
            // The form is read a second time after the wait, since the condition's result is only
            // a bool.
            WaitFor(() => Form(typeName) != null, typeName);
            return Ui(() => Form(typeName));
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches every descendant; Single throws when no control or more than one has the
            // name, so a misspelt name fails at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>A button or menu item of the add-in's command bars in a window's toolbar area.</summary>
        public static ToolStripItem Button(Control toolbarArea, string caption)
        {
            // Looks at each strip's top-level items plus one level of drop-down items under
            // drop-down buttons, and returns the first whose text equals the caption, or null;
            // deeper submenus are not searched.
            return toolbarArea.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()
                .Concat(s.Items.OfType<ToolStripDropDownButton>().SelectMany(d => d.DropDownItems.Cast<ToolStripItem>())))
                .FirstOrDefault(i => i.Text == caption);
        }

        public bool Shows(string caption)
        {
            // A missing item and an item with Available false both count as not shown, through ?.
            // and the == true comparison.
            return Ui(() => Button(Explorer.Window.ToolbarArea, caption)?.Available == true);
        }

        public void Click(string caption)
        {
            // Started with Later because many toolbar commands open a modal window.
            Later(() => Button(Explorer.Window.ToolbarArea, caption).PerformClick());
        }

        /// <summary>Clicks a form's button as the mouse does.</summary>
        public static void Press(Form form, string name)
        {
            // Calls the protected OnClick through reflection, raising the button's Click event as
            // a mouse click does.
            Button button = Find<Button>(form, name);
            typeof(Button).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        public static void ClickLink(LinkLabel link)
        {
            // Raises LinkClicked for the label's first link only, through the protected
            // OnLinkClicked.
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        /// <summary>The add-in's own text for a message key.</summary>
        public static string Text(string key)
        {
            // Looked up by key in the add-in's own resources for the current UI culture, so
            // assertions follow the add-in's wording; GetString gives null for an unknown key.
            return new System.Resources.ResourceManager("com.nordelor.jalvotix.Properties.Resources", typeof(AddIn).Assembly).GetString(key);
        }

        public string[] BrowserUrls()
        {
            // Before anything opens a link the log file does not exist yet, which reads as no
            // URLs.
            return File.Exists(BrowserLog) ? File.ReadAllLines(BrowserLog) : new string[0];
        }

        public void LogIn(string email, string password)
        {
            // Logs out first when needed and hides any log-in form left visible, so WaitForForm
            // waits for the form shown by this click instead of returning a stale one at once.
            if (Ui(() => OrionAdaptor.IsClientLoggedIn())) LogOut();
            Ui(() => Form("FrmLoginMisalin")?.Hide());
            Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN);
            Form login = WaitForForm("FrmLoginMisalin");
            // Two panels: the email plus Next brings up the password box, which is waited for
            // before the password and Sign In; the outcome of signing in is not awaited here,
            // callers wait for it.
            Ui(() => { Find<TextBox>(login, "textBoxLeaderCode").Text = email; Press(login, "buttonNext"); });
            WaitFor(() => Find<TextBox>(login, "textBoxParticipantCode").Visible, "the password panel");
            Ui(() => { Find<TextBox>(login, "textBoxParticipantCode").Text = password; Press(login, "buttonSignIn"); });
        }

        public void LogInAlice()
        {
            // Already logged in only counts when the cached profile holds "Bob sales call", a
            // conference of this account's profile, so a session of another account, such as the
            // single sign-on test's, still leads to a new log-in.
            if (Ui(() => OrionAdaptor.IsClientLoggedIn() && OrionAdaptor.CachedProfile.ConferenceList.Any(c => c.ConferenceName == "Bob sales call"))) return;
            LogIn("alice@example.com", "alice-pass-1");
            WaitFor(() => OrionAdaptor.IsClientLoggedIn(), "log-in");
            // Hidden so later Form lookups do not find it.
            Ui(() => Form("FrmLoginMisalin")?.Hide());
        }

        public void LogOut()
        {
            // Logging out goes through the preferences form's Log Out button, as a user would.
            Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_PREFERENCES);
            Form preferences = WaitForForm("FrmPreferences");
            Ui(() => Press(preferences, "buttonLogOut"));
            WaitFor(() => !OrionAdaptor.IsClientLoggedIn(), "log-out");
            Thread.Sleep(2500); // the UI timer shows the logged-out state on the log-in form within a tick
            // Hidden rather than closed, so later lookups skip them; the log-in form may or may
            // not be shown, hence the ?.
            Ui(() => { preferences.Hide(); Form("FrmLoginMisalin")?.Hide(); });
        }

        /// <summary>Chooses a conference in the open choose-conference window and goes on to the preview.</summary>
        public Form ChooseConference(string name)
        {
            // The list item is matched on trimmed text, and First throws when no conference has
            // the name; pressing the action button leads on to the preview form.
            Form choose = WaitForForm("FrmChooseMyConference");
            Ui(() =>
            {
                var list = Find<ListView>(choose, "listViewConferences");
                list.Items.Cast<ListViewItem>().First(i => i.Text.Trim() == name).Selected = true;
                Press(choose, "buttonAction");
            });
            return WaitForForm("FrmPreview");
        }

        public OutlookInspector Open(OutlookItem item, OlEditorType editor)
        {
            // The editor type applies only while this item is displayed and is then set back to
            // Word; Display(false) is not modal, and the inspector read next is the one just
            // opened.
            Ui(() => { App.Editor = editor; item.Display(false); App.Editor = OlEditorType.olEditorWord; });
            return (OutlookInspector)Ui(() => App.ActiveInspector());
        }

        public void Dispose()
        {
            // the add-in's and the host's other windows go with the host, as at a process's end
            UiThread.CloseWindows(Explorer.Window);
            // Closing the explorer raises FormClosed and so Shutdown; then the servers stop,
            // XDG_CONFIG_HOME is restored and the statics are reset again for the test classes
            // that follow.
            Ui(() => Explorer.Window.Close());
            Servers.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfig);
            FreshProcess.Reset();
        }
    }

    /// <summary>
    /// xUnit builds one HostFixture for all classes in the "Host" collection and disposes it after
    /// the last of them, without running them in parallel.
    /// </summary>
    [CollectionDefinition("Host", DisableParallelization = true)]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    [Collection("Host")]
    public class HostTests
    {
        private readonly HostFixture host;

        /// <summary>
        /// xUnit passes in the shared fixture, so the host, its servers and the log-in state carry
        /// over from one test to the next.
        /// </summary>
        public HostTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void StartUpShowsTheToolbarWhoseButtonsFollowTheLogInState()
        {
            // Logged out, the log-in and schedule items are shown and join and call history are
            // hidden; after log-in, join and history appear and the log-in item goes, while
            // schedule stays in both states.
            if (host.Ui(() => OrionAdaptor.IsClientLoggedIn())) host.LogOut();
            host.WaitFor(() => host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN), "the log-in menu item");
            Assert.True(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_SCHEDULE_CONFERENCE));
            Assert.False(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE));
            Assert.False(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY));
            host.LogInAlice();
            host.WaitFor(() => host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE), "the join button");
            Assert.False(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN));
            Assert.True(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY));
        }

        [Fact]
        public void LogInWithEmailAndPasswordTellsAnEmptyEmailAndAWrongPassword()
        {
            if (host.Ui(() => OrionAdaptor.IsClientLoggedIn())) host.LogOut();
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN);
            Form login = host.WaitForForm("FrmLoginMisalin");
            // The required-email label is checked right after Press returns on the UI thread, with
            // no wait.
            host.Ui(() => { HostFixture.Find<TextBox>(login, "textBoxLeaderCode").Text = ""; HostFixture.Press(login, "buttonNext"); });
            Assert.True(host.Ui(() => HostFixture.Find<Label>(login, "labelEmailRequired").Visible));

            // A wrong password leaves the client logged out and shows the LOGIN_MESSAGE_NOT_FOUND
            // text in labelMessage2a; typing the right password on that same form then logs in and
            // loads the profile's display name.
            host.LogIn("alice@example.com", "not-her-password");
            host.WaitFor(() => HostFixture.Find<Label>(login, "labelMessage2a").Text == HostFixture.Text("LOGIN_MESSAGE_NOT_FOUND"), "the wrong-password message");
            Assert.False(host.Ui(() => OrionAdaptor.IsClientLoggedIn()));

            host.Ui(() => { HostFixture.Find<TextBox>(login, "textBoxParticipantCode").Text = "alice-pass-1"; HostFixture.Press(login, "buttonSignIn"); });
            host.WaitFor(() => OrionAdaptor.IsClientLoggedIn(), "log-in");
            Assert.Equal("Alice Example", host.Ui(() => OrionAdaptor.CachedProfile.User.DisplayNameUser));
        }

        [Fact]
        public void LinksAndWebPagesOpenInTheBrowser()
        {
            // The three preference links open fixed URLs; the three toolbar commands open account
            // pages whose URLs carry np= with the page path escaped, which is why both the wait
            // and the later lookup match the escaped form.
            host.LogInAlice();
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_PREFERENCES);
            Form preferences = host.WaitForForm("FrmPreferences");
            host.Ui(() =>
            {
                foreach (string link in new[] { "linkLabelHelp", "linkLabelEula", "linkLabelPrivacyPolicy" })
                    HostFixture.ClickLink(HostFixture.Find<LinkLabel>(preferences, link));
                preferences.Hide();
            });
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_MODIFY_CONF_SETTINGS);
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_VIEW_CALL_HISTORY);
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_MANAGE_DELEGATES);
            host.WaitFor(() => host.BrowserUrls().Count(u => u.Contains("np=%2Ftioman%2F")) >= 3, "the account pages");
            string[] urls = host.BrowserUrls();
            Assert.Contains(BrandConstants.DEFAULT_SUPPORT_LINK, urls);
            Assert.Contains(BrandConstants.DEFAULT_UI_SCREEN_URL_EULA, urls);
            Assert.Contains(BrandConstants.DEFAULT_PRIVACY_POLICY_URL, urls);
            foreach (string page in new[] { "/tioman/settings", "/tioman/history", "/tioman/delegates" })
            {
                // The last matching URL is taken, as earlier tests may have opened the same page;
                // fetching it must show the signed-in email, so the URL itself carries the
                // session.
                string url = urls.Last(u => u.EndsWith("np=" + Uri.EscapeDataString(page)));
                Assert.Contains("Signed in as alice@example.com", new WebClient().DownloadString(url));
            }
        }

        [Fact]
        public void ForgotPasswordOpensOrionsPage()
        {
            if (host.Ui(() => OrionAdaptor.IsClientLoggedIn())) host.LogOut();
            // Here LogIn presses Sign In with an empty password; the test only needs the log-in
            // form open on its password panel to reach the forgot-password link.
            host.LogIn("alice@example.com", "");
            Form login = host.WaitForForm("FrmLoginMisalin");
            host.Ui(() => HostFixture.ClickLink(HostFixture.Find<LinkLabel>(login, "linkForgotPassword")));
            host.WaitFor(() => host.BrowserUrls().Any(u => u.EndsWith("/orion/forgot_password.aspx")), "the forgot-password page");
        }

        [Fact]
        public void RefreshProfileFetchesTheChangedProfile()
        {
            host.LogInAlice();
            // Rewrites the profile in DataDir, which the server reads; the change stays for later
            // tests, while LogInAlice checks another conference name and so still matches.
            string file = Path.Combine(host.DataDir, "profile-alice.xml");
            File.WriteAllText(file, File.ReadAllText(file).Replace("Alice project review", "Alice roadmap review"));
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_PREFERENCES);
            Form preferences = host.WaitForForm("FrmPreferences");
            // Waits until no profile thread is running, so the refresh is not made while the fetch
            // started by the log-in is still under way.
            host.WaitFor(() => !OrionAdaptor.IsOrionThreadRunning, "the profile thread to rest");
            host.Ui(() => { HostFixture.Press(preferences, "buttonRefreshProfile"); preferences.Hide(); });
            host.WaitFor(() => OrionAdaptor.CachedProfile.ConferenceList.Any(c => c.ConferenceName == "Alice roadmap review"), "the changed profile");
        }

        [Fact]
        public void LogOutShowsTheLogInMenuItemAgain()
        {
            host.LogInAlice();
            host.LogOut();
            host.WaitFor(() => host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN), "the log-in menu item");
            Assert.False(host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE));
        }

        [Fact]
        public void SingleSignOnLogsInWithTheLoginGuidAfterTheRedirect()
        {
            if (host.Ui(() => OrionAdaptor.IsClientLoggedIn())) host.LogOut();
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_LOGIN);
            Form login = host.WaitForForm("FrmLoginMisalin");
            // After Next the form shows either the redirecting panel or panelLogin2b; the test
            // then does the browser panel's work itself, posting the sign-in data and then the
            // credentials with the page's hidden fields.
            host.Ui(() => { HostFixture.Find<TextBox>(login, "textBoxLeaderCode").Text = "carol@sso.example.com"; HostFixture.Press(login, "buttonNext"); });
            host.WaitFor(() => HostFixture.Find<Panel>(login, "panelRedirectingToIdp").Visible || HostFixture.Find<Panel>(login, "panelLogin2b").Visible, "the single sign-on panels");

            // What the browser panel posts, and then the user types on the stand-in's sign-in page:
            string signIn = host.Ui(() => OrionAdaptor.Saml2SignInUrl());
            var web = new WebClient();
            web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            string page = System.Text.Encoding.UTF8.GetString(web.UploadData(signIn, host.Ui(() => OrionAdaptor.Saml2SignInPostData())));
            Assert.Contains("carol@sso.example.com", page);
            // The regex reads a hidden input's single-quoted value; the value is HTML-decoded and
            // then URL-escaped before it is posted back.
            string Hidden(string name) => System.Text.RegularExpressions.Regex.Match(page, "name='" + name + "' value='([^']*)'").Groups[1].Value;
            var post = (HttpWebRequest)WebRequest.Create(signIn.Split('?')[0] + "?step=idp");
            post.Method = "POST";
            // Without automatic redirects the response's Location header stays readable; it is the
            // URL the add-in must accept as a successful sign-in.
            post.AllowAutoRedirect = false;
            post.ContentType = "application/x-www-form-urlencoded";
            byte[] form = System.Text.Encoding.ASCII.GetBytes("LOGIN_GUID=" + Uri.EscapeDataString(WebUtility.HtmlDecode(Hidden("LOGIN_GUID"))) + "&REDIRECT_URL=" + Uri.EscapeDataString(WebUtility.HtmlDecode(Hidden("REDIRECT_URL")))
                + "&email=carol%40sso.example.com&password=carol-pass-3");
            using (var body = post.GetRequestStream()) body.Write(form, 0, form.Length);
            string redirect;
            using (var answer = (HttpWebResponse)post.GetResponse()) redirect = answer.Headers["Location"];
            Assert.True(host.Ui(() => OrionAdaptor.IsSuccessfulIdpAuthRedirectUrl(new Uri(redirect))));

            // Mono's browser panel loads no page (its Document stays null), so the form's handling of this
            // navigation is not run: what it calls next logs in with the login GUID.
            host.Ui(() => typeof(UiActions).GetMethod("LoginWithLoginGuid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null));
            host.WaitFor(() => OrionAdaptor.IsClientLoggedIn(), "log-in with the login GUID");
            // After the GUID log-in the cached profile holds exactly this one conference, and the
            // toolbar then offers Join.
            Assert.Equal(new[] { "Carol board call" }, host.Ui(() => OrionAdaptor.CachedProfile.ConferenceList.Select(c => c.ConferenceName).ToArray()));
            host.WaitFor(() => host.Shows(BrandConstants.EXPL_TBAR_BUTTON_NAME_JOIN_CONFERENCE), "the join button");
            host.Ui(() => login.Hide());
        }

        [Fact]
        public void ScheduleFillsANewMeetingWithTheChosenConference()
        {
            // The chosen conference fills the new item as a meeting: the preview offers two
            // languages, and with the leader code included the location, leader code and join link
            // on the tioman port appear once Insert has run, which is why the location is waited
            // for.
            host.LogInAlice();
            host.Click(BrandConstants.EXPL_TBAR_BUTTON_NAME_SCHEDULE_CONFERENCE);
            Form preview = host.ChooseConference("Bob sales call");
            var meeting = (OutlookAppointment)host.Ui(() => host.App.ActiveInspector().CurrentItem);
            Assert.Equal(OlMeetingStatus.olMeeting, meeting.MeetingStatus);
            host.Ui(() =>
            {
                Assert.Equal(2, HostFixture.Find<ComboBox>(preview, "comboBoxLanguage").Items.Count);
                HostFixture.Find<CheckBox>(preview, "checkBoxIncludeLeaderCode").Checked = true;
                HostFixture.Press(preview, "buttonInsert");
            });
            host.WaitFor(() => meeting.Location != "", "the location");
            Assert.Equal("Conference call: Bob sales call", meeting.Location);
            Assert.Contains("Leader code: 2222333", meeting.Body);
            Assert.Contains("<http://localhost:" + host.Ports["tioman"] + "/webclient/join?pg=", meeting.Body);
            host.Ui(() => ((OutlookInspector)host.App.ActiveInspector()).Window.Close());
        }

        [Fact]
        public void InsertedInviteHoldsTheDialInsUnlessTheyAreHidden()
        {
            host.LogInAlice();
            foreach (bool hide in new[] { false, true })
            {
                // Run twice, with dial-ins shown and then hidden; InsertConfDetails is started
                // with Later because it opens the choose window, and the toll line must be in the
                // body only when the box is cleared.
                OutlookInspector inspector = host.Open((OutlookItem)host.Ui(() => host.App.CreateItem(OlItemType.olAppointmentItem)), OlEditorType.olEditorWord);
                host.Later(() => OutlookAdaptor.InsertConfDetails());
                Form preview = host.ChooseConference("Alice weekly team call");
                host.Ui(() =>
                {
                    HostFixture.Find<CheckBox>(preview, "checkBoxHideDialInNumbers").Checked = hide;
                    HostFixture.Press(preview, "buttonInsert");
                });
                host.WaitFor(() => inspector.Item.Body.Contains("Join online"), "the invite");
                Assert.Equal(!hide, inspector.Item.Body.Contains("United States (toll)\t+1 555 010 0100"));
                // The leader-code box is never set here, so the code must be absent in both runs.
                Assert.DoesNotContain("Leader code", inspector.Item.Body);
                host.Ui(() => inspector.Window.Close());
            }
        }

        [Fact]
        public void InsertIsOfferedOnUnsentMailAndAppointmentsAndRefusedForSentMail()
        {
            host.LogInAlice();
            OutlookInspector mail = host.Open(new OutlookMail(host.App, false), OlEditorType.olEditorHTML);
            Assert.NotNull(host.Ui(() => HostFixture.Button(mail.Window.ToolbarArea, BrandConstants.INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS)));
            // Caret 7 is just past "Hello,\n", which is seven characters long, so the invite must
            // start right after that line.
            host.Ui(() => { mail.Item.Body = "Hello,\n"; mail.Item.Caret = 7; });
            host.Later(() => HostFixture.Button(mail.Window.ToolbarArea, BrandConstants.INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS).PerformClick());
            Form preview = host.ChooseConference("Alice weekly team call");
            host.Ui(() => HostFixture.Press(preview, "buttonInsert"));
            host.WaitFor(() => ((OutlookMail)mail.Item).Subject != "", "the subject");
            Assert.Equal("Conference call: Alice weekly team call", ((OutlookMail)mail.Item).Subject);
            Assert.StartsWith("Hello,\nPlease join my conference call.", mail.Item.Body);
            host.Ui(() => mail.Window.Close());

            // The mail built with true gets no Insert button, and calling InsertConfDetails on it
            // anyway shows FrmMessageDialog with the not-supported text.
            OutlookInspector sent = host.Open(new OutlookMail(host.App, true), OlEditorType.olEditorHTML);
            Assert.Null(host.Ui(() => HostFixture.Button(sent.Window.ToolbarArea, BrandConstants.INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS)));
            host.Later(() => OutlookAdaptor.InsertConfDetails());
            Form refused = host.WaitForForm("FrmMessageDialog");
            Assert.Contains(HostFixture.Text("MESSAGE_INSERT_INVITE_NOT_SUPPORTED"), host.Ui(() => string.Join(" ", refused.Controls.Find("labelMessage", true).Select(c => c.Text))));
            host.Ui(() => { refused.Close(); sent.Window.Close(); });

            // An appointment in the plain-text editor still gets the Insert button.
            OutlookInspector appointment = host.Open(new OutlookAppointment(host.App), OlEditorType.olEditorText);
            Assert.NotNull(host.Ui(() => HostFixture.Button(appointment.Window.ToolbarArea, BrandConstants.INSP_TBAR_BUTTON_NAME_INSERT_CONF_DETAILS)));
            host.Ui(() => appointment.Window.Close());
        }

        [Fact]
        public void CopyMeetingLinkPutsTheFastJoinLinkOnTheClipboard()
        {
            host.LogInAlice();
            host.Later(() => UiActions.CopyMeetingLinkClicked());
            Form choose = host.WaitForForm("FrmChooseMyConference");
            host.Ui(() =>
            {
                HostFixture.Find<ListView>(choose, "listViewConferences").Items.Cast<ListViewItem>().First(i => i.Text.Trim() == "Alice weekly team call").Selected = true;
                HostFixture.Press(choose, "buttonAction");
            });
            host.WaitFor(() => Clipboard.ContainsText(), "the clipboard");
            // The copied link is the join URL on the tioman port for the chosen conference.
            Assert.Equal("http://localhost:" + host.Ports["tioman"] + "/webclient/join?pg=3444", host.Ui(() => Clipboard.GetText()));
        }

        [Fact]
        public void LogFilesAreWritten()
        {
            // Passes once any .log file under ConfigDir, at any depth, holds the given marker, so
            // it needs no log-in state.
            host.WaitFor(() => Directory.GetFiles(host.ConfigDir, "*.log", SearchOption.AllDirectories)
                .Any(f => File.ReadAllText(f).Contains("init_step:28")), "the log file");
        }

        [Fact]
        public void SettingsAreKeptAcrossARestart()
        {
            host.LogInAlice();
            // The saved profile is the one file ending in settings/p, with either separator; it
            // must be written and must not hold the raw "databag" element.
            string profile = Directory.GetFiles(host.ConfigDir, "*", SearchOption.AllDirectories).Single(f => f.EndsWith("settings/p") || f.EndsWith("settings\\p"));
            host.WaitFor(() => new FileInfo(profile).Length > 0, "the saved profile");
            Assert.DoesNotContain("databag", File.ReadAllText(profile));

            // A second start of the host, as after a restart, reads the add-in's settings back.
            string exe = Path.Combine(host.Root, "stubs", "OutlookStandIn", "bin", "Debug", "net48", "OutlookStandIn.exe");
            // Falls back to a copy next to the test binaries when the build-tree path does not
            // exist.
            if (!File.Exists(exe)) exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OutlookStandIn.exe");
            // Log files that existed before are listed first, so only the second host's new logs
            // count.
            string[] before = Directory.GetFiles(host.ConfigDir, "*add-in-*.log", SearchOption.AllDirectories);
            // The child process inherits this process's environment, including XDG_CONFIG_HOME set
            // to ConfigDir, so it reads the same settings.
            using (Process restarted = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
            {
                try
                {
                    host.WaitFor(() => Directory.GetFiles(host.ConfigDir, "*add-in-*.log", SearchOption.AllDirectories).Except(before)
                        .Any(f => !f.Contains("_profile") && File.ReadAllText(f).Contains("Initial CachedProfile.ConferenceList.Count=3 conferences")), "the restarted add-in's saved profile", 60);
                }
                finally
                {
                    // Killed in finally, so the second host never outlives the test, even when the
                    // wait fails.
                    restarted.Kill();
                }
            }
        }
    }
}
