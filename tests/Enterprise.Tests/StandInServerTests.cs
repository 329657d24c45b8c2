/*
 * Runs the client adaptors in this process against in-process servers that serve a per-instance
 * copy of the build's data folder. The constructor copies the data, picks free ports, starts the
 * servers and writes their address into the settings before the adaptor is initialized. Dispose
 * tears down the client side first and closes the servers last. Each test logs in the way the form
 * does and then waits on the adaptor's background work by polling, because the calls return before
 * that work finishes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using StandInServers;
using Xunit;


namespace Enterprise.Tests
{
    /// <summary>002's own code against the stand-in servers, started in this process on free ports.</summary>
    public class StandInServerTests : IDisposable
    {
        /// <summary>
        /// The test account whose profile file, profile-alice.xml, sits in the copied data.
        /// </summary>
        private const string Alice = "alice@example.com";
        /// <summary>
        /// A new directory for each instance, so a test that edits or touches a file never affects
        /// the source data or another test.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "standin-data-" + Guid.NewGuid().ToString("N"));
        private readonly StandIns standIns;

        public StandInServerTests()
        {
            FreshProcess.Reset();
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Keeps the relative path: for example, source/sub/a.xml becomes
                // dataDir/sub/a.xml.
                string copy = dataDir + file.Substring(source.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            var ports = StandIns.DefaultPorts();
            // each probe is held until all are taken, so no two servers are given the same port
            var probes = new System.Collections.Generic.List<TcpListener>();
            foreach (string name in ports.Keys.ToList())
            {
                // Draws again until the port number doesn't end in 443; for example, 50443 is
                // rejected and another port is taken.
                do ports[name] = HostFixture.freePort(probes);
                while (ports[name].ToString().EndsWith("443")); // the monitor takes a port ending in 443 for https
            }
            // The probes are released only after every server has its port, just before the
            // servers bind them.
            probes.ForEach(p => p.Stop());
            standIns = new StandIns(dataDir, Path.Combine(dataDir, "out"), ports);
            // a dev build takes the provisioning host and partner from its settings files
            Utils.WriteStringKeyValueToSettingsFiles("PROV_AUTODETECT_HOSTNAME", "localhost:" + ports["orion"]);
            Utils.WriteStringKeyValueToSettingsFiles("PARTNER_URI", "urn:partner:standin");
            // Initialized after the settings are written, so it finds the local provisioning host
            // and partner.
            OrionAdaptor.Init(new Brand());
        }

        public void Dispose()
        {
            // The client adaptors stop and log out while the servers are still running; the
            // servers are disposed last.
            CsaServerAdaptor.Stop();
            PushNotificationAdaptor.Dispose();
            OrionAdaptor.LogOut(OrionProfile.ForceLogin, string.Empty, true);
            standIns.Dispose();
        }

        /// <summary>
        /// Checks every 100 ms until the condition holds or the time runs out; a timeout returns
        /// without failing, so callers assert afterwards.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>As the login form does it: the e-mail's login method first, then the password.</summary>
        private static void LogIn(string email, string password)
        {
            // Logging out first makes every log-in start from the same state.
            OrionAdaptor.LogOut(OrionProfile.ForceLogin, string.Empty, true);
            var method = new ManualResetEventSlim();
            EventHandler found = (s, e) => method.Set();
            GetLoginMethodResult.Helper.GetLoginMethodUpdated += found;
            OrionAdaptor.GetLoginMethod(email);
            // Fails the test if the login-method reply doesn't arrive within 20 seconds; the
            // handler is then removed so later lookups don't signal it.
            Assert.True(method.Wait(20000));
            GetLoginMethodResult.Helper.GetLoginMethodUpdated -= found;
            OrionAdaptor.StartWithCredentials(new AccessCodePair(email, password));
            // The credentials are handled on the adaptor's thread, so this waits for that thread
            // to finish.
            WaitFor(() => !OrionAdaptor.IsOrionThreadRunning);
        }

        private static void RefreshProfile()
        {
            // Starting without credentials refreshes the profile of the user already logged in.
            OrionAdaptor.Start();
            WaitFor(() => !OrionAdaptor.IsOrionThreadRunning);
        }

        private Conference Cached(string leaderCode)
        {
            // Single throws if no conference, or more than one, has that leader code.
            return OrionAdaptor.CachedProfile.ConferenceList.Single(c => c.AccessCodeLeader == leaderCode);
        }

        [Fact]
        public void PasswordLogInCachesTheProfileAndRefreshesItOnlyWhenChanged()
        {
            LogIn(Alice, "alice-pass-1");
            OrionProfile loggedIn = OrionAdaptor.CachedProfile;
            Assert.Equal(200, loggedIn.Status);
            Assert.Equal("6f1c2a0e-5b7d-4c1e-9a55-1d2f3e4a5b01", AppSettings.R2UserGuid);
            // The order is asserted as the profile lists the conferences, not sorted.
            Assert.Equal(new[] { "1111222", "5555666", "2222333" }, loggedIn.ConferenceList.Select(c => c.AccessCodeLeader));
            Assert.True(Cached("2222333").IsDelegatedToMe);

            RefreshProfile();
            Assert.Same(loggedIn, OrionAdaptor.CachedProfile); // 202: nothing changed

            // Moving the file's write time a minute ahead makes the server treat the profile as
            // changed, so the next refresh gets a new object.
            File.SetLastWriteTimeUtc(Path.Combine(dataDir, "profile-alice.xml"), DateTime.UtcNow.AddMinutes(1));
            RefreshProfile();
            Assert.NotSame(loggedIn, OrionAdaptor.CachedProfile); // 200: the edited profile
            Assert.Equal(200, OrionAdaptor.CachedProfile.Status);
            Assert.NotEqual(loggedIn.LastRefreshTs, OrionAdaptor.CachedProfile.LastRefreshTs);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            LogIn(Alice, "not-her-password");
            Assert.Equal(OrionAdaptor.RESPONSE_STATUS_CHALLENGE_USER_7404, OrionAdaptor.CachedProfile.Status);
            Assert.Equal("LOGIN_MESSAGE_NOT_FOUND", OrionAdaptor.OrionMessage.Message);
            // A refused log-in leaves no user GUID stored.
            Assert.Equal(string.Empty, AppSettings.R2UserGuid);

            // the form's own characters in a right password reach the server as typed
            standIns.Users.ByEmail(Alice).Password = "alice&pass+1";
            LogIn(Alice, "alice&pass+1");
            Assert.Equal(200, OrionAdaptor.CachedProfile.Status);
        }

        [Fact]
        public void CallStartPollMarksTheStartedConferenceActive()
        {
            LogIn(Alice, "alice-pass-1"); // a good log-in (re)starts the call-start poll
            Assert.False(Conference.GetCachedConferenceActiveState(Cached("1111222")));
            standIns.Control.Execute("start 1111222");
            // This can time out quietly; the assert below then reports the failure.
            WaitFor(() => Conference.GetCachedConferenceActiveState(Cached("1111222")));
            Assert.True(Conference.GetCachedConferenceActiveState(Cached("1111222")));
            Assert.False(Conference.GetCachedConferenceActiveState(Cached("5555666")));
        }

        [Fact]
        public void MonitorSessionRenamesALegFromItsNumber()
        {
            LogIn(Alice, "alice-pass-1");
            // Starts the call with one participant leg at that number.
            standIns.Control.Execute("start 5555666 +15551230001");
            Conference conference = Cached("5555666");
            // Marked active by hand here, because this test doesn't wait for the call-start poll.
            Conference.SetCachedConferenceActiveState(conference, true);
            AltairAdapter.InitConferenceMonitor(conference);
            ConferenceMonitor monitor = AltairAdapter.GetActiveConferenceMonitor().Single(m => m.R2ConfGuid == conference.R2ConfGuid);
            // Gives a name for the one number and null for any other.
            monitor.OnSearchDisplayName += number => number == "+15551230001" ? "Dave Smith" : null;
            AltairAdapter.StartConferenceMonitor();
            RunningConference call = standIns.Conferences.Running(conference.R2ConfGuid);
            // Waits until the server's leg is renamed, then stops the monitors before the name is
            // read.
            WaitFor(() => standIns.Conferences.LegsOf(call).Single().Renamed);
            AltairAdapter.StopAllConferenceMonitor();
            Assert.Equal("Dave Smith", standIns.Conferences.LegsOf(call).Single().Name);
        }

        [Fact]
        public void PushedCallStartIsAcknowledgedWithAReceipt()
        {
            LogIn("bob@example.com", "bob-pass-2"); // Bob's profile takes call-start alerts by RDS push
            string queued = standIns.Control.Execute("start 2222333");
            // The id is the fourth space-separated word of the "queued CSA push" line; for
            // example, "queued CSA push e42 …" yields "e42".
            string eventId = queued.Split('\n').Single(l => l.StartsWith("queued CSA push ")).Split(' ')[3];
            // Only the port is taken from PUSH_ACK_URL; the receipts list is read from localhost
            // at /receipts.
            string receiptsUrl = "http://localhost:" + new Uri(XpClientPack.GetCachedOverridableStringValue("PUSH_ACK_URL", "")).Port + "/receipts";
            WaitFor(() => new WebClient().DownloadString(receiptsUrl).Contains(eventId));
            // The receipts list must begin with this event's id followed by a space.
            Assert.StartsWith(eventId + " ", new WebClient().DownloadString(receiptsUrl));
            // the receipt is posted on its own thread before the event is handled, so the alert state may follow it
            WaitFor(() => Conference.GetCachedConferenceActiveState(Cached("2222333")));
            Assert.True(Conference.GetCachedConferenceActiveState(Cached("2222333")));
        }
    }
}
