using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Enterprise.Tests
{
    /// <summary>
    /// The test process's one UI thread, as a process that runs the add-in has one: every window the tests
    /// make is made, driven and closed here, for the whole run. Mono's Windows Forms draws through
    /// libgdiplus, cairo and pango, which are not safe for windows of several threads at once (the heap
    /// was corrupted when tests showed forms on xunit's threads beside the host's UI thread).
    /// </summary>
    internal static class UiThread
    {
        private static readonly Control Pump = Start();

        private static Control Start()
        {
            Control pump = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                pump = new Control();
                IntPtr handle = pump.Handle;
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return pump;
        }

        /// <summary>Runs on the UI thread and waits for it; what it throws is thrown here.</summary>
        internal static void Run(Action action)
        {
            Pump.Invoke(action);
        }

        internal static T Run<T>(Func<T> function)
        {
            return (T)Pump.Invoke(function);
        }

        /// <summary>Disposes every window left open but the one kept, as a process's end takes them.</summary>
        internal static void CloseWindows(Form kept = null)
        {
            Run(() =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != kept && !f.InvokeRequired).ToList())
                {
                    form.Dispose();
                }
            });
        }
    }
}
