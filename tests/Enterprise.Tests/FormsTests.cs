using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.data;
using Xunit;

// The add-in's adaptors keep their state in statics (the cached profile, the client pack, the settings
// folder), which these tests and ComTests each set, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    // 003's forms: each is built from its .resx, as UiActions and the forms that open each other build them.
    public class FormsTests
    {
        static FormsTests()
        {
            // settings files go under ApplicationData, which Mono takes from XDG_CONFIG_HOME
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "forms-tests-" + Guid.NewGuid().ToString("N")));
        }

        private static Form New(string name, params object[] args)
        {
            Type type = typeof(UiActions).Assembly.GetType("com.nordelor.jalvotix.forms." + name);
            return (Form)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        private static void Call(object form, string method, params object[] args)
        {
            form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                {
                    yield return child;
                }
            }
        }

        [Fact]
        public void EveryFormIsBuiltFromItsResources() => UiThread.Run(() =>
        {
            // a signed-in profile, as the stand-in Orion server answers it for the first user
            var users = new StandInServers.Users(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            XDocument answer = users.Profile(users.All[0]);
            answer.Root.Element("databag").AddFirst(new XElement("elem", new XAttribute("name", "STATUS"), 200));
            // the client pack becomes global; its analytics keys would redirect ComTests' Track
            answer.Descendants("elem").Where(e => ((string)e.Attribute("name")).StartsWith("SEGMENT_")).Remove();
            OrionAdaptor.CachedProfile = new OrionProfile(answer.ToString());
            Conference conference = OrionAdaptor.CachedProfile.ConferenceList[0];
            var brand = new Brand();

            var forms = new List<Form>();
            Form login = New("FrmLoginMisalin");
            forms.Add(login);
            Form chooseMyConference = New("FrmChooseMyConference", brand.Name);
            Call(chooseMyConference, "InitialiseConferencesAndOwners");
            Call(chooseMyConference, "SetAction", ConferenceAction.JoinConference);
            forms.Add(chooseMyConference);
            Form preview = New("FrmPreview", brand.Name);
            Call(preview, "InitialiaseConferenceDetails", conference, ConferenceAction.CreateConference);
            forms.Add(preview);
            Form addRemoveDialIns = New("FrmAddRemoveDialIns", brand);
            Call(addRemoveDialIns, "InitialiaseConferenceDetails", conference);
            forms.Add(addRemoveDialIns);
            forms.Add(New("FrmConfAction", conference, brand.Name));
            forms.Add(New("FrmChooseNumber", conference, brand.Name));
            forms.Add(New("FrmAddOrEditNumber", brand.Name));
            forms.Add(New("FrmChooseBillingCode", conference, brand.Name));
            forms.Add(New("FrmAddOrEditBillingCode", brand.Name));
            forms.Add(New("FrmEditSubject", "Room 1", brand.Name));

            // the login form's privacy text holds the phrase that becomes its link
            var privacy = (LinkLabel)login.GetType().GetField("linkLabelPrivacyPolicy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(login);
            LinkLabel.Link link = Assert.Single(privacy.Links.Cast<LinkLabel.Link>());
            Assert.Equal("privacy policy", privacy.Text.Substring(link.Start, link.Length));

            foreach (Form form in forms)
            {
                // every control the designer code names has its size (and so its layout) in the form's resources
                var resources = new ComponentResourceManager(form.GetType());
                Assert.IsType<Size>(resources.GetObject("$this.ClientSize", CultureInfo.InvariantCulture));
                foreach (Control control in AllControls(form))
                {
                    if (control.Name != string.Empty)
                    {
                        Assert.True(resources.GetObject(control.Name + ".Size", CultureInfo.InvariantCulture) is Size, form.Name + "." + control.Name);
                    }
                }
                form.Dispose();
            }
        });
    }
}
