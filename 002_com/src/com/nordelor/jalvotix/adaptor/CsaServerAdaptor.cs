/*
 * Runs one static background thread that serves call-start alerts, either by starting push
 * notifications or by polling a server in a loop. Start(Brand) swaps in the brand's setting keys
 * before the thread starts, Restart stops the thread and disposes push before starting again, and
 * Stop interrupts the thread and joins it. In poll mode each pass checks that the feature is
 * enabled, posts a payload built from the cached profile, and hands the reply to TiomanAdaptor. It
 * then sleeps for the configured interval, for an error override after a WebException, or for the
 * last non-zero interval when the setting is 0. In push mode an access-code map is built so that
 * ProcessCSAPushMessage can update cached conference state when a message arrives.
 */
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using R2ClientNotificationLib;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace com.nordelor.jalvotix.adaptor
{
    public class CsaServerAdaptor
    {
        /// <summary>
        /// This is the only handle kept for the worker. Start replaces it, and Stop and
        /// IsCsaServerThreadRunning read it.
        /// </summary>
        private static Thread csaServerThread = null;
        /// <summary>
        /// Updated by pollCsaServer on each non-zero interval it reads, so that a configured 0
        /// still gives sleepBetweenCsaServerPolls a real delay.
        /// </summary>
        private static int lastNonZeroCsaServerPollIntervalSeconds = Constants.DEFAULT_CALL_START_ALERT_POLL_INTERVAL_SECONDS;

        /// <summary>
        /// These setting keys are read through XpClientPack overridable lookups; Start(Brand)
        /// replaces all four with the brand's keys.
        /// </summary>
        private static string pollIntervalKey = "TIOMAN_CALL_START_ALERT_POLL_INTERVAL_SECONDS";
        private static string baseUrlKey = "TIOMAN_CALL_START_ALERT_PROXY_BASE_URL";
        private static string timeoutKey = "TIOMAN_CALL_START_ALERT_POLL_TIMEOUT_SECONDS";
        private static string errorIntervalKey = "TIOMAN_CALL_START_ALERT_ERROR_INTERVAL_SECONDS";

        /// <summary>
        /// Counts poll passes for the logs only. It is static and never reset, so it keeps counting
        /// across restarts.
        /// </summary>
        private static int csaServerMainIterations = 0;

        /// <summary>
        /// Holds an empty Brand until Start(Brand) runs. pollCsaServer reads it to build the
        /// payload and to choose between verbose and short logging.
        /// </summary>
        private static Brand brand = new Brand();

        /// <summary>
        /// pollCsaServer reads this key after a WebException to get the shorter retry interval.
        /// </summary>
        public static string ErrorIntervalKey
        {
            get { return CsaServerAdaptor.errorIntervalKey; }
        }


        /// <summary>
        /// The keys and brand are assigned before the thread starts, because pollCsaServer reads
        /// them on that thread.
        /// </summary>
        public static void Start(Brand brands)
        {
            // Populate the baseUrlKey, timeoutKey, and pollIntervalKey from the given brand
            pollIntervalKey = brands.PollIntervalKey;
            baseUrlKey = brands.BaseUrlKey;
            timeoutKey = brands.TimeoutKey;
            errorIntervalKey = brands.ErrorIntervalKey;
            brand = brands;

            // Start the CSA server "offline" monitor
            CsaServerAdaptor.Start();
        }


        /// <summary>
        /// The order is: stop and join the thread, dispose push, then start again. A dispose
        /// failure is only logged, so the restart still goes ahead.
        /// </summary>
        public static void Restart(Brand brands)
        {
            Logger.Log("CsaServerAdaptor.Restart was called");

            Stop();

            try
            {
                PushNotificationAdaptor.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when trying to call Dispose on push adaptor when restarting CSA thread: ", ex); 
            }

            Start(brands);
        }

        /// <summary>
        /// Creates a background thread, so it does not keep the process alive at exit, with lowest
        /// priority, which runs CsaServerMain.
        /// </summary>
        public static void Start()
        {
            Logger.Log("CsaServerAdaptor.Start was called");

            try
            {
                csaServerThread = new Thread(CsaServerMain);
                csaServerThread.IsBackground = true;
                csaServerThread.Priority = ThreadPriority.Lowest;
                csaServerThread.Name = "CsaServer";
                csaServerThread.Start();
            }
            catch (Exception ex)
            {
                Logger.Log("Exception caught when starting csaThread: " + ex.StackTrace);
                // If construction or Start threw after the thread object existed, it is aborted
                // and dropped so that later checks see no thread.
                if (csaServerThread != null)
                {
                    try
                    {
                        csaServerThread.Abort();
                    }
                    catch (Exception innerEx)
                    {
                        Logger.Log("Problem aborting csaThread: " + innerEx.StackTrace);
                    }
                    finally
                    {
                        csaServerThread = null;
                    }
                }
                else
                {
                    Logger.Log("Thread seems to have been cleaned up despite Exception during start, because there was no CSA thread to abort (it is null)");
                }
            }
        }


        /// <summary>
        /// Does nothing but log when there is no live thread. Otherwise it interrupts the thread;
        /// ThreadInterruptedException is raised when the thread next blocks in a sleep or wait, and
        /// CsaServerPollMain treats that as the signal to end its loop.
        /// </summary>
        public static void Stop()
        {
            Logger.Log("CsaServerAdaptor.Stop() was called");

            if (csaServerThread != null && IsCsaServerThreadRunning)
            {
                try
                {
                    csaServerThread.Interrupt();
                }
                catch (Exception ex)
                {
                    Logger.LogException("Caught exception when trying to interrupt csaServerThread", ex);
                }
                finally
                {
                    try
                    {
                        Logger.Log("Calling csaServerThread.Join() with no limit on wait time ...");
                        // This Join has no timeout. If the thread is busy in a long HTTP post,
                        // Stop blocks until that post returns or times out. An interrupt that lands
                        // where library code swallows it is spent there, so it is sent again until
                        // one ends the poll loop.
                        while (!csaServerThread.Join(1000))
                        {
                            csaServerThread.Interrupt();
                        }
                        Logger.Log("csaServerThread.Join appears to have completed, so csaServerThread should now have stopped");
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when calling csaServerThread.Join: ", ex);
                    }
                    finally
                    {
                        // Clearing the handle, even if Join failed, lets the next Start create a
                        // new thread and makes IsCsaServerThreadRunning report false.
                        csaServerThread = null;
                    }
                }
            }
            else
            {
                Logger.Log("CsaServerAdaptor.Stop was called but there is no CsaServer thread which needs to be stopped.");
            }

            if (IsCsaServerThreadRunning)
            {
                Logger.LogWarning("CsaServer thread was still running when CsaServerAdaptor.Stop() had completed.  It's possible that two CSA threads could now be running in parallel.");
            }
        }


        /// <summary>
        /// Any state other than exactly Stopped counts as running, including a thread not yet
        /// started. A null handle, or a failed state lookup, gives false.
        /// </summary>
        public static bool IsCsaServerThreadRunning
        {
            get
            {
                bool isRunning = false;

                if (csaServerThread != null)
                {
                    try
                    {
                        ThreadState threadState = csaServerThread.ThreadState;
                        isRunning = !(System.Threading.ThreadState.Stopped == threadState);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when trying to look up csaServerThread.ThreadState: ", ex);
                    }
                }

                return isRunning;
            }
        }

        /// <summary>
        /// Chooses push or poll once for each thread start. The push path returns as soon as push
        /// has started, which ends the thread; the poll path loops until it is interrupted.
        /// </summary>
        private static void CsaServerMain()
        {
            try
            {
                // Wrap the entire method inside a try/catch block because otherwise thread state will
                // be "Stopped" and action method calls on thread may have no effect, (eg: .Abort() or 
                // .Interrupt()) but we also need to be able to catch any Exceptions thrown within CsaServerMain
                Logger.Log("Starting CsaServerMain");


                bool isPush = PushNotificationAdaptor.IsPushNotificationPack();
                Logger.Log("isPush=" + isPush);
                if (isPush)
                {
                    CsaServerPushMain();
                }
                else
                {
                    CsaServerPollMain();
                }
            }
            catch (ThreadInterruptedException ex)
            {
                // This is expected if the server is interrupted during the wait between polls
                Logger.LogException("The CSAServerMain thread was interrupted: ", ex);
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught unexpected exception at top level in CsaServerMain: ", ex);
            }
            finally
            {
                Logger.Log("CsaServerMain has ended.");
            }
        }

        /// <summary>
        /// The token map is built before push starts, so that messages arriving afterwards can be
        /// matched to conferences.
        /// </summary>
        private static void CsaServerPushMain()
        {
            Logger.Log("Starting CsaServerPushMain");
            PopulateConferenceTokens();

            // Ensure that CSA is enabled before polling the server
            bool allowCsa = OrionAdaptor.IsCsaEnabled();
            Logger.Log("allowCsa=" + allowCsa);
            if (allowCsa)
            {
                // Start the Push Notification
                EventClient eventClient = PushNotificationAdaptor.StartUp();
                if (eventClient != null)
                {
                    Logger.Log("Started CSA push OK");
                }
                else
                {
                    Logger.LogWarning("eventClient==null.  CSA push is not active.");
                }
            }
            else
            {
                Logger.Log("Did not start CSA push because allowCsa=" + allowCsa);
            }
            Logger.Log("Ended CsaServerPushMain");
        }


        /// <summary>
        /// Fills a fresh map and then assigns it in one step, so ProcessCSAPushMessage sees either
        /// the whole old map or the whole new one. Each eligible conference is reachable by both
        /// its leader and participant access codes.
        /// </summary>
        public static void PopulateConferenceTokens()
        {
            Dictionary<String, Conference> tmpConferenceDictionary = new Dictionary<string, Conference>();

            // A duplicate access code, for example two conferences sharing a code or a leader
            // code equal to a participant code, maps to the last conference listed with it.
            foreach (Conference conference in OrionAdaptor.CachedProfile.ConferenceList)
            {
                // CSA applies only to non-delegated conferences
                if (!conference.IsDelegatedToMe)
                {
                    // Conference includes one entry per token
                    tmpConferenceDictionary[conference.AccessCodeLeader] = conference;
                    tmpConferenceDictionary[conference.AccessCodeParticipant] = conference;
                }
            }

            conferenceDictionary = tmpConferenceDictionary;
        }

        /// <summary>
        /// Starts empty, so push messages received before PopulateConferenceTokens runs find no
        /// match.
        /// </summary>
        static Dictionary<String, Conference> conferenceDictionary = new Dictionary<string, Conference>();

        /// <summary>
        /// Looks up the conference by access code and then writes its active, ignored, caption and
        /// auto-hide values into the cached conference state. When the access code is unknown, only
        /// a warning is logged.
        /// </summary>
        public static void ProcessCSAPushMessage(String conferenceStartTsString, String accessCode)
        {
            // CSA should show "Scheduled starting at" with conf start time from D3 data
            Conference conference = null;
            bool isMatch = conferenceDictionary.TryGetValue(accessCode, out conference);

            String cachedConferenceStartString = String.Empty;
            DateTime csaAutoHideDateTime = DateTime.MinValue;
            // If the conference lacks full control or the time fails to parse, the caption stays
            // empty and the auto-hide time stays DateTime.MinValue. That is always in the past, so
            // the conference is marked inactive below.
            if (isMatch && conference != null)
            {
                // DOMST push CSA notification always includes the call start time
                if ("1" == conference.OutlookAddinFullControl)
                {
                    try
                    {
                        String conferenceStartTsStringWithZ = conferenceStartTsString;
                        // Adding Z makes DateTime.Parse read the text as UTC and return local
                        // time. The caption is therefore formatted in local time, and the value is
                        // converted back to UTC for the auto-hide time.
                        if (conferenceStartTsStringWithZ != null && conferenceStartTsStringWithZ.Length > 0 && ! conferenceStartTsStringWithZ.ToUpper().EndsWith("Z"))
                        {
                            conferenceStartTsStringWithZ += "Z";
                        }
                        DateTime callStartTime = DateTime.Parse(conferenceStartTsStringWithZ);
                        cachedConferenceStartString = callStartTime.ToString(Constants.CSA_START_TIME_TS_PATTERN);

                        DateTime callStartTimeUtc = callStartTime.ToUniversalTime();
                        int pushNotificationDisplayDuration = XpClientPack.GetCachedOverridableIntValue("CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS",Constants.DEFAULT_CSA_PUSH_NOTIFICATION_DISPLAY_DURATION_SECONDS);
                        // For example, with a start time T and a display duration of 600, the
                        // alert auto-hides at T plus 600 seconds UTC.
                        csaAutoHideDateTime = callStartTimeUtc.AddSeconds(pushNotificationDisplayDuration);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Could not parse dateTime from " + conferenceStartTsString + "Z", ex);
                    }
                }

                bool shouldBeActive = true;
                // A message that arrives after the auto-hide time still updates the cached state,
                // but it sets the conference to inactive.
                if (csaAutoHideDateTime <= DateTime.UtcNow)
                {
                    // CSA push notification should not display notification if time has already passed.
                    shouldBeActive = false;
                    Logger.LogWarning("Received push CSA notification for conference " + conference.AccessCodeLeader + " but the autoHideDateTime has already passed so the CSA form will not be shown");
                }

                // CSA pop-up must not be displayed on a conference not delegated
                Conference.SetCachedConferenceActiveState(conference, shouldBeActive);
                // Each matching push clears the ignored flag, so the conference can show an alert
                // again even if an earlier one was dismissed.
                Conference.SetCachedConferenceIgnoredState(conference, false);
                Conference.SetCachedConferenceCallStartTimeCaption(conference, cachedConferenceStartString);
                Conference.SetCachedConferenceCsaAutoHideDateTimeUtc(conference, csaAutoHideDateTime);

                Logger.Log("Updated conference " + conference.AccessCodeLeader + ", active=" + Conference.GetCachedConferenceActiveState(conference) + ", ignored=" + Conference.GetCachedConferenceIgnoredState(conference) + ", conferenceStartTsString=" + conferenceStartTsString + ", autoHideDateTime=" + csaAutoHideDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                Logger.LogWarning("Could not find a conference matching the accessCode in the push message, so no CSA popup can be shown.");
            }
        }

        /// <summary>
        /// Each pass runs inside an inner try. ThreadInterruptedException ends the loop without
        /// sleeping, while any other exception is logged and the loop goes on. An interrupt that
        /// arrives during the sleep is outside the inner try, so the outer catch logs it and the
        /// method returns.
        /// </summary>
        private static void CsaServerPollMain()
        {
            Logger.Log("Starting CsaServerPollMain");
            try
            {
                bool keepRunning = true;

                // keepRunning becomes false only through an interrupt caught inside the pass.
                while (keepRunning)
                {
                    csaServerMainIterations++;
                    Logger.Log("Starting new loop in CsaServerPollMain, csaServerMainIterations=" + csaServerMainIterations);

                    try
                    {
                        // Ensure that CSA is enabled before polling the server
                        bool allowCsa = OrionAdaptor.IsCsaEnabled();
                        Logger.Log("allowCsa=" + allowCsa);
                        if (allowCsa)
                        {
                            pollCsaServer();
                        }
                        else
                        {
                            Logger.Log("skipped polling for CSA status because allowCsa=" + allowCsa);
                        }
                    }
                    catch (ThreadInterruptedException ex)
                    {
                        // This is expected if the thread is interrupted while sleeping during the while(keepRunning) loop
                        Logger.LogException("Caught ThreadInterruptedException in (inner)CsaServerPollMain method", ex);
                        keepRunning = false;
                    }
                    catch (Exception ex)
                    {
                        // This is not caught if the thread is interrupted while executing code outside of this try/catch (which is, importantly, inside the while(keepRunning) loop)
                        Logger.LogException("Caught exception in CsaServerAdaptor's (inner) Main method", ex);
                        keepRunning = true;
                    }

                    Logger.Log("Iteration " + csaServerMainIterations + " of the CsaServerPollMain while() loop has ended");
                    if (keepRunning)
                    {
                        sleepBetweenCsaServerPolls();
                    }
                }

                Logger.Log("CsaServerPollMain method has ended");
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception in (outer) CsaServerPollMain method", ex);
            }
        }

        /// <summary>
        /// Skips the post when there is no profile, no conferences, or an interval setting of 0.
        /// Otherwise it records the interval as the last non-zero one, builds the URL and payload,
        /// posts them, and hands the reply to TiomanAdaptor.ProcessCsaPollResponse.
        /// </summary>
        private static void pollCsaServer()
        {
            try
            {
                OrionProfile profile = OrionAdaptor.CachedProfile;
                if (profile != null)
                {
                    List<Conference> conferenceList = profile.ConferenceList;
                    if (conferenceList != null && conferenceList.Count > 0)
                    {
                        int sleepTimeSeconds = XpClientPack.GetCachedOverridableIntValue(pollIntervalKey, Constants.DEFAULT_CALL_START_ALERT_POLL_INTERVAL_SECONDS);

                        if (sleepTimeSeconds == 0)
                        {
                            Logger.Log("Skipping poll on this iteration because sleepTimeSeconds=0");
                        }
                        else
                        {
                            lastNonZeroCsaServerPollIntervalSeconds = sleepTimeSeconds;

                            Logger.Log("Attempting to poll call state for user's own conferences");

                            string pollCsaServerBaseUrlString = XpClientPack.GetCachedOverridableStringValue(baseUrlKey, String.Empty);
                            // The base URL gets a '?' only if it lacks one. PARTNER_URI and
                            // R2USER_GUID are then appended unescaped, so a base that already has
                            // query parameters and ends in '?' gets the two new ones straight
                            // after it.
                            if (!pollCsaServerBaseUrlString.EndsWith("?"))
                            {
                                pollCsaServerBaseUrlString += "?";
                            }
                            pollCsaServerBaseUrlString = pollCsaServerBaseUrlString + "PARTNER_URI=" + OrionAdaptor.LookupPartnerUri();
                            pollCsaServerBaseUrlString = pollCsaServerBaseUrlString + "&R2USER_GUID=" + AppSettings.R2UserGuid;

                            string pollCsaServerPayloadString = TiomanAdaptor.generatePollCsaServerPayload(profile, brand);

                            int timeoutSeconds = XpClientPack.GetCachedOverridableIntValue(timeoutKey, Constants.DEFAULT_CALL_START_ALERT_POLL_TIMEOUT_SECONDS);

                            // The full URL, the payload and the reply body are logged only in the
                            // ENV_IBM environment; other environments log just the timeout and
                            // counters.
                            if (Constants.ENV_IBM == brand.Environment)
                            {
                                Logger.Log("pollCsaServerBaseUrlString=" + pollCsaServerBaseUrlString + ", pollCsaServerPayloadString=" + pollCsaServerPayloadString + ", timeoutSeconds = " + timeoutSeconds + ", csaServerMainIterations=" + csaServerMainIterations);
                            }
                            else
                            {
                                Logger.Log("pollCsaServer timeoutSeconds = " + timeoutSeconds + ", csaServerMainIterations=" + csaServerMainIterations);
                            }

                            // The timeout setting is in seconds and is multiplied by 1000 for
                            // PostToUrl; for example, a setting of 30 passes 30000.
                            String httpPayload = Utils.PostToUrl(pollCsaServerBaseUrlString, pollCsaServerPayloadString, 1000 * timeoutSeconds);


                            if (Constants.ENV_IBM == brand.Environment)
                            {
                                Logger.Log("csaPoll httpPayload=\n" + httpPayload);
                            }
                            else
                            {
                                Logger.Log("csaPoll httpPayload received");
                            }
                            TiomanAdaptor.ProcessCsaPollResponse(httpPayload);
                        }
                    }
                    else
                    {
                        Logger.Log("There are no conferences in the cached profile.  The CsaServer will not be polled this time around.");
                    }
                }
                else
                {
                    Logger.Log("The cached profile is null.  The CsaServer will not be polled this time around.");
                }
            }
            catch (WebException webEx)
            {
                Logger.LogException("Caught WebException when polling the CsaServer", webEx);
                // If we know there had been an error when attempting to communicate with the CSA server, we poll more frequently by setting the OverrideCsaPollInterval and using that in sleepBetweenCsaServerPolls
                try
                {
                    // The override is read by sleepBetweenCsaServerPolls, which uses it instead of
                    // the normal interval. A failure while reading it is only logged.
                    TiomanAdaptor.OverrideCsaPollIntervalSeconds = XpClientPack.GetCachedOverridableIntValue(CsaServerAdaptor.ErrorIntervalKey, TiomanAdaptor.OVERRIDE_INTERVAL_DEFAULT);
                }
                catch (Exception ex)
                {
                    Logger.LogException("Caught exception when processing a WebException from the CsaServer to set OverrideCsaPollIntervalSeconds", ex);
                }
            }
            catch (ThreadInterruptedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when polling the CsaServer", ex);
            }
        }

        /// <summary>
        /// Chooses the delay before the next pass. It starts from the configured interval and uses
        /// the error override whenever that differs from TiomanAdaptor.OVERRIDE_INTERVAL_DEFAULT. A
        /// result of 0 is replaced by the last non-zero interval. For example, if the setting is 0
        /// and the last non-zero interval was 60, the thread sleeps 60 seconds and pollCsaServer
        /// skips its post.
        /// </summary>
        private static void sleepBetweenCsaServerPolls()
        {
            int sleepTimeSeconds = XpClientPack.GetCachedOverridableIntValue(pollIntervalKey, Constants.DEFAULT_CALL_START_ALERT_POLL_INTERVAL_SECONDS);
            if (TiomanAdaptor.OVERRIDE_INTERVAL_DEFAULT != TiomanAdaptor.OverrideCsaPollIntervalSeconds)
            {
                sleepTimeSeconds = TiomanAdaptor.OverrideCsaPollIntervalSeconds;
                Logger.Log("Using OverrideCsaPollIntervalSeconds=" + sleepTimeSeconds);
            }

            if (sleepTimeSeconds == 0)
            {
                // Extreme values in the top level XP client pack app setting act as an on/off switch for CSA: 0 disables the poller by sleeping instead of sending http request
                sleepTimeSeconds = lastNonZeroCsaServerPollIntervalSeconds;
                Logger.Log("sleepTimeSeconds=0 so sleeping for last known non-zero interval of " + sleepTimeSeconds + " seconds instead");
            }

            Logger.Log("Going to sleep between CsaServer polling for " + sleepTimeSeconds + " seconds");
            // An interrupt during this sleep throws ThreadInterruptedException out of this method,
            // which ends the poll loop.
            Thread.Sleep(sleepTimeSeconds * 1000);
            Logger.Log("Sleeping between CsaServer polling has ended");
        }

    }
}
