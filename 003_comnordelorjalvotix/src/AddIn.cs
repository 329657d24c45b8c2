using System;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using Microsoft.Office.Interop.Outlook;

namespace com.nordelor.jalvotix
{
    /// <summary>
    /// The add-in's start: the mail client calls Startup with its running Application once its
    /// first window is up, and Shutdown as it closes.
    /// </summary>
    public class AddIn
    {
        public void Startup(Application application)
        {
            // The environment is the build's own (Brand's default: Dev in a debug build, else
            // Prod); only a Dev build takes its provisioning host and partner URI from the
            // settings files.
            Brand brand = new Brand();
            brand.PartnerUri = BrandConstants.PARTNER_URI;
            brand.ProvAutoDetectPrimary = BrandConstants.provAutodetectHostname(brand.Environment);
            brand.ProvAutoDetectBackup = BrandConstants.provAutodetectHostnameBackup(brand.Environment);
            // A Dev build also takes its remote log server from the settings files (RLS_SERVER).
            if (Constants.Environment.Dev == brand.Environment)
            {
                brand.RlsServer = Utils.ReadStringValueFromSettings("RLS_SERVER");
            }
            Utils.Init(brand);
            Logger.AddLogDestination(new LogDestinationFile());
            if (!String.IsNullOrEmpty(brand.RlsServer))
            {
                // The remote log sends nothing until given levels: it takes the profile exchanges
                // (it unwraps their marker). Its own post logs warnings and exceptions, so taking
                // those would feed it its own lines.
                LogDestinationRls logDestinationRls = new LogDestinationRls(brand);
                logDestinationRls.SetAcceptedLogLevels(new Constants.LogLevel[] { Constants.LogLevel.Profile });
                Logger.AddLogDestination(logDestinationRls);
            }
            DetectedUiCulture.DetectUiCultureValues();
            OutlookAdaptor.AddInStartup(application, OutlookAdaptor.SHOW_EXPLORER_TOOLBARS, OutlookAdaptor.SHOW_INSPECTOR_TOOLBARS, brand);
        }

        public void Shutdown()
        {
            OutlookAdaptor.AddInShutdown();
        }

        /// <summary>
        /// The mail client asks for the ribbon as it loads the add-in, before Startup; its
        /// controls stay hidden until the add-in is ready to paint them.
        /// </summary>
        public Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new Ribbon();
        }
    }
}
