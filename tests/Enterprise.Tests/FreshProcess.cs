using System;
using System.Collections.Generic;
using System.Reflection;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace Enterprise.Tests
{
    /// <summary>
    /// The add-in keeps its forms, toolbars, alert monitors and event subscribers in statics, as one
    /// process holds them from its start to its shutdown. A test class that starts the add-in or its
    /// adaptors leaves them to the next: a shut-down add-in's emptied toolbar lists, the disposed forms of
    /// a closed host (whose log-in form still takes GetLoginMethodUpdated first), running polls and
    /// monitors of servers that are gone. Reset stops what runs and puts those statics back as a new
    /// process has them.
    /// </summary>
    internal static class FreshProcess
    {
        private static readonly List<object> Kept = new List<object>();

        internal static void Reset()
        {
            CsaServerAdaptor.Stop();
            PushNotificationAdaptor.Dispose();
            AltairAdapter.StopAllConferenceMonitor();
            // a stopped monitor takes itself out of the adaptor's lists as its thread ends
            for (int i = 0; i < 100 && AltairAdapter.GetActiveConferenceMonitor().Count > 0; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            OrionAdaptor.Stop();
            Type[] types =
            {
                typeof(UiActions), typeof(OutlookAdaptor), typeof(UiActions).Assembly.GetType("com.nordelor.jalvotix.adaptor.ExplorerWrapper"),
                typeof(UiActions).Assembly.GetType("com.nordelor.jalvotix.adaptor.InspectorWrapper"), typeof(GetLoginMethodResult),
                typeof(AltairAdapter), typeof(Conference), typeof(CsaServerAdaptor), typeof(TiomanAdaptor), typeof(Logger),
            };
            foreach (Type type in types)
            {
                // what is let go stays referenced: Mono's finalizer thread, freeing a form or toolbar
                // of another thread, would meet the UI thread in X11 and libgdiplus (a crash)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Kept.Add(field.GetValue(null));
                }
                type.TypeInitializer.Invoke(null, null);
            }
        }
    }
}
