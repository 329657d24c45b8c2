/*
 * Tests the add-in's profile parsing, invite substitution, dial-in and settings persistence,
 * version checks and analytics against a hand-built Orion profile and a local analytics server.
 * The profile XML is put together once from the E, Bag and DialIn helpers and shared by every
 * test; a test that needs a variant makes one with Replace. The adaptors keep their state in
 * statics, so each test sets the brand or settings it depends on before it acts. The static
 * constructor points ApplicationData at a new temporary folder, so the settings files these tests
 * write never mix with files from an earlier run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Newtonsoft.Json.Linq;
using StandInServers;
using Xunit;

namespace Enterprise.Tests
{
    // 002: the profile, invites, settings files and upgrade checks the add-in's jobs rest on.
    public class ComTests
    {
        /// <summary>
        /// Runs once before any test of the class touches ApplicationData; the N-format Guid gives
        /// every run its own empty folder.
        /// </summary>
        static ComTests()
        {
            // settings files go under ApplicationData, which Mono takes from XDG_CONFIG_HOME
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "com-tests-" + Guid.NewGuid().ToString("N")));
        }

        private static string E(string name, string value)
        {
            // The value is escaped so that template text such as "Call: <<SUBJECT>>" stays
            // character data: it is stored as &lt;&lt;SUBJECT&gt;&gt; and parsed back unchanged.
            // The name is not escaped, so names must be plain, as all of the ones used here are.
            return "<elem name=\"" + name + "\">" + SecurityElement.Escape(value) + "</elem>";
        }

        private static string Bag(string name, params string[] items)
        {
            // The databag repeats the elem's name: Bag("UC", x) gives <elem name="UC"><databag
            // name="UC">x</databag></elem>.
            return "<elem name=\"" + name + "\"><databag name=\"" + name + "\">" + string.Concat(items) + "</databag></elem>";
        }

        private static string DialIn(int index, string id, string name, string number, int type)
        {
            // The type argument becomes DNRG_TYPE_ID, which decides which of the conference's
            // dial-in lists the entry joins.
            return Bag("DI[" + index + "]", E("UFK_DIALIN", id), E("DISPLAY_NAME", name), E("DISPLAY_NUMBER", number), E("DNRG_TYPE_ID", type.ToString()));
        }

        /// <summary>
        /// The conference's four dial-ins are 501 three times (types 110, 100 and 120) and 503 once
        /// (type 100). The \n in the verbatim TEMPLATE_BODY is a literal backslash-n, which the
        /// invite test expects to come out as Environment.NewLine.
        /// </summary>
        private static readonly string Profile = "<root><databag name=\".\">" + E("STATUS", "200")
            + Bag("UC", E("DISPLAY_NAME_USER", "Alice"), E("R2USER_GUID", "u-1"), E("IETF_RFC4646", "en-US"))
            + Bag("XP", Bag("CLIENTPACK", E("INVITE_TEMPLATE_LANGUAGE_CSV_LIST", "en-US"), E("ORION_PRIMARY", "orion.test")))
            + Bag("CC", E("_CONFERENCE_COUNT", "1"), Bag("CONF[1]", E("CONFERENCE_NAME", "Weekly"), E("ACCESSCODE_LEADER", "1111"),
                E("ACCESSCODE_PARTICIPANT", "2222"), E("R2CONF_GUID", "c-1"), E("_DIALIN_COUNT", "4"),
                DialIn(1, "501", "United States", "+1 555 0100", 110), DialIn(2, "501", "United States", "+1 555 0100", 100),
                DialIn(3, "503", "France", "+33 1 0100", 100), DialIn(4, "501", "United States", "+1 555 0100", 120)))
            + Bag("IT", E("_INVITE_TEMPLATE_COUNT", "2"))
            + Bag("IT[1]", E("IETF_RFC4646", "en-US"), E("TEMPLATE_SUBJECT", "Call: <<SUBJECT>> <<UNKNOWN>>"),
                E("TEMPLATE_BODY", @"Join <<SUBJECT>>\nLeader <<LEADER_CODE>>, participant <<PARTICIPANT_CODE>>\n<<VCF_UF1>>\nDial: <<DIALIN_LIST>>"))
            + Bag("IT[2]", E("IETF_RFC4646", "fr-FR"), E("TEMPLATE_BODY", "Bonjour"))
            + Bag("JF", E("_JOIN_FROM_COUNT", "2"))
            + Bag("JF[1]", E("DISPLAY_NAME", "Head office"), E("E164", "15550100200"))
            + Bag("JF[2]", E("DISPLAY_NAME", "London office"), E("E164", "442079460200"))
            + "</databag></root>";

        [Fact]
        public void ProfileXmlGivesConferencesDialInsTemplatesAndJoinFromNumbers()
        {
            var profile = new OrionProfile(Profile);

            Assert.Equal(200, profile.Status);
            Assert.Equal("Alice", profile.User.DisplayNameUser);
            var conference = Assert.Single(profile.ConferenceList);
            Assert.Equal("Weekly", conference.ConferenceName);
            Assert.Equal("1111", conference.AccessCodeLeader);
            Assert.Equal(new[] { "501" }, conference.PrimaryDialInList.Select(d => d.UfkDialin));
            // 501 appears three times in the profile but is listed once. 503 carries only type
            // 100, and it is absent from the primary and default lists.
            Assert.Equal(new[] { "501", "503" }, conference.AvailableDialInList.Select(d => d.UfkDialin));
            Assert.Equal(new[] { "501" }, conference.DefaultDialInList.Select(d => d.UfkDialin));
            // the language filter keeps the en-US template only
            Assert.Equal("en-US", Assert.Single(profile.InviteTemplateList).IetfRfc4646);
            // Join-from entries keep the order of JF[1] and JF[2].
            Assert.Equal(new[] { "Head office:15550100200", "London office:442079460200" },
                profile.JoinFromList.Select(j => j.DisplayName + ":" + j.E164));
            // Comes from XP/CLIENTPACK's ORION_PRIMARY.
            Assert.Equal(new[] { "orion.test" }, profile.ServerList);
        }

        [Fact]
        public void InviteTextHasItsTagsSubstituted()
        {
            // The brand's environment decides how settings files are stored, as
            // SettingsAreEncryptedExceptInADevBuild shows; setting it here keeps the result from
            // depending on which test ran before.
            Utils.Init(new Brand { Environment = Constants.Environment.Dev });
            var profile = new OrionProfile(Profile);
            var conference = profile.ConferenceList[0];
            // with nothing saved, the dial-ins of the default list are the ones selected
            DialInSelection.ApplyDialInSelectionStatusesFromSettingsFiles(profile.ConferenceList);
            var template = profile.InviteTemplateList[0];

            string nl = Environment.NewLine;
            // the VCF_UF1 line is empty once substituted, so it is left out
            Assert.Equal("Join Weekly" + nl + "Leader 1111, participant 2222" + nl + "Dial: United States: +1 555 0100" + nl,
                template.SubstitutedInviteBodyText(conference));
            // <<UNKNOWN>> has no value, so it becomes empty and leaves the space before it at the
            // end.
            Assert.Equal("Call: Weekly ", template.SubstitutedInviteSubject(conference));
        }

        [Fact]
        public void ASavedDialInTheServerNoLongerOffersIsReportedDeleted()
        {
            Utils.Init(new Brand { Environment = Constants.Environment.Dev });
            // Saves the selection statuses of the unchanged profile so there is a saved state to
            // compare with. The Replace that follows changes the UFK_DIALIN of all three 501
            // entries, the only texts that are exactly 501.
            DialInSelection.WriteDialInSelectionStatusesToSettingsFiles(new OrionProfile(Profile).ConferenceList[0]);
            // 501 was saved before 503; the server now offers 509 and 503
            var conferences = new OrionProfile(Profile.Replace(">501<", ">509<")).ConferenceList;
            DialInSelection.ApplyDialInSelectionStatusesFromSettingsFiles(conferences);
            Assert.True(conferences[0].DialInDeleted);
        }

        [Fact]
        public void SettingsAreEncryptedExceptInADevBuild()
        {
            string value = "<PersonalNumbers><JoinNumber DisplayName=\"Home\" /></PersonalNumbers>";
            // The key "t" is appended straight onto LOCAL_CACHED_SETTINGS_PATH under
            // ApplicationData, which the static constructor has already redirected.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Constants.LOCAL_CACHED_SETTINGS_PATH) + "t";

            Utils.Init(new Brand { Environment = Constants.Environment.Prod });
            Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("t", value);
            // encrypted: neither the text nor its gzip form
            Assert.NotEqual(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(file).Take(2));
            Assert.Equal(value, Utils.ReadEncryptedBinaryValueFromSettingsFiles("t"));

            Utils.Init(new Brand { Environment = Constants.Environment.Dev });
            // Same key as the Prod write, so this overwrites that file; each read-back uses the
            // brand set last.
            Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("t", value);
            using (var plain = new StreamReader(new GZipStream(File.OpenRead(file), CompressionMode.Decompress)))
            {
                Assert.Equal(value, plain.ReadToEnd());
            }
            Assert.Equal(value, Utils.ReadEncryptedBinaryValueFromSettingsFiles("t"));
        }

        [Fact]
        public void UpgradeChecksCompareVersionsSegmentBySegment()
        {
            OrionAdaptor.Init(new Brand { Environment = Constants.Environment.Prod, BUILD_NUMBER = "24.06.01.9" });

            AppSettings.MinimumVersion = "24.06.01.10";
            Assert.True(OrionAdaptor.IsUpgradeRequired());
            // a three-segment version counts as build 0 of that day
            AppSettings.MinimumVersion = "24.06.01";
            Assert.False(OrionAdaptor.IsUpgradeRequired());
            // a segment's letters are left out, and a short three-segment version is padded too
            AppSettings.MinimumVersion = "24.06.01.10f";
            Assert.True(OrionAdaptor.IsUpgradeRequired());
            AppSettings.MinimumVersion = "24.6.1";
            Assert.False(OrionAdaptor.IsUpgradeRequired());

            AppSettings.UpgradeUrl = "https://upgrade.test/setup.exe";
            AppSettings.CurrentVersion = "24.10.01.1";
            // 24.10 is newer than the running 24.06 build, so an upgrade is offered; an equal
            // version offers none.
            Assert.True(OrionAdaptor.IsUpgradeAvailable());
            AppSettings.CurrentVersion = "24.06.01.9";
            Assert.False(OrionAdaptor.IsUpgradeAvailable());
        }

        [Fact]
        public void TrackArrivesAsItsJsonBatchAtTheAnalyticsEndpoint()
        {
            string received = Path.Combine(Path.GetTempPath(), "analytics-" + Guid.NewGuid().ToString("N") + ".jsonl");
            // Port 0 asks the system for a free loopback port; the listener is stopped at once so
            // that the AnalyticsServer can bind the number it was given.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Only requests carrying test-write-key are accepted. The test then reads each line of
            // the received file as JSON holding body.batch.
            using (var server = new AnalyticsServer(key => key == "test-write-key", received))
            {
                server.Start("http://localhost:" + port + "/");
                // Must be set before Identify so that the client it creates sends to this server.
                Segment.Defaults.Host = "http://localhost:" + port;
                AppSettings.SegmentWriteKey = "test-write-key";
                AppSettings.R2UserGuid = "u-1";
                // as at log-in: a client made for this host, whatever ran before
                AnalyticsAdaptor.Identify();

                AnalyticsAdaptor.Track(AnalyticsAdaptor.TRACK_EVENT_NAME_MEETING_LINK_COPIED,
                    new Dictionary<string, string> { { AnalyticsAdaptor.TRACK_PROPERTY_NAME_VIA, "Ribbon button" } });
                // stopping sends what is still queued
                AnalyticsAdaptor.Stop();

                // Batches from every request are flattened, since the track message may arrive
                // with other messages or in a separate post; the Single call then picks out the
                // one track message.
                var messages = File.ReadAllLines(received).SelectMany(line => JObject.Parse(line)["body"]["batch"]).ToList();
                var track = Assert.Single(messages, m => (string)m["type"] == "track");
                Assert.Equal("Meeting Link Copied", (string)track["event"]);
                Assert.Equal("Ribbon button", (string)track["properties"]["via"]);
                Assert.Equal("u-1", (string)track["userId"]);
                // The product name is never passed to Track, so it must be filled in by the
                // adaptor's own context.
                Assert.Equal("Outlook add-in", (string)track["context"]["product"]["name"]);
            }
        }
    }
}
