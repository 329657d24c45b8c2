using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using StandInServers;
using Xunit;

namespace Enterprise.Tests
{
    // The adaptors keep the signed-in user, profile and alert state in statics, which other test classes
    // set too, so these run alone.
    [CollectionDefinition("add-in statics", DisableParallelization = true)]
    public class AddInStatics { }

    // 002/003: call-start alerts (poll, service bus, RDS), their rules, and the live monitor's renaming,
    // against the stand-in servers of stubs/StandInServers on free ports.
    [Collection("add-in statics")]
    public class AlertTests : IDisposable
    {
        private readonly Users users;
        /// <summary>
        /// One Conferences object is shared by Control, Tioman and Altair, so a call started
        /// through control is the call that those servers answer about.
        /// </summary>
        private readonly Conferences conferences = new Conferences();
        private readonly Control control;
        private readonly List<StandInServer> servers = new List<StandInServer>();
        private readonly PushAckServer push;

        /// <summary>
        /// Runs once before the class's first test, and gives both variables paths under the temp
        /// folder that are unique to this run through a new GUID.
        /// </summary>
        static AlertTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "alert-tests-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("SERVICEBUS_STANDIN_ROOT", Path.Combine(Path.GetTempPath(), "alert-tests-bus-" + Guid.NewGuid().ToString("N")));
        }

        public AlertTests()
        {
            FreshProcess.Reset();
            var ports = new Dictionary<string, int>();
            // HostOf reads ports, which Serve fills below. A name that is not served gives null,
            // and Users.Profile then leaves that {name} placeholder as it is. Profiles are filled
            // only at SignIn, after every server is up.
            users = new Users(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")) { HostOf = name => ports.ContainsKey(name) ? "localhost:" + ports[name] : null };
            var rds = new RdsServer(path => users.All.Find(u => Users.RdsPath(u) == path)?.RdsToken);
            control = new Control(users, conferences, rds);
            push = new PushAckServer(users);
            Serve("rds", rds, ports);
            Serve("push", push, ports);
            Serve("tioman", new TiomanServer(users, conferences), ports);
            Serve("altair", new AltairServer(users, conferences), ports);
        }

        private void Serve(string name, StandInServer server, Dictionary<string, int> ports)
        {
            // Binding port 0 lets the OS pick a free loopback port, and stopping the listener
            // frees it for the server. A pick such as 50443 is drawn again because it ends in 443.
            do
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                ports[name] = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            } while (ports[name].ToString().EndsWith("443")); // the monitor takes a port ending in 443 for https
            server.Start("http://localhost:" + ports[name] + "/");
            servers.Add(server);
        }

        public void Dispose()
        {
            CsaServerAdaptor.Stop();
            PushNotificationAdaptor.Dispose();
            servers.ForEach(s => s.Dispose());
            UiThread.CloseWindows();
        }

        /// <summary>Signs the add-in's state in as the stand-in user: the profile Orion would answer, cached.</summary>
        private Conference SignIn(string email)
        {
            StandInUser user = users.ByEmail(email);
            OrionAdaptor.Init(new Brand { PartnerUri = user.PartnerUri });
            var profile = users.Profile(user);
            // Adds STATUS 200 as the first elem of the profile's top databag before OrionProfile
            // parses the text.
            profile.Root.Element("databag").AddFirst(new System.Xml.Linq.XElement("elem", new System.Xml.Linq.XAttribute("name", "STATUS"), "200"));
            AppSettings.R2UserGuid = user.R2UserGuid;
            OrionAdaptor.CachedProfile = new OrionProfile(profile.ToString());
            // The first conference of the cached profile is the one each test starts, ends or
            // pushes for.
            return OrionAdaptor.CachedProfile.ConferenceList[0];
        }

        /// <summary>
        /// Checks every 100 ms for up to 150 rounds (about 15 s) and then once more. It returns
        /// true as soon as the condition holds, and false only if the condition still fails at the
        /// end.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void PollingMarksAStartedConferenceActiveAndAnEndedOneInactive()
        {
            Conference conference = SignIn("alice@example.com");
            control.Execute("start " + conference.AccessCodeLeader);
            CsaServerAdaptor.Start(new Brand());

            Assert.True(WaitFor(() => Conference.GetCachedConferenceActiveState(conference)));
            Assert.NotEqual(string.Empty, Conference.GetCachedConferenceCallStartTimeCaption(conference));
            control.Execute("end " + conference.AccessCodeLeader);
            Assert.True(WaitFor(() => !Conference.GetCachedConferenceActiveState(conference)));
        }

        [Fact]
        public void ServiceBusPushRaisesTheAlertAndSendsItsReceipt()
        {
            PushRaisesTheAlertAndSendsItsReceipt("dave@example.com", "on the service bus");
        }

        [Fact]
        public void RdsPushRaisesTheAlertAndSendsItsReceipt()
        {
            PushRaisesTheAlertAndSendsItsReceipt("bob@example.com", "queued CSA push");
        }

        private void PushRaisesTheAlertAndSendsItsReceipt(string email, string sentBy)
        {
            Conference conference = SignIn(email);
            Assert.True(PushNotificationAdaptor.IsPushNotificationPack());
            CsaServerAdaptor.Start(new Brand());
            // With a push notification pack, the poll thread is expected to end; the call starts
            // only once it has ended.
            Assert.True(WaitFor(() => !CsaServerAdaptor.IsCsaServerThreadRunning));

            string answer = control.Execute("start " + conference.AccessCodeLeader);
            Assert.Contains(sentBy, answer);
            // The event id is the word of control's answer that is 36 characters long (8-4-4-4-12
            // with hyphens) and parses as a GUID.
            string eventId = answer.Split(' ').First(w => w.Length == 36 && Guid.TryParse(w, out _));

            Assert.True(WaitFor(() => Conference.GetCachedConferenceActiveState(conference)));
            // Each round fetches the push server's receipts page again, until it lists the event
            // id followed by a space.
            Assert.True(WaitFor(() => new WebClient().DownloadString(push.Prefix + "receipts").Contains(eventId + " ")));
            control.Execute("end " + conference.AccessCodeLeader);
        }

        [Fact]
        public void APushOlderThanItsDisplayDurationShowsNothingAndANewPushClearsIgnored()
        {
            Conference conference = SignIn("bob@example.com");
            CsaServerAdaptor.PopulateConferenceTokens();
            Conference.SetCachedConferenceIgnoredState(conference, true);

            // the client pack leaves CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS at its 600 s default
            CsaServerAdaptor.ProcessCSAPushMessage(DateTime.UtcNow.AddSeconds(-601).ToString("yyyy-MM-ddTHH:mm:ss"), conference.AccessCodeParticipant);
            // Started 601 s ago with a 600 s duration, the alert would have hidden 1 s ago, so it
            // stays inactive, while the ignored flag is still cleared.
            Assert.False(Conference.GetCachedConferenceActiveState(conference));
            Assert.False(Conference.GetCachedConferenceIgnoredState(conference));

            Conference.SetCachedConferenceIgnoredState(conference, true);
            DateTime start = DateTime.UtcNow.AddSeconds(-590);
            // 590 s ago plus 600 s puts auto-hide 10 s ahead, so the alert shows. The check below
            // compares the two times to the second with the "s" format.
            CsaServerAdaptor.ProcessCSAPushMessage(start.ToString("yyyy-MM-ddTHH:mm:ss"), conference.AccessCodeLeader);
            Assert.True(Conference.GetCachedConferenceActiveState(conference));
            Assert.False(Conference.GetCachedConferenceIgnoredState(conference));
            Assert.Equal(start.AddSeconds(600).ToString("s"), Conference.GetCachedConferenceAutoHideDateTimeUtc(conference).ToString("s"));

            // a code that is no conference of the user's changes nothing
            CsaServerAdaptor.ProcessCSAPushMessage(start.ToString("yyyy-MM-ddTHH:mm:ss"), "9999999");
            Assert.True(Conference.GetCachedConferenceActiveState(conference));
        }

        [Fact]
        public void ATickEndsAPushedAlertOnceItsAutoHideTimeHasPassed()
        {
            Conference conference = SignIn("bob@example.com");
            CsaServerAdaptor.PopulateConferenceTokens();
            // 598 s ago leaves 2 s before auto-hide, so the first tick keeps the alert and the
            // tick after a 3 s sleep ends it.
            CsaServerAdaptor.ProcessCSAPushMessage(DateTime.UtcNow.AddSeconds(-598).ToString("yyyy-MM-ddTHH:mm:ss"), conference.AccessCodeLeader);
            // UiTimerTick is private and static, so it is reached by reflection and invoked with a
            // null sender and EventArgs.Empty.
            var tick = typeof(UiActions).GetMethod("UiTimerTick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            // the UI timer ticks on the UI thread, where the alert window is shown
            UiThread.Run(() => tick.Invoke(null, new object[] { null, EventArgs.Empty }));
            Assert.True(Conference.GetCachedConferenceActiveState(conference));
            Thread.Sleep(3000);
            UiThread.Run(() => tick.Invoke(null, new object[] { null, EventArgs.Empty }));
            Assert.False(Conference.GetCachedConferenceActiveState(conference));
        }

        [Fact]
        public void AnAlertTickMonitorsTheConferenceAndNamesLegsFromContactsAndTheGlobalAddressList()
        {
            Conference conference = SignIn("alice@example.com");
            control.Execute("start " + conference.AccessCodeLeader + " +15551230001 +15551230003 +15550000000");
            Conference.SetCachedConferenceActiveState(conference, true);
            OutlookAdaptor.OlApp = new OutlookStandIn.OutlookApplication();

            // the handler the add-in's start subscribes to UiActions.OnConferenceAlert, on two ticks
            OutlookAdaptor.MonitorConference(conference);
            OutlookAdaptor.MonitorConference(conference);

            RunningConference call = conferences.Running(conference.R2ConfGuid);
            // Waits for exactly two renamed legs; the leg names then stay in the order the legs
            // were started.
            Assert.True(WaitFor(() => conferences.LegsOf(call).Count(l => l.Renamed) == 2));
            Assert.Equal(new[] { "Dana Contact", "Frank Exchange", "+15550000000" }, conferences.LegsOf(call).Select(l => l.Name));
            control.Execute("end " + conference.AccessCodeLeader);
            // Ending the call is expected to remove the conference's monitor from the active list.
            Assert.True(WaitFor(() => AltairAdapter.GetActiveConferenceMonitor().Count == 0));
            Conference.SetCachedConferenceActiveState(conference, false);
        }

        [Fact]
        public void AContactMatchesOnTheLastEightDigitsOfAnyOfItsNumbers()
        {
            OutlookAdaptor.OlApp = new OutlookStandIn.OutlookApplication();

            // stubs/OutlookStandIn/addressbook.xml: contacts Dana (home) and Erin (mobile); in the
            // global address list the Exchange user Frank (business) and the contact Grace (home)
            Assert.Equal("Dana Contact", OutlookAdaptor.SearchContactProfile("+1 555 123 0001"));
            // Only digits count: 0044 5 1230002 becomes 004451230002, whose last eight digits
            // 51230002 are compared with each number of each contact.
            Assert.Equal("Erin Contact", OutlookAdaptor.SearchContactProfile("0044 5 1230002"));
            Assert.Equal("Frank Exchange", OutlookAdaptor.SearchContactProfile("+15551230003"));
            Assert.Equal("Grace Gal", OutlookAdaptor.SearchContactProfile("15551230004"));
            // 51230005 matches no entry, and an empty number gives null as well.
            Assert.Null(OutlookAdaptor.SearchContactProfile("+15551230005"));
            Assert.Null(OutlookAdaptor.SearchContactProfile(""));
        }

        [Fact]
        public void TheMonitorRenamesOnlyTheLegWhoseNumberTheHandlerNames()
        {
            Conference conference = SignIn("alice@example.com");
            control.Execute("start " + conference.AccessCodeLeader + " +15551230001 +15559990000");
            Conference.SetCachedConferenceActiveState(conference, true);
            var asked = new List<string>();

            AltairAdapter.InitConferenceMonitor(conference);
            ConferenceMonitor monitor = Assert.Single(AltairAdapter.GetActiveConferenceMonitor(), m => m.R2ConfGuid == conference.R2ConfGuid);
            // Records every number it is asked about and names only +15551230001, so the other leg
            // must keep its number.
            monitor.OnSearchDisplayName += number => { lock (asked) asked.Add(number); return number == "+15551230001" ? "Dana Contact" : null; };
            // Started twice; the assertion below still expects the named number to be asked
            // exactly once.
            AltairAdapter.StartConferenceMonitor();
            AltairAdapter.StartConferenceMonitor();

            RunningConference call = conferences.Running(conference.R2ConfGuid);
            Assert.True(WaitFor(() => conferences.LegsOf(call).Any(l => l.Renamed)));
            // The extra 3 s lets more monitor rounds run, so a repeated question about the renamed
            // leg would show in asked.
            Thread.Sleep(3000);
            Assert.Equal(new[] { "Dana Contact", "+15559990000" }, conferences.LegsOf(call).Select(l => l.Name));
            // each unnamed leg is asked about once a round; the renamed leg never again
            lock (asked) Assert.Equal(1, asked.Count(n => n == "+15551230001"));

            control.Execute("end " + conference.AccessCodeLeader);
            // Ending the call must drop this monitor object from the active list.
            Assert.True(WaitFor(() => !AltairAdapter.GetActiveConferenceMonitor().Contains(monitor)));
            Conference.SetCachedConferenceActiveState(conference, false);
        }
    }
}
