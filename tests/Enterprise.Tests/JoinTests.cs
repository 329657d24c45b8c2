/*
 * Tests the add-in's join flow and its number and billing-code forms by building a logged-in
 * profile from a databag document, opening internal forms and handlers through reflection, and
 * answering each modal dialog from a timer. The static constructor points XDG_CONFIG_HOME and the
 * URL log at fresh temporary paths. Each test begins with FreshProcess.Reset, loads a profile with
 * LogIn, runs its body through UiThread.Run, and Dispose closes the windows it left. Settings are
 * checked by reading back the encrypted values "b" and "j".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using com.nordelor.jalvotix;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Xunit;

namespace Enterprise.Tests
{
    // 003: joining a conference (number, billing code, web client) and the rules of the number and
    // billing-code forms, driven through the forms' own buttons on the tests' UI thread.
    public class JoinTests : IDisposable
    {
        /// <summary>
        /// Taken from one public type so that internal form types can be looked up by name in the
        /// same assembly.
        /// </summary>
        static readonly Assembly Addin = typeof(Icons).Assembly;

        static JoinTests()
        {
            // A GUID-named folder keeps anything read through this variable from an earlier run or
            // another process out of this one.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "join-tests-" + Guid.NewGuid().ToString("N")));
            // the browser: stubs/xdg-open first on PATH records each URL in $XDG_OPEN_LOG
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the build output folder until a parent holds a stubs folder.
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // OpenedUrls is already set here even though it is declared further down, because
            // static field initializers run before the static constructor's body.
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", OpenedUrls);
        }

        public JoinTests()
        {
            // Runs before every test, since xUnit makes a new instance per test.
            FreshProcess.Reset();
        }

        // The forms a test shows go with it, so no later window lies under or beside them.
        public void Dispose()
        {
            UiThread.CloseWindows();
        }

        private static string E(string name, string value)
        {
            // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so the
            // web-client path with its & separators stays valid XML.
            return "<elem name=\"" + name + "\">" + SecurityElement.Escape(value) + "</elem>";
        }

        private static string Bag(string name, params string[] items)
        {
            // Groups nest as an element holding a databag of the same name; name itself is not
            // escaped.
            return "<elem name=\"" + name + "\"><databag name=\"" + name + "\">" + string.Concat(items) + "</databag></elem>";
        }

        // A logged-in profile with one conference and two company numbers.
        private static void LogIn(string projectCodePrompt, Brand brand = null, string dialoutOnNet = "1")
        {
            // Deleting the log first means LastOpenedUrl can only return a URL opened after this
            // login.
            File.Delete(OpenedUrls);
            brand = brand ?? new Brand();
            // Utils and both adaptors get the same brand, a default one unless the test passes its
            // own.
            Utils.Init(brand);
            OrionAdaptor.Init(brand);
            TiomanAdaptor.Init(brand);
            // The web-client path carries $dn, $nam, $pc and $lg; the join tests expect them
            // filled with the chosen row's E164, its display name, the billing code and the
            // conference's GUID_JOIN_LEADER, so the Head office row with code P-1 gives nam=Head
            // office&pc=P-1&lg=lg-1. projectCodePrompt and dialoutOnNet go into
            // FEATURE_PROJECT_CODE_PROMPT and DIALOUT_ONNET.
            OrionAdaptor.CachedProfile = new OrionProfile("<root><databag name=\".\">" + E("STATUS", "200")
                + Bag("UC", E("DISPLAY_NAME_USER", "Alice"), E("R2USER_GUID", "u-1"), E("IETF_RFC4646", "en-US"), E("E164_WORK", "15550142001"))
                + Bag("XP", Bag("CLIENTPACK", E("WEBCLIENT_HOST", "http://webclient.test"), E("WEBCLIENT_PATH", "/join?dn=$dn&nam=$nam&pc=$pc&lg=$lg")),
                    Bag("USERCAP", E("FEATURE_PROJECT_CODE_PROMPT", projectCodePrompt), E("DIALOUT_ONNET", dialoutOnNet)))
                + Bag("CC", E("_CONFERENCE_COUNT", "1"), Bag("CONF[1]", E("CONFERENCE_NAME", "Weekly"), E("ACCESSCODE_LEADER", "1111"),
                    E("ACCESSCODE_PARTICIPANT", "2222"), E("R2CONF_GUID", "c-1"), E("GUID_JOIN_LEADER", "lg-1"), E("_DIALIN_COUNT", "0")))
                + Bag("JF", E("_JOIN_FROM_COUNT", "2"))
                + Bag("JF[1]", E("DISPLAY_NAME", "Head office"), E("E164", "15550100200"))
                + Bag("JF[2]", E("DISPLAY_NAME", "London office"), E("E164", "442079460200"))
                + "</databag></root>");
        }

        static readonly string OpenedUrls = Path.Combine(Path.GetTempPath(), "join-tests-urls-" + Guid.NewGuid().ToString("N"));

        private static string LastOpenedUrl()
        {
            // Waits up to 100 × 50 ms = 5 s, since the URL is written by a separate process; if
            // the file never appears ReadAllLines throws FileNotFoundException, and an empty file
            // makes Last throw.
            for (int i = 0; i < 100 && !File.Exists(OpenedUrls); i++)
            {
                System.Threading.Thread.Sleep(50);
            }
            return File.ReadAllLines(OpenedUrls).Last();
        }

        private static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static object Call(object target, string name, params object[] args)
        {
            // A Type as target calls a static method with a null instance; any other object is
            // called on its runtime type. Lookup is by name alone, so an overloaded name makes
            // GetMethod throw AmbiguousMatchException.
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Invoke(target is Type ? null : target, args);
        }

        private static void Click(Form form, string button)
        {
            // The private handler is called directly with the form as sender, so it runs even on a
            // form that was never shown.
            Call(form, button + "_Click", form, EventArgs.Empty);
        }

        private static Form NewForm(string name, params object[] args)
        {
            // The constructor is chosen from args among public and non-public ones.
            return (Form)Activator.CreateInstance(Addin.GetType("com.nordelor.jalvotix.forms." + name), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, args, null);
        }

        // Answers the modal dialogs the code under test opens, one action each, in order, from a
        // timer ticking inside their message loops.
        private static Timer Answer(params Action<Form>[] answers)
        {
            // answered keeps a dialog that stays open across ticks from being answered twice;
            // hidden windows are dropped before each new answer.
            var answered = new HashSet<Form>();
            int next = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The last visible modal form not yet answered is taken as the innermost open
                // dialog.
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !answered.Contains(f));
                // Once every action is used the timer ticks without effect until the caller's
                // using block disposes it, which stops it.
                if (modal == null || next >= answers.Length)
                {
                    return;
                }
                answered.RemoveWhere(f => !f.Visible);
                answered.Add(modal);
                // next advances once per dialog, so the n-th dialog opened gets the n-th action.
                Action<Form> answer = answers[next++];
                // outside the tick, so a dialog the answer opens gets its own answer
                modal.BeginInvoke(new Action(() => answer(modal)));
            };
            // A WinForms timer ticks through the message loop of its thread, which a modal dialog
            // keeps pumping, so answers run while the code under test is blocked in the dialog.
            timer.Start();
            return timer;
        }

        private static void SelectRow(Form form, string list, string text)
        {
            var view = (ListView)Field(form, list);
            // First throws if no row has that text.
            view.Items.Cast<ListViewItem>().First(i => i.Text == text).Focused = true;
            view.Items.Cast<ListViewItem>().First(i => i.Text == text).Selected = true;
        }

        [Fact]
        public void JoinGoesFromTheNumberThroughTheBillingCodeToTheWebClient() => UiThread.Run(() =>
        {
            // With the prompt required, the join opens the billing-code chooser after the number
            // form. The chooser's buttonAddNew opens the code entry modally and returns only after
            // the third answer has closed it, and only then is buttonNext pressed.
            LogIn("required");
            using (Answer(
                number => { SelectRow(number, "listViewJoinNumbers", "Head office"); Click(number, "buttonJoin"); },
                billing => { Click(billing, "buttonAddNew"); Click(billing, "buttonNext"); },
                code => { ((TextBox)Field(code, "textBoxBillingCode")).Text = "P-1"; Click(code, "buttonDone"); }))
            {
                // what the host's Join button raises
                Call(typeof(OutlookAdaptor), "ButtonJoinConf_Click", null, false);
            }
            Assert.Equal("http://webclient.test/join?dn=15550100200&nam=Head office&pc=P-1&lg=lg-1", LastOpenedUrl());
        });

        [Fact]
        public void ThePreferencesBillingCodeBoxDecidesWhetherAnOptionalCodeIsAsked() => UiThread.Run(() =>
        {
            LogIn("optional");
            // With the prompt optional and the preference off, no billing dialog appears, so one
            // answer suffices and pc stays empty.
            AppSettings.PromptBillingCode = false;
            Action<Form> joinFromLondon = number => { SelectRow(number, "listViewJoinNumbers", "London office"); Click(number, "buttonJoin"); };
            using (Answer(joinFromLondon))
            {
                Call(typeof(OutlookAdaptor), "ButtonJoinConf_Click", null, false);
            }
            Assert.Equal("http://webclient.test/join?dn=442079460200&nam=London office&pc=&lg=lg-1", LastOpenedUrl());

            // what the host's Preferences menu item raises, then the box ticked
            Call(typeof(OutlookAdaptor), "ButtonPreferences_Click", null, false);
            // The preferences window is found by its Name among open forms; ticking the box and
            // hiding the window is enough for the next join to ask, which the asked flag proves.
            Form preferences = Application.OpenForms.Cast<Form>().Last(f => f.Name == "FrmPreferences");
            ((CheckBox)Field(preferences, "checkBoxPromptBillingCode")).Checked = true;
            preferences.Hide();
            // Cleared so that only the second join's URL can be read; the same URL as before shows
            // that skipping leaves pc empty.
            File.Delete(OpenedUrls);
            bool asked = false;
            using (Answer(joinFromLondon, billing => { asked = true; Click(billing, "buttonSkip"); }))
            {
                Call(typeof(OutlookAdaptor), "ButtonJoinConf_Click", null, false);
            }
            Assert.True(asked);
            Assert.Equal("http://webclient.test/join?dn=442079460200&nam=London office&pc=&lg=lg-1", LastOpenedUrl());
        });

        [Fact]
        public void EnterMyMeetingOpensTheWebClient() => UiThread.Run(() =>
        {
            LogIn("skip");
            // Unlike a join, the monitor button leaves all four placeholders empty, lg included.
            Call(typeof(OutlookAdaptor), "ButtonMonitorConf_Click", null, false);
            Assert.Equal("http://webclient.test/join?dn=&nam=&pc=&lg=", LastOpenedUrl());
        });

        [Fact]
        public void UpgradePromptsFollowTheClientPackVersionsAndTheUsersChoice() => UiThread.Run(() =>
        {
            // what the start sets for a build that is not a debug build
            var brand = new Brand { Environment = Constants.Environment.Prod, BUILD_NUMBER = "4.0.0.1" };
            LogIn("skip", brand);
            try
            {
                // The settings below are put back in finally, so a failed assertion still leaves
                // empty versions and a plain login behind.
                Call(typeof(UiActions), "InstantiateForms", brand);
                AppSettings.UpgradeUrl = "http://upgrade.test/setup.msi";
                AppSettings.MinimumVersion = "4.0.0.0";
                AppSettings.CurrentVersion = "4.1.0.0";
                AppSettings.UpgradeRemindAfterTicks = 0;
                Func<string, Form> shown = name => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Name == name && f.Visible);

                // an available upgrade is offered only on request while reminders are off in the pack
                Call(typeof(UiActions), "UiTimerTick", null, EventArgs.Empty);
                Assert.Null(shown("FrmUpgradeAvailable"));
                UiActions.CheckForUpgrade();
                Click(shown("FrmUpgradeAvailable"), "buttonRemindLater");
                // Remind later pushes the reminder more than nine days ahead in ticks, after which
                // a tick still shows nothing.
                Assert.True(AppSettings.UpgradeRemindAfterTicks > DateTime.Now.AddDays(9).Ticks);
                Call(typeof(UiActions), "UiTimerTick", null, EventArgs.Empty);
                Assert.Null(shown("FrmUpgradeAvailable"));

                AppSettings.MinimumVersion = "4.1.0.0";
                Call(typeof(UiActions), "UiTimerTick", null, EventArgs.Empty);
                File.Delete(OpenedUrls);
                Click(shown("FrmUpgradeRequired"), "buttonUpgradeNow");
                Assert.Equal("http://upgrade.test/setup.msi", LastOpenedUrl());
                // UpgradeRequiredSuppress, set by upgrade now, keeps the next tick from showing
                // the form again.
                Assert.True(AppSettings.UpgradeRequiredSuppress);
                Call(typeof(UiActions), "UiTimerTick", null, EventArgs.Empty);
                Assert.Null(shown("FrmUpgradeRequired"));
            }
            finally
            {
                // The chained assignment empties both versions.
                AppSettings.MinimumVersion = AppSettings.CurrentVersion = string.Empty;
                LogIn("skip");
            }
        });

        [Fact]
        public void ABillingCodeMustHaveTextOtherThanSpacesOrNoneAndIsKeptAsTyped() => UiThread.Run(() =>
        {
            LogIn("required");
            // Each refused value gets a fresh form; refusal shows as a DialogResult other than OK.
            foreach (string refused in new[] { "", "   ", "none" })
            {
                Form form = NewForm("FrmAddOrEditBillingCode", Constants.BRANDING.MISALIN);
                ((TextBox)Field(form, "textBoxBillingCode")).Text = refused;
                Click(form, "buttonDone");
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            Form accepted = NewForm("FrmAddOrEditBillingCode", Constants.BRANDING.MISALIN);
            ((TextBox)Field(accepted, "textBoxBillingCode")).Text = " P 1";
            Click(accepted, "buttonDone");
            Assert.Equal(DialogResult.OK, accepted.DialogResult);
            // The getter is reached by its accessor name, and leading and inner spaces survive, so
            // " P 1" comes back unchanged.
            Assert.Equal(" P 1", Call(accepted, "get_NewOrEditedBillingCode"));
        });

        [Fact]
        public void ADuplicateBillingCodeIsRefusedAndTheListIsSavedAfterEachChange() => UiThread.Run(() =>
        {
            LogIn("required");
            Form choose = NewForm("FrmChooseBillingCode", OrionAdaptor.CachedProfile.ConferenceList[0], Constants.BRANDING.MISALIN);
            // Shown without a modal loop so its handlers can open the entry dialog modally, to be
            // answered by the timer.
            choose.Show();
            Action<Form> typeP1 = f => { ((TextBox)Field(f, "textBoxBillingCode")).Text = "P-1"; Click(f, "buttonDone"); };
            using (Answer(typeP1)) Click(choose, "buttonAddNew");
            using (Answer(typeP1)) Click(choose, "buttonAddNew");
            // The same code was added twice, yet the saved list holds one entry, so the duplicate
            // was refused.
            Assert.Equal("<BillingCodes><BillingCode>P-1</BillingCode></BillingCodes>", Utils.ReadEncryptedBinaryValueFromSettingsFiles("b"));

            SelectRow(choose, "listViewBillingCodes", "P-1");
            using (Answer(f => f.DialogResult = DialogResult.Yes)) Click(choose, "buttonDelete");
            // The Yes answer confirms the delete, and the saved list is rewritten empty, so
            // deletion saves as adding does.
            Assert.Equal("<BillingCodes />", Utils.ReadEncryptedBinaryValueFromSettingsFiles("b"));
        });

        [Fact]
        public void ANumberNeedsALabelACountryAndOnlyDiallableCharacters() => UiThread.Run(() =>
        {
            LogIn("skip");
            Action<Form, string, string, string> fill = (f, label, country, number) =>
            {
                ((TextBox)Field(f, "textBoxLabel")).Text = label;
                ((ComboBox)Field(f, "comboBoxCountry")).SelectedValue = country;
                ((TextBox)Field(f, "textBoxNumber")).Text = number;
                Click(f, "buttonDone");
            };
            // Each refused row leaves out one of label, country and number, or puts a / into the
            // number.
            foreach (var refused in new[] { new[] { "", "44", "20 7946 0300" }, new[] { "Desk", "", "20 7946 0300" },
                new[] { "Desk", "44", "" }, new[] { "Desk", "44", "20/7946" } })
            {
                Form form = NewForm("FrmAddOrEditNumber", Constants.BRANDING.MISALIN);
                fill(form, refused[0], refused[1], refused[2]);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            Form accepted = NewForm("FrmAddOrEditNumber", Constants.BRANDING.MISALIN);
            fill(accepted, "Desk", "44", "20 7946 0300");
            Assert.Equal(DialogResult.OK, accepted.DialogResult);
            // The E164 is the country code joined to the number as typed, spaces kept: "44" + "20
            // 7946 0300" gives "4420 7946 0300".
            Assert.Equal("4420 7946 0300", ((EditableJoinNumber)Call(accepted, "get_NewOrEditedJoinNumber")).E164);
            Assert.Equal("44", AppSettings.LastJoinNumCountryCode);
        });

        [Fact]
        public void MyNumbersAreSavedWhenAddedEditedAndDeleted() => UiThread.Run(() =>
        {
            LogIn("skip");
            // Clears saved numbers so the "j" value starts empty.
            EditableJoinNumber.ClearManuallyAddedNumbersFromSettingsFiles();
            Form choose = NewForm("FrmChooseNumber", OrionAdaptor.CachedProfile.ConferenceList[0], Constants.BRANDING.MISALIN);
            choose.Show();
            using (Answer(f =>
            {
                ((TextBox)Field(f, "textBoxLabel")).Text = "Cell";
                ((ComboBox)Field(f, "comboBoxCountry")).SelectedValue = "44";
                ((TextBox)Field(f, "textBoxNumber")).Text = "7700900123";
                Click(f, "buttonDone");
            })) Click(choose, "buttonAddNew");
            // Country 44 and number 7700900123 are stored as E164 447700900123.
            Assert.Contains("E164=\"447700900123\"", Utils.ReadEncryptedBinaryValueFromSettingsFiles("j"));

            // the profile's work number, edited, is kept in the user's settings
            SelectRow(choose, "listViewJoinNumbers", "Work");
            // Only the number is retyped; the Work row keeps its country code 1, so 5550142999 is
            // stored as 15550142999 in AppSettings.
            using (Answer(f => { ((TextBox)Field(f, "textBoxNumber")).Text = "5550142999"; Click(f, "buttonDone"); })) Click(choose, "buttonEdit");
            Assert.Equal("15550142999", AppSettings.E164Work);

            SelectRow(choose, "listViewJoinNumbers", "Cell");
            using (Answer(f => f.DialogResult = DialogResult.Yes)) Click(choose, "buttonDelete");
            // The list is empty once Cell is gone, so the edited Work number was never written
            // into it.
            Assert.Equal("<PersonalNumbers />", Utils.ReadEncryptedBinaryValueFromSettingsFiles("j"));
            choose.Close();

            // an On-Net number kept from when the profile allowed it is hidden, and a row after it deletes its own number
            EditableJoinNumber.ManuallyAddedNumberList.Add(new EditableJoinNumber("Bridge", "local:", "1234"));
            EditableJoinNumber.ManuallyAddedNumberList.Add(new EditableJoinNumber("Cell", "44", "7700900123"));
            // Written before the next login so the new chooser loads both numbers.
            EditableJoinNumber.WriteManuallyAddedNumbersToSettingsFiles();
            LogIn("skip", dialoutOnNet: "0");
            choose = NewForm("FrmChooseNumber", OrionAdaptor.CachedProfile.ConferenceList[0], Constants.BRANDING.MISALIN);
            choose.Show();
            SelectRow(choose, "listViewJoinNumbers", "Cell");
            using (Answer(f => f.DialogResult = DialogResult.Yes)) Click(choose, "buttonDelete");
            // The hidden row is saved as its country field and number joined, "local:" followed by
            // "1234".
            Assert.Contains("local:1234", Utils.ReadEncryptedBinaryValueFromSettingsFiles("j"));
            Assert.DoesNotContain("447700900123", Utils.ReadEncryptedBinaryValueFromSettingsFiles("j"));
        });
    }
}
