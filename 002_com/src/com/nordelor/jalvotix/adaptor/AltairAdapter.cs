/*
 * Keeps a registry of conference monitors, keyed by each conference's R2ConfGuid and pointed at an
 * Altair server address read from the cached profile. InitConferenceMonitor creates and registers
 * a monitor for an active conference. StartConferenceMonitor then starts every registered one.
 * StopAllConferenceMonitor and RemoveConferenceMonitor both add the GUID to a second, ended list,
 * which stops InitConferenceMonitor from registering that conference again until
 * RemoveConferenceFromEndedConferenceList clears it. Both collections are plain static Dictionary
 * and List objects shared by every caller.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Schema;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Net.Security;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
    public static class AltairAdapter
    {
        /// <summary>
        /// Registered monitors keyed by R2ConfGuid. InitConferenceMonitor never adds a GUID that is
        /// already present here.
        /// </summary>
        static Dictionary<string, ConferenceMonitor> confMonintorColl = new Dictionary<string, ConferenceMonitor>();

        /// <summary>
        /// GUIDs of conferences whose monitors were stopped or removed. InitConferenceMonitor skips
        /// any GUID listed here, so an ended conference is not monitored again until
        /// RemoveConferenceFromEndedConferenceList takes it out.
        /// </summary>
        static List<string> EndedMonitorColl = new List<string>();

        public static string AltairClientId
        {
            get
            {
                // Computed again on each read from the fixed prefix passed to Utils.ClientId;
                // nothing is cached.
                string clientId = com.nordelor.jalvotix.util.Utils.ClientId("oltcp-1");
                return clientId;
            }
        }

        public static void InitConferenceMonitor(Object conferenceObj)
        {
            //fetch the Altair server url and port from profile
            string altairServerUrl = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableStringValue("ALTAIR_PRIMARY", null);
            // The backup address is used only when the primary setting is null or empty. If both
            // are empty, the method does nothing.
            if (string.IsNullOrEmpty(altairServerUrl))
                altairServerUrl = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableStringValue("ALTAIR_BACKUP", null);

            if (!string.IsNullOrEmpty(altairServerUrl))
            {
                string baseUrl = "http://" + altairServerUrl;

                if (isServerUsingSSL(altairServerUrl))
                    baseUrl = "https://" + altairServerUrl;

                // Interval handed to each new monitor; it is 2000 when the profile does not
                // override it.
                int interval = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableIntValue("JALVOTIX_ALTAIR_INTERVAL", 2000);

                Conference conference = conferenceObj as Conference;
                // Anything that is not a Conference is ignored, as is a conference whose cached
                // state is not active.
                if (conference != null && Conference.GetCachedConferenceActiveState(conference))
                {
                    if (!confMonintorColl.ContainsKey(conference.R2ConfGuid) && !EndedMonitorColl.Contains(conference.R2ConfGuid))
                    {
                        ConferenceMonitor confMonitor = new ConferenceMonitor(baseUrl, conference, interval);
                        confMonintorColl.Add(conference.R2ConfGuid, confMonitor);
                    }
                }
            }
        }

        private static bool isServerUsingSSL(string server)
        {
            bool useSSL = false;

            // Only the text after the first colon is tested. So "srv:8443" also counts as SSL
            // because it ends in 443, and "srv" with no port counts as plain.
            string[] result = server.Split(':');
            if (result.Length > 1)
            {
                useSSL = result[1].EndsWith("443");
            }

            return useSSL;
        }

        public static void StartConferenceMonitor()
        {
            // Calls Start on each registered monitor with no check of its current state.
            foreach (ConferenceMonitor confMonitor in confMonintorColl.Values)
            {
                confMonitor.Start();
            }
        }

        public static List<ConferenceMonitor> GetActiveConferenceMonitor()
        {
            // Returns a new list, so callers can iterate it while monitors are removed from the
            // registry.
            List<ConferenceMonitor> confMonitorList = new List<ConferenceMonitor>();
            foreach (ConferenceMonitor confMonitor in confMonintorColl.Values)
            {
                confMonitorList.Add(confMonitor);
            }
            return confMonitorList;
        }

        public static void RemoveConferenceFromEndedConferenceList(string conferenceGuid)
        {
            if (EndedMonitorColl.Contains(conferenceGuid) && !string.IsNullOrEmpty(conferenceGuid))
            {
                EndedMonitorColl.Remove(conferenceGuid);
            }
        }
        public static void StopAllConferenceMonitor()
        {
            // A copy, since each stopped monitor removes itself from the collection on its own thread.
            foreach (ConferenceMonitor confMonitor in confMonintorColl.Values.ToList())
            {
                // The conference is marked ended before it is stopped, so a later
                // InitConferenceMonitor cannot register it again.
                if (!EndedMonitorColl.Contains(confMonitor.R2ConfGuid) && !string.IsNullOrEmpty(confMonitor.R2ConfGuid))
                {
                    EndedMonitorColl.Add(confMonitor.R2ConfGuid);
                }

                confMonitor.Stop();
            }
        }

        /// <summary>
        /// Marks the GUID ended even if no monitor was registered for it. The return value says
        /// only whether a registry entry was removed.
        /// </summary>
        public static bool RemoveConferenceMonitor(string r2ConfGuid)
        {
            if (!EndedMonitorColl.Contains(r2ConfGuid) && !string.IsNullOrEmpty(r2ConfGuid))
            {
                EndedMonitorColl.Add(r2ConfGuid);
            }

            return confMonintorColl.Remove(r2ConfGuid);
        }
    }
}
