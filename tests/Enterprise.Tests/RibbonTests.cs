/*
 * Checks that the ribbon's login groups and main groups swap visibility with the cached profile's
 * state. A fake host answers each invalidation by asking the ribbon whether that control is
 * visible, and records the answer. The test loads the ribbon into the host, then calls the
 * adaptor's private visibility tick by reflection once for each log-in state and checks what the
 * host recorded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using com.nordelor.jalvotix.adaptor;
using Microsoft.Office.Core;
using Xunit;

namespace Enterprise.Tests
{
    // 003's ribbon: its groups follow the log-in state as the add-in's UI tick invalidates them.
    public class RibbonTests
    {
        /// <summary>
        /// A bare control that carries only the id and tag, which is all GetVisible receives in
        /// this test.
        /// </summary>
        class Control : IRibbonControl
        {
            public string Id { get; set; }
            public object Context { get; set; }
            public string Tag { get; set; }
        }

        // The host's side: on an invalidation it asks the ribbon again whether that control shows.
        class Host : IRibbonUI
        {
            /// <summary>
            /// Filled by InvalidateControl and cleared before each tick, so an answer left from the
            /// previous state can't pass the asserts; a group the tick never invalidated makes the
            /// lookup throw.
            /// </summary>
            internal readonly Dictionary<string, bool> Visible = new Dictionary<string, bool>();
            readonly Ribbon ribbon;
            readonly Dictionary<string, string> tags;

            internal Host(Ribbon ribbon)
            {
                this.ribbon = ribbon;
                // Maps every element that has an id in the three ribbons' custom UI XML to its
                // tag, or to null if it has no tag; an id repeated across ribbons would make
                // ToDictionary throw.
                tags = new[] { "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Compose", "Microsoft.Outlook.Appointment" }
                    .SelectMany(id => XDocument.Parse(ribbon.GetCustomUI(id)).Descendants())
                    .Where(e => e.Attribute("id") != null).ToDictionary(e => (string)e.Attribute("id"), e => (string)e.Attribute("tag"));
            }

            public void InvalidateControl(string ControlID)
            {
                // Throws for an id absent from the ribbon XML, so invalidating an unknown control
                // fails the test.
                Visible[ControlID] = ribbon.GetVisible(new Control { Id = ControlID, Tag = tags[ControlID] });
            }
        }

        public RibbonTests()
        {
            FreshProcess.Reset();
        }

        [Fact]
        public void GroupsFollowTheLogInStateThroughInvalidation()
        {
            Ribbon ribbon = new Ribbon();
            Host host = new Host(ribbon);
            ribbon.Ribbon_Load(host);
            Assert.Same(host, OutlookAdaptor.RibbonUI);
            OutlookAdaptor.IsAddInReadyToPaintRibbon = true;
            // The tick is private and static, so it is invoked with a null target and no
            // arguments.
            MethodInfo tick = typeof(OutlookAdaptor).GetMethod("SetOptionalButtonVisibilities", BindingFlags.NonPublic | BindingFlags.Static);
            string[] loginGroups = { "groupMailLogin", "groupCalLogin", "groupMailComposeLogin", "groupAppointmentLogin" };
            string[] mainGroups = { "groupMailAudioConf", "groupCalAudioConf", "groupMailCompose", "groupAppointment" };

            foreach (bool loggedIn in new[] { true, false })
            {
                // A profile with status 200 counts as logged in, NoResponse as logged out.
                OrionAdaptor.CachedProfile = loggedIn ? new OrionProfile(OrionAdaptor.RESPONSE_STATUS_OK_200) : OrionProfile.NoResponse;
                host.Visible.Clear();
                tick.Invoke(null, null);
                // With loggedIn true, every login group must be hidden and every main group shown;
                // with false, the reverse.
                Assert.All(loginGroups, g => Assert.Equal(!loggedIn, host.Visible[g]));
                Assert.All(mainGroups, g => Assert.Equal(loggedIn, host.Visible[g]));
            }
        }
    }
}
