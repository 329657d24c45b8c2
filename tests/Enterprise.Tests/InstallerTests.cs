/*
 * Drives the installer's wizard end to end and checks its prerequisite probes against registry
 * values the tests write under HKEY_LOCAL_MACHINE. RunWizard starts the installer's entry point on
 * an STA thread, waits for the licence screen, accepts it through the form's private controls, and
 * records what the result screen and the msiexec log show. The Lazy field makes every wizard test
 * share that one run. Form, Control and OnForm reach private form fields by reflection and marshal
 * each read onto the form's thread. Dispose deletes the three registry values after each test, and
 * the WizardWindow fixture closes the window once the class is done.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EldeTix;
using EldeTix.Prerequisites;
using Microsoft.Win32;
using Xunit;

namespace Enterprise.Tests
{
    public class InstallerTests : IDisposable, IClassFixture<InstallerTests.WizardWindow>
    {
        /// <summary>
        /// Dispose deletes the named value under each of these paths after every test, so a value
        /// one test writes does not carry into the next.
        /// </summary>
        const string NetKey = @"Software\Microsoft\NET Framework Setup\NDP\v4\Full";
        const string VstoKey32 = @"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R";
        const string VstoKey64 = @"SOFTWARE\Wow6432Node\Microsoft\VSTO Runtime Setup\v4R";

        // MainForm runs once per process, so the wizard's run is shared by the tests that look at the form.
        static readonly Lazy<WizardRun> wizard = new Lazy<WizardRun>(RunWizard);

        /// <summary>
        /// Holds what RunWizard observed: which result title was visible, and the whole text the
        /// msiexec runs appended to the log.
        /// </summary>
        class WizardRun
        {
            public bool successShown;
            public bool errorShown;
            public string msiexecLog;
        }

        // The wizard's window is closed once the class's tests have run, so the thread the installer runs it
        // on ends, and draws nothing beside the windows of the tests that follow.
        public class WizardWindow : IDisposable
        {
            public void Dispose()
            {
                // Reading wizard.Value here would launch the wizard, so nothing is closed when no
                // test asked for it.
                if (!wizard.IsValueCreated)
                    return;
                // The thread is captured by running a lambda on the form before CloseForm, so Join
                // waits for the form's thread and not the test's.
                Thread formThread = OnForm(() => Thread.CurrentThread);
                MainForm.CloseForm();
                Assert.True(formThread.Join(30000), "the wizard's window did not close");
            }
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it if absent; SetValue infers the kind, so an int
        /// becomes a DWORD and a string a string value, and the false argument keeps deleting a
        /// missing name from throwing.
        /// </summary>
        static void SetRegistry(string key, string name, object value)
        {
            using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(key))
            {
                if (value == null)
                    regKey.DeleteValue(name, false);
                else
                    regKey.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            SetRegistry(NetKey, "Release", null);
            SetRegistry(VstoKey32, "Version", null);
            SetRegistry(VstoKey64, "Version", null);
        }

        /// <summary>
        /// The installer assembly's folder, where RunWizard writes the two package files whose
        /// paths the log must show.
        /// </summary>
        static readonly string PackageFolder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);

        /// <summary>
        /// Null until the entry point has created the form, which the wait loop in RunWizard relies
        /// on.
        /// </summary>
        static Form Form => (Form)typeof(MainForm).GetField("mainForm", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static T Control<T>(string name) where T : Control =>
            (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

        /// <summary>
        /// Invoke runs read on the thread that created the form and blocks until it returns, since
        /// WinForms controls may only be touched from that thread.
        /// </summary>
        static T OnForm<T>(Func<T> read) => (T)Form.Invoke(read);

        static WizardRun RunWizard()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Enterprise.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // A GUID in the name gives each run its own log.
            string log = Path.Combine(Path.GetTempPath(), "msiexec-" + Guid.NewGuid().ToString("N") + ".log");
            // Putting the stubs folder first on PATH makes programs in it shadow same-named ones
            // elsewhere for processes started from now on.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("MSIEXEC_STANDIN_LOG", log);
            // The files only need to exist; the test checks the paths passed on, not their
            // content.
            File.WriteAllText(Path.Combine(PackageFolder, "AddIn_x86.msi"), "");
            File.WriteAllText(Path.Combine(PackageFolder, "AddIn_x64.msi"), "");
            // These are the exact thresholds the prerequisite tests below find satisfied: Release
            // 378389 and Version 10.0.30319.
            SetRegistry(NetKey, "Release", 378389);
            SetRegistry(VstoKey32, "Version", "10.0.30319");

            // The entry point runs as if the installer were started; STA is needed because a
            // WinForms UI thread must be single-threaded apartment.
            Thread main = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            // The licence screen: tick the agreement, then accept.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // Polls every 100 ms for up to 30 s; the conditions are checked in this order because
            // Invoke on a form with no handle throws.
            while (Form == null || !Form.IsHandleCreated || !OnForm(() => Control<Button>("buttonLicenseAccept").Visible))
            {
                Assert.True(DateTime.Now < deadline, "the licence screen did not appear");
                Thread.Sleep(100);
            }
            // Both steps share one Invoke, and the 0 exists only to give the Func a result.
            OnForm(() => { Control<CheckBox>("checkBoxLicenseAgreement").Checked = true; Control<Button>("buttonLicenseAccept").PerformClick(); return 0; });
            // The entry point returns while the form is still alive on its own thread, which is
            // why the labels below can still be read and the fixture must close the window.
            Assert.True(main.Join(60000), "the wizard did not reach its result");

            return new WizardRun
            {
                successShown = OnForm(() => Control<Label>("labelResultSuccessTitle").Visible),
                errorShown = OnForm(() => Control<Label>("labelResultErrorTitle").Visible),
                msiexecLog = File.ReadAllText(log),
            };
        }

        [Fact]
        public void WizardInstallsThePackagesThroughMsiexec()
        {
            // The first test to get here launches the wizard; later ones read the same result.
            WizardRun run = wizard.Value;
            Assert.True(run.successShown);
            Assert.False(run.errorShown);
            // The 32-bit package must be passed with /qn /norestart; for the 64-bit one only the
            // path is checked.
            Assert.Contains("installed " + Path.Combine(PackageFolder, "AddIn_x86.msi") + " /qn /norestart", run.msiexecLog);
            Assert.Contains("installed " + Path.Combine(PackageFolder, "AddIn_x64.msi"), run.msiexecLog);
        }

        [Fact]
        public void ResultScreenShowsErrorCodesOnlyWithAMessage()
        {
            WizardRun run = wizard.Value;
            // Called directly on the result screen already shown: with codes 5 and 0 and an empty
            // last argument, the status line stays hidden and the subtitle keeps its default text.
            MainForm.ShowResultForm(false, 5, 0, "", "");
            Assert.False(OnForm(() => Control<Label>("lblStatus").Visible));
            Assert.Equal("Please try again or contact your administrator", OnForm(() => Control<Label>("labelResultErrorSubtitle").Text));

            // The first code is shown under 32x and the second under 64x, and the last argument
            // replaces the default subtitle.
            MainForm.ShowResultForm(false, 1619, 7, "", "64-bit failed");
            Assert.True(OnForm(() => Control<Label>("lblStatus").Visible));
            Assert.Equal("Error code: 32x(1619) 64x(7)", OnForm(() => Control<Label>("lblStatus").Text));
            Assert.Equal("64-bit failed", OnForm(() => Control<Label>("labelResultErrorSubtitle").Text));
        }

        [Fact]
        public void VstoRuntimeVersionDecidesWhetherItIsInstalled()
        {
            // Versions compare as numbers, not text: 9.9.99999 is below 10.0.30319 even though a
            // text comparison would put it above, and with no value set the check reports not
            // installed.
            var vsto = new VSTO_Prerequisite_X64(true);
            Assert.False(vsto.isInstalled());
            SetRegistry(VstoKey32, "Version", "10.0.30318");
            Assert.False(vsto.isInstalled());
            SetRegistry(VstoKey32, "Version", "10.0.30319");
            Assert.True(vsto.isInstalled());
            SetRegistry(VstoKey32, "Version", "10.1.0");
            Assert.True(vsto.isInstalled());
            SetRegistry(VstoKey32, "Version", "9.9.99999");
            Assert.False(vsto.isInstalled());
            // The 64-bit registry's key is read when the 32-bit one holds no version.
            SetRegistry(VstoKey32, "Version", null);
            SetRegistry(VstoKey64, "Version", "11.0.0");
            Assert.True(vsto.isInstalled());
        }

        [Fact]
        public void VstoRuntimeRequiredMatchesTheSystemsBitness()
        {
            // For each argument exactly one of the two classes is required: X64 with true, X86
            // with false.
            Assert.True(new VSTO_Prerequisite_X64(true).requiredToInstall());
            Assert.False(new VSTO_Prerequisite_X86(true).requiredToInstall());
            Assert.False(new VSTO_Prerequisite_X64(false).requiredToInstall());
            Assert.True(new VSTO_Prerequisite_X86(false).requiredToInstall());
        }

        [Fact]
        public void NetFrameworkReleaseDecidesWhetherItIsRequired()
        {
            // With no Release value the framework is required; 378388 still is and 378389 is not,
            // so the threshold is 378389 inclusive.
            var net = new NET_4_5(true);
            Assert.True(net.requiredToInstall());
            SetRegistry(NetKey, "Release", 378388);
            Assert.True(net.requiredToInstall());
            SetRegistry(NetKey, "Release", 378389);
            Assert.False(net.requiredToInstall());
        }
    }
}
