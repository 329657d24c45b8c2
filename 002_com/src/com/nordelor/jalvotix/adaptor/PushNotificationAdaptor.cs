/*
 * Manages one static EventClient that receives push notifications. StartUp disposes any existing
 * client, then calls Init repeatedly, sleeping between attempts, until a client exists or the
 * profile's retry limit is reached. Init builds a ClientConfiguration from the JSON in the
 * NOTIFICATION_INFO profile value and picks the delivery method from NOTIFICATION_PACK. It then
 * creates the client and attaches ProcessPushNotificationMessage and ProcessPushNotificationError
 * as its handlers. Any failure in Init leaves the client null. Each incoming message first starts
 * a receipt POST on a background thread; CSA events then pass their timestamp and access code to
 * CsaServerAdaptor. ThreadInterruptedException is logged and rethrown throughout rather than
 * swallowed.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Schema;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Net.Security;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using R2ClientNotificationLib;
using R2ClientNotificationLib.Model;
using Newtonsoft.Json;

namespace com.nordelor.jalvotix.adaptor
{
    public static class PushNotificationAdaptor
    {
        /// <summary>
        /// Retry limit used by StartUp when the profile gives no
        /// PUSH_NOTIFICATION_CLIENT_MAX_RETRY_COUNT.
        /// </summary>
        const int DEFAULT_RESTART_COUNT_MAX_LIMIT = 5;
        const int SLEEP_TIME_BETWEEN_INIT_ATTEMPTS_MILLIS = 1000;
        /// <summary>
        /// The single client shared by Init, StartUp and Dispose; null means push notifications are
        /// not active.
        /// </summary>
        static EventClient singletonEventClient;

        public static bool IsPushNotificationPack()
        {
            bool isPushPack = false;

            string pushPackCode = XpClientPack.GetCachedOverridableStringValue("NOTIFICATION_PACK", string.Empty);
            // Only the two pack codes below count. An empty or unknown code means push
            // notifications are not in use.
            switch(pushPackCode) 
            {
                case "NOTIFYPACK:AZURE":
                    isPushPack = true;
                    break;

                case "NOTIFYPACK:RDS":
                    isPushPack = true;
                    break;

                default:
                    isPushPack = false;
                    break;
            }

            return isPushPack;
        }

        /// <summary>
        /// Returns the existing client, a newly created one, or null. Parse, configuration and
        /// creation failures are logged and end in a null client rather than an exception. The
        /// exceptions are interrupts, and a Dispose that itself throws.
        /// </summary>
        public static EventClient Init()
        {
            // Init does nothing when a client already exists; StartUp disposes first so that Init
            // builds a fresh one.
            if (singletonEventClient is null)
            {
                ClientConfiguration clientConfig = null;

                string notiInfoProf = XpClientPack.GetCachedOverridableStringValue("NOTIFICATION_INFO", string.Empty);
                try
                {
                    // An empty profile value skips parsing and leaves clientConfig null, which
                    // later leads to Dispose and a null return.
                    if (string.Empty != notiInfoProf)
                    {
                        clientConfig = JsonConvert.DeserializeObject<ClientConfiguration>(notiInfoProf);
                    }
                }
                catch (ThreadInterruptedException exVal)
                {
                    Logger.LogException("Thread was interrupted when parsing NOTIFICATION_INFO from profile: ", exVal);
                    clientConfig = null;
                    // An interrupt is logged and passed up to the caller. Any other parse error
                    // only nulls the configuration.
                    throw exVal;
                }
                catch (System.Exception exVal2)
                {
                    Logger.LogException("Caught exception when parsing NOTIFICATION_INFO from profile:", exVal2);
                    clientConfig = null;
                }

                try
                {
                    if (clientConfig != null)
                    {
                        Logger.Log("Parsed ClientConfiguration from PAU NOTIFICATION_INFO OK");

                        // The pack code is read again here and must match one of the two known
                        // codes. Any other value discards the parsed configuration.
                        string pushPackCode = XpClientPack.GetCachedOverridableStringValue("NOTIFICATION_PACK", string.Empty);

                        Logger.Log("Init read NOTIFICATION_PACK=" + pushPackCode);

                        switch (pushPackCode)
                        {
                            case "NOTIFYPACK:AZURE":
                                clientConfig.NotificationMethod = NotificationMethod.AzureMessageBus;
                                break;

                            case "NOTIFYPACK:RDS":
                                clientConfig.NotificationMethod = NotificationMethod.RDS;
                                break;

                            default:
                                clientConfig = null;
                                break;
                        }
                    }
                    else
                    {
                        Logger.LogWarning("Could not instantiate ClientConfiguration from PAU NOTIFICATION_INFO");
                    }
                }
                catch (ThreadInterruptedException exVal)
                {
                    Logger.LogException("Thread was interrupted  when trying to set NotificationMethod: ", exVal);
                    clientConfig = null;
                    throw exVal;
                }
                catch (System.Exception exVal2)
                {
                    clientConfig = null;
                    Logger.LogException("Caught exception when trying to set NotificationMethod: ", exVal2);
                }

                try
                {
                    if (clientConfig != null)
                    {
                        // EventClient.Create may return null. That case and a null configuration
                        // both end in Dispose, with the singleton left null.
                        singletonEventClient = EventClient.Create(clientConfig);
                        
                        if (singletonEventClient != null)
                        {
                            Logger.Log("Instantiated EventClient OK, will now attempt to set up OnMessage and OnError events handlers...");
                            // Handlers are attached only after creation succeeds. A failure while
                            // attaching them is caught below and disposes the partly set-up
                            // client.
                            singletonEventClient.OnMessage(theEvent => ProcessPushNotificationMessage(theEvent));
                            Logger.Log("Set up OnMessage event handler of EventClient OK");

                            singletonEventClient.OnError(theEvent => ProcessPushNotificationError(theEvent));
                            Logger.Log("Set up OnError event handler of EventClient OK");
                        }
                        else
                        {
                            Logger.LogWarning("The attempt to call EventClient.Create returned null, so disposing of this client and throwing exception");
                            Dispose();
                        }
                    }
                    else
                    {
                        Logger.LogWarning("Could not instantiate EventClient because ClientConfiguration is null");
                        Dispose();
                    }
                }
                catch (ThreadInterruptedException exVal)
                {
                    Logger.LogException("Thread was interrupted when trying to set up EventClient: ", exVal);
                    Dispose();
                    throw exVal;
                }
                catch (System.Exception exVal2)
                {
                    Logger.LogWarning("Caught exception when trying to set up EventClient, so push notifications are not active.", exVal2);
                    // If Dispose throws here, that exception leaves Init in place of the one
                    // caught.
                    Dispose();
                }
            }

            return singletonEventClient;
        }


        /// <summary>
        /// Processes the JSON from an Event object, parsing out its properties (Name, ID, etc.) and its JObject Message, which contains a 
        /// CSAMessage or some other object depending on what class of message it is.
        /// This method is the handler of the EventClient `OnMessage` event, which uses Action so this method returns void.  If you get an
        /// unexpected exception in this event handler, the error is not handled by the singleton EventClient instance that instantiated this 
        /// event, so it will continue to run without crashing.
        /// </summary>
        /// <param name="pushEvent"></param>
        public static void ProcessPushNotificationMessage(Event pushEvent)
        {
            try
            {
                // The receipt is sent before the event is handled, so it goes out even for event
                // names this client cannot process.
                Logger.Log("Received a push notification event: " + eventLoggingString(pushEvent));
                sendPushReceipt(pushEvent.ID);

                switch(pushEvent.Name)
                {
                    case EventName.CSA:
                        // The JSON Message is converted to a CSAMessage. Only its ACCESSCODE and
                        // the event's TS are passed on.
                        CSAMessage csaMessage = pushEvent.Message.ToObject<CSAMessage>();
                        Logger.Log("CSAMessage properties for event: " + csaMessageLoggingString(csaMessage));
                        string timestamp = pushEvent.TS;
                        string accessCode = csaMessage.ACCESSCODE;

                        CsaServerAdaptor.ProcessCSAPushMessage(timestamp, accessCode);
                        break;

                    default:
                        Logger.LogWarning("Received a push notification with pushEvent.Name=" + pushEvent.Name + " that this client cannot process.");
                        break;
                }
            }
            catch (System.Exception exVal)
            {
                // Any failure is logged here and not rethrown, including one caused by a null
                // event or message.
                Logger.LogException("Caught exception when processing push notification message:", exVal);
            }
        }


        /// <summary>
        /// This function creates a thread that sends a receipt to the configured acknowledgement URL.  This function catches its own exceptions and should not
        /// return an exception.
        /// </summary>
        /// <param name="eventId"></param>
        private static void sendPushReceipt(string eventId)
        {
            try
            {
                // A receipt needs an event ID that is not empty after NonNullNoSpacesString, and a
                // PUSH_ACK_URL in the profile. A missing URL skips the receipt silently, while an
                // empty ID logs a warning.
                if (string.Empty != Utils.NonNullNoSpacesString(eventId))
                {
                    string receiptUrl = XpClientPack.GetCachedOverridableStringValue("PUSH_ACK_URL", string.Empty);

                    if (string.Empty != Utils.NonNullString(receiptUrl))
                    {
                        ThreadStart threadStart = null;
                        Thread PushReceiptThread = null;

                        DateTime recvDtUtc = DateTime.UtcNow;
                        // The receive time is UTC, formatted as year-month-day and 24-hour time
                        // with milliseconds.
                        string receivedTs = recvDtUtc.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        Logger.Log("sendPushReceipt is processing:  eventId=" + eventId + ", receivedTs=" + receivedTs);

                        // If the cached profile or its Partner is missing, the outer catch logs
                        // the failure and no receipt is sent.
                        string partnerUri = Utils.NonNullString(OrionAdaptor.CachedProfile.Partner.PartnerUri);

                        Dictionary<string, string> postHeaderData = new Dictionary<string, string>();
                        // The receipt carries its data in three headers (event ID, receive time
                        // and partner URI) and posts an empty body.
                        postHeaderData.Add("X-Nordelor-RUNE_ID", eventId);
                        postHeaderData.Add("X-Nordelor-ACK_TS", receivedTs);
                        postHeaderData.Add("X-Nordelor-PARTNER_URI", partnerUri);

                        // Timeout handed to PostToUrl for the receipt POST.
                        int timeoutMillis = 5000;

                        try
                        {
                            if (threadStart is null)
                            {
                                threadStart = delegate
                                {
                                    try
                                    {
                                        // Exceptions on the receipt thread are caught there, since
                                        // an unhandled exception on any thread ends the process.
                                        Utils.PostToUrl(receiptUrl, postHeaderData, string.Empty, timeoutMillis, null, true);
                                    }
                                    catch (System.Exception exVal)
                                    {
                                        Logger.LogException("Caught exception on the pushReceipt thread (this exception might have already been logged): ", exVal);
                                    }
                                };
                            }

                            PushReceiptThread = new Thread(threadStart);

                            // A background thread does not keep the process alive, so a receipt
                            // still pending at exit may never be sent.
                            PushReceiptThread.IsBackground = true;
                            PushReceiptThread.Priority = ThreadPriority.Lowest;
                            PushReceiptThread.Name = "PushReceipt";

                            Logger.Log("Starting pushReceiptThread for eventId " + eventId);
                            PushReceiptThread.Start();
                            Logger.Log("pushReceiptThread for eventId " + eventId + " started OK");
                        }
                        catch (System.Exception exVal)
                        {
                            // A failure to start the thread is logged, and the receipt is not
                            // retried.
                            Logger.Log("Exception caught when starting push receipt thread: " + exVal.StackTrace);
                            if (PushReceiptThread != null)
                            {
                                try
                                {
                                    PushReceiptThread.Abort();
                                }
                                catch (System.Exception exVal2)
                                {
                                    Logger.Log("Problem aborting pushReceiptThread: " + exVal2.StackTrace);
                                }
                                finally
                                {
                                    PushReceiptThread = null;
                                }
                            }
                            else
                            {
                                Logger.Log("Thread seems to have been cleaned up despite Exception during start, because there was no pushReceiptThread to abort (it is null)");
                            }
                        }
                    }
                }
                else
                {
                    Logger.LogWarning("sendPushReceipt could not send a receipt because eventId was null/empty");
                }
            }
            catch (System.Exception exVal)
            {
                Logger.LogException("Caught outerException in sendPushReceipt: ", exVal);
            }
        }



        /// <summary>
        /// This event handler works the same as ProcessPushNotificationMessage, but handles the EventClient's OnError event.
        /// </summary>
        /// <param name="errorEvent"></param>
        public static void ProcessPushNotificationError(Event errorEvent)
        {
            // The error is only logged, wrapped in a new Exception. Nothing here restarts or
            // disposes the client.
            string exceptionMessage = errorEventLoggingString(errorEvent);

            Logger.LogException("Push Notification OnError received this errorEvent: ", new Exception(exceptionMessage));
        }

        private static string eventLoggingString(Event theEvent)
        {
            string loggingString = string.Empty;
            if (theEvent is null)
            {
                loggingString = "NULL";
            }
            else
            {
                // Only the envelope fields are logged; the message body is left out.
                loggingString += "Name=" + theEvent.Name;
                loggingString += ", Type=" + theEvent.Type;
                loggingString += ", TS=" + theEvent.TS;
                loggingString += ", TTL=" + theEvent.TTL;
                loggingString += ", ID=" + theEvent.ID;
            }

            return loggingString;
        }

        private static string csaMessageLoggingString(CSAMessage csaMessage)
        {
            string loggingString = string.Empty;
            if (csaMessage is null)
            {
                loggingString = "NULL";
            }
            else
            {
                loggingString += "ACCESSCODE=" + csaMessage.ACCESSCODE;
                loggingString += ", Role=" + csaMessage.Role;
            }

            return loggingString;
        }

        private static string errorEventLoggingString(Event errorEvent)
        {
            string loggingString = string.Empty;

            if (errorEvent is null)
            {
                loggingString = "NULL";
            }
            else
            {
                loggingString += "Name=" + errorEvent.Name;
                loggingString += ", Type=" + errorEvent.Type;
                loggingString += ", TS=" + errorEvent.TS;
                loggingString += ", TTL=" + errorEvent.TTL;
                loggingString += ", ID=" + errorEvent.ID;

                try
                {
                    string message = "NULL";
                    // The error payload is read as a serialized Exception. If conversion fails,
                    // the catch logs it and the returned string simply lacks the Message part.
                    Newtonsoft.Json.Linq.JObject errMsg = errorEvent.Message;
                    if (errMsg != null)
                    {
                        Exception ex = errMsg.ToObject<Exception>();
                        if (ex != null)
                        { 
                            message = ex.Message;
                        }
                    }
                    
                    loggingString += ", Message=" + message;
                }
                catch(Exception ex)
                {
                    Logger.LogException("Could not parse the expected Exception object from errorEvent.Message: ", ex);
                }
            }

            return loggingString;
        }


        public static EventClient StartUp()
        {
            int restartCount = 0;

            // StartUp always begins with no client, so Init builds a new one from the current
            // profile.
            if (singletonEventClient != null)
            {
                Dispose();
            }
   
            // With the default limit of 5 and every Init failing, Init runs five times with a
            // one-second sleep after each failure, so StartUp blocks about five seconds before
            // giving up. A limit of zero or less skips Init entirely.
            int maxRestartCount = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableIntValue("PUSH_NOTIFICATION_CLIENT_MAX_RETRY_COUNT", DEFAULT_RESTART_COUNT_MAX_LIMIT);
            while (singletonEventClient is null && restartCount < maxRestartCount)
            {
                restartCount += 1;
                Logger.Log("Restarting the push notification adaptor (restartCount=" + restartCount + ")");
                Init();

                if (singletonEventClient is null)
                {
                    try
                    {
                        Logger.Log("Sleeping for " + SLEEP_TIME_BETWEEN_INIT_ATTEMPTS_MILLIS + "ms between Init attempts");
                        System.Threading.Thread.Sleep(SLEEP_TIME_BETWEEN_INIT_ATTEMPTS_MILLIS);
                    
                    }catch (ThreadInterruptedException exVal)
                    {
                        Logger.LogException("Thread was interrupted when sleeping between restart attempts: ", exVal);
                        // An interrupt and any other sleep error are both rethrown, ending StartUp
                        // with no client.
                        throw exVal;
                    }
                    catch (System.Exception exVal3)
                    {
                        Logger.LogException("Caught exception when sleeping between restart attempts: ", exVal3);
                        throw exVal3;
                    }
                }
            }

            if (singletonEventClient is null)
            {
                // The retry count is local, so a later StartUp call starts again from zero.
                Logger.LogWarning("There is no eventClient, and maxRestartAttempts of " + maxRestartCount + " has been reached, so push notifications are not working until Outlook restarts");
            }
            else
            {
                Logger.Log("StartUp created an eventClient instance OK.");
            }

            return singletonEventClient;
        }

        /// <summary>
        /// This function disposes the static singletonEventClient and sets it to null.
        /// </summary>

        public static void Dispose()
        {
            // With no client this only logs, so it can be called repeatedly.
            if (singletonEventClient != null)
            {
                try
                {
                    Logger.Log("Attempting to call Dispose() on EventClient");
                    singletonEventClient.Dispose();
                    Logger.Log("Dispose() succeeded");
                }
                catch (System.Exception exVal)
                {
                    Logger.LogException("Caught exception when trying to call dipose() on EventClient:", exVal);
                    // The finally block nulls the field even when the client's Dispose throws and
                    // the exception is passed on, so the next Init builds a new client.
                    throw exVal;
                }
                finally
                {
                    singletonEventClient = null;
                }

            }
            else
            {
                Logger.Log("Dispose() was called when EventClient was null");
            }
        }
    }
}
