/*
 * Sends identify and track calls to the Segment analytics client, gated by the SEGMENT_ENABLED
 * profile value. Identify rebuilds the user ids, traits, context and options from app settings and
 * the cached profile, re-initialises the client, then identifies. Track calls Identify first if no
 * identify has succeeded yet, and reuses the same userId and options. Initialise disposes any
 * current client before creating one with an async queue of at most five events. The context reads
 * its build number from the Brand stored by InitBrand, or from a default Brand if InitBrand was
 * never called. All state lives in static fields shared by every caller.
 */
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
    public class AnalyticsAdaptor
    {
        private static bool setAsync = true;
        /// <summary>
        /// Reset to the constant on each Initialise, so any other value stored here is overwritten
        /// before use.
        /// </summary>
        private static int maxQueueSize = HARDCODED_MAX_QUEUE_SIZE;

        private static string userId = string.Empty;
        private static string anonymousId = string.Empty;
        private static Traits traits = null;
        private static Context context = null;
        private static Options options = null;
        /// <summary>
        /// Set only after a successful identify and never cleared, so Track keeps calling Identify
        /// until one succeeds.
        /// </summary>
        private static bool isAdaptorIdentified = false;
        private static Brand theBrand = new Brand();

        private const int HARDCODED_SEGMENT_ENABLED = 1;

        /// <summary>
        /// Last fallback in segmentWriteKey, after the profile value and the app settings.
        /// </summary>
        public const string HARDCODED_SEGMENT_WRITE_KEY = "";

        private const bool HARDCODED_SET_ASYNC = true;

        /// <summary>
        /// Queue limit passed to the analytics Config on each Initialise.
        /// </summary>
        private const int HARDCODED_MAX_QUEUE_SIZE = 5;

        public const string CONTEXT_FIELDNAME_PRODUCT = "product";
        public const string CONTEXT_FIELDNAME_PRODUCT_NAME = "name";
        public const string CONTEXT_FIELDVALUE_PRODUCT_NAME = "Outlook add-in";
        public const string CONTEXT_FIELDNAME_PRODUCT_VERSION = "version";

        public const string CONTEXT_FIELDNAME_USER_AGENT = "userAgent";
        public const string CONTEXT_FIELDNAME_DEVICE_IMEI = "deviceImei";
        public const string CONTEXT_FIELDNAME_IP = "ip";

        public const string TRACK_EVENT_NAME_INVITE_DETAILS_INCLUDED = "Invite Details Included";
        public const string TRACK_EVENT_NAME_MEETING_OPENED = "Meeting Opened";

        public const string TRACK_EVENT_NAME_ERROR_MESSAGE_DISPLAYED = "Error Message Displayed";
        public const string TRACK_EVENT_NAME_EMAIL_SUBMITTED = "Email Submitted";
        public const string TRACK_EVENT_NAME_SIGNED_IN = "Signed In";
        public const string TRACK_EVENT_NAME_LINK_CLICKED = "Link Clicked";
        public const string TRACK_EVENT_NAME_MEETING_LINK_COPIED = "Meeting Link Copied";
       
        public const string TRACK_PROPERTY_NAME_VIA = "via";

        public const string TRACK_PROPERTY_NAME_MEETING_OWNER = "meetingOwner";
        public const string TRACK_PROPERTY_NAME_NUMBERS_EDITED = "numbersEdited";
        public const string TRACK_PROPERTY_NAME_HOST_CODE_INCLUDED = "hostCodeIncluded";

        public const string TRACK_PROPERTY_NAME_SUCCESS = "success";
        public const string TRACK_PROPERTY_NAME_LINK_TEXT = "linkText";

        public const string TRACK_PROPERTY_VALUE_CALL_START_ALERT = "Call Start Alert";
        public const string TRACK_PROPERTY_VALUE_RIBBON_BUTTON = "Ribbon button";

        public const string TRACK_PROPERTY_VALUE_SELF = "Self";
        public const string TRACK_PROPERTY_VALUE_OTHER = "Other";

        public const string TRACK_PROPERTY_VALUE_TRUE = "true";
        public const string TRACK_PROPERTY_VALUE_FALSE = "false";

        public const string TRACK_PROPERTY_NAME_CARD = "card";
        public const string TRACK_PROPERTY_NAME_MESSAGE = "message";
        public const string TRACK_PROPERTY_NAME_MESSAGE_ID = "messageId";
        public const string TRACK_PROPERTY_NAME_DIALIN_NUMBERS_HIDDEN = "dialInNumbersHidden";
        public const string TRACK_PROPERTY_NAME_EMAIL = "email";
        public const string TRACK_PROPERTY_NAME_SIGN_IN_METHOD = "signInMethod";

        public const string TRAIT_NAME_NAME = "name";
        public const string TRAIT_NAME_EMAIL = "email";
        public const string TRAIT_NAME_ACCOUNT_NAME = "accountName";

        public static void InitBrand(Brand b)
        {
            theBrand = b;
        }

        private static void Initialise()
        {
            if (isAnalyticsEnabled)
            {
                // Any existing client is disposed before a new one is initialised, since Identify
                // calls this every time it runs.
                Stop();

                setAsync = true;
                maxQueueSize = HARDCODED_MAX_QUEUE_SIZE;

                Config config = new Config();
                config.SetAsync(setAsync);
                config.SetMaxQueueSize(maxQueueSize);
                // The profile names the analytics host beside its write key; without it the
                // client's default host stays.
                config.Host = XpClientPack.GetCachedOverridableStringValue("SEGMENT_HOST", config.Host);

                string segmentWriteKey = AnalyticsAdaptor.segmentWriteKey();
                // Without a key no new client is created, and the earlier Stop has already
                // disposed the old one.
                if (!string.IsNullOrEmpty(segmentWriteKey))
                {
                    try
                    {
                        // Failures are logged, not thrown, so callers cannot tell whether
                        // initialisation succeeded.
                        Analytics.Initialize(segmentWriteKey, config);
                        Logger.Log("initialize called OK");
                    }
                    catch (Exception e)
                    {
                        Logger.LogException("caught exception when trying to initialise: ", e);
                    }
                }
                else
                {
                    Logger.LogWarning("could not initialise because write key is empty");
                }
            }
            else
            {
                Logger.LogWarning("could not initialise because not enabled");
            }
        }

        public static void Stop()
        {
            try
            {
                // Exceptions from Dispose are logged and swallowed, so Stop never throws.
                Analytics.Dispose();
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when calling dispose on analytics: ", e);
            }
        }

        public static void Identify()
        {
            if (isAnalyticsEnabled)
            {
                // These steps depend on their order: setOptions copies the anonymousId chosen by
                // setUserIds and the context built by setContext.
                setUserIds();
                setTraits();
                setContext();
                setOptions();

                // Returns before initialising when neither id is set. isAdaptorIdentified stays
                // false, so the next Track tries again.
                if (string.IsNullOrEmpty(userId) && string.IsNullOrEmpty(anonymousId))
                {
                    Logger.Log("identify was not called because no id was set");
                    return;
                }

                string segmentWriteKey = AnalyticsAdaptor.segmentWriteKey();
                if (string.IsNullOrEmpty(segmentWriteKey))
                {
                    Logger.LogWarning("could not call identify because write key is not set");
                    return;
                }

                // Each identify re-creates the client, even when one is already running.
                Initialise();

                try
                {
                    // The anonymous id reaches this call through options. userId is empty when the
                    // user is anonymous.
                    Analytics.Client.Identify(userId, traits, options);
                    Logger.Log("identify called OK");
                    isAdaptorIdentified = true;
                }
                catch (Exception e)
                {
                    Logger.LogException("Caught exception when calling identify", e);
                }
            }
        }

        public static void Track(string eventName, Dictionary<string, string> propertyDictionary)
        {
            if (isAnalyticsEnabled)
            {
                // Identify is retried on every call until one succeeds. If it fails, the event is
                // still sent with whatever ids are currently stored.
                if (!isAdaptorIdentified)
                {
                    Identify();
                }

                try
                {
                    Segment.Model.Properties properties = null;
                    // A failed conversion, including one caused by a null dictionary, leaves
                    // properties null, and the event is still sent without them.
                    try
                    {
                        properties = convertDictionaryToSegmentProperties(propertyDictionary);
                    }
                    catch (Exception e)
                    {
                        Logger.LogException("Caught casting exception when converting property dictionary to properties object, eventName=" + eventName, e);
                    }

                    // Conversion and send failures are both caught, so Track never throws to its
                    // caller.
                    Analytics.Client.Track(userId, eventName, properties, options);
                    Logger.Log("tracked eventName " + eventName + " OK");
                }
                catch (Exception e)
                {
                    Logger.LogException("Caught exception, eventName=" + eventName, e);
                }
            }
        }

        private static Properties convertDictionaryToSegmentProperties(Dictionary<string, string> dict)
        {
            Segment.Model.Properties properties = new Segment.Model.Properties();
            foreach (string key in dict.Keys)
            {
                properties.Add(key, dict[key]);
            }

            return properties;
        }

        private static bool isAnalyticsEnabled
        {
            get
            {
                bool isEnabled = false;

                // Only the value 1 enables analytics. The default is also 1, so analytics is on
                // unless the profile overrides it with another number.
                int segmentEnabled = XpClientPack.GetCachedOverridableIntValue("SEGMENT_ENABLED", HARDCODED_SEGMENT_ENABLED);

                if (1 == segmentEnabled)
                {
                    isEnabled = true;
                }

                return isEnabled;
            }
        }

        private static string segmentWriteKey()
        {
            // The key is looked up in this order: profile override, then
            // AppSettings.SegmentWriteKey, then the constant. A null or empty value at each step
            // moves on to the next.
            string segmentWriteKey = XpClientPack.GetCachedOverridableStringValue("SEGMENT_WRITE_KEY", string.Empty);
            if (string.IsNullOrEmpty(segmentWriteKey))
            {
                segmentWriteKey = AppSettings.SegmentWriteKey;
                if (string.IsNullOrEmpty(segmentWriteKey))
                {
                    segmentWriteKey = HARDCODED_SEGMENT_WRITE_KEY;
                }
            }

            return segmentWriteKey;
        }

        private static void setUserIds()
        {
            // A user with a non-empty R2UserGuid is identified by that GUID and gets no anonymous
            // id. Otherwise userId is empty and the stored anonymous id is used, so only one of
            // the two is ever set here.
            if (string.Empty == Utils.NonNullString(AppSettings.R2UserGuid))
            {
                userId = string.Empty;
                anonymousId = AppSettings.AnalyticsAnonymousId;
            }
            else
            {
                userId = AppSettings.R2UserGuid;
                anonymousId = string.Empty;
            }
        }

        private static void setTraits()
        {
            // Anonymous users get an empty Traits object rather than null.
            traits = new Traits();

            if (string.Empty == Utils.NonNullString(AppSettings.R2UserGuid))
            {
                return;
            }

            string name = string.Empty;
            string email = string.Empty;
            string accountName = string.Empty;

            if (OrionAdaptor.CachedProfile != null)
            {
                User user = OrionAdaptor.CachedProfile.User;
                Account account = OrionAdaptor.CachedProfile.Account;
        
                if (user != null)
                {
                    name = user.DisplayNameUser;

                    email = user.Email;
                }

                if (account != null)
                {
                    accountName = account.DisplayNameAccount;
                }
            }

            // Missing profile, user or account values become empty strings through NonNullString,
            // so all three trait keys are present for a user with an R2UserGuid.
            traits = new Traits()
            {
                { TRAIT_NAME_NAME, Utils.NonNullString(name) },
                { TRAIT_NAME_EMAIL, Utils.NonNullString(email)},
                { TRAIT_NAME_ACCOUNT_NAME, Utils.NonNullString(accountName)}
            };
        }

        private static void setContext()
        {
            // Rebuilt on each Identify, so the build number, client id, device IMEI and external
            // IP are read fresh every time.
            context = new Context()
            {
                {CONTEXT_FIELDNAME_PRODUCT, new Dict()
                            {
                                { CONTEXT_FIELDNAME_PRODUCT_NAME, CONTEXT_FIELDVALUE_PRODUCT_NAME },
                                { CONTEXT_FIELDNAME_PRODUCT_VERSION, theBrand.BUILD_NUMBER_UI }
                            }
                },
                { CONTEXT_FIELDNAME_USER_AGENT, Utils.ClientId(Utils.MainAddInCodeNamePrefix)},
                { CONTEXT_FIELDNAME_DEVICE_IMEI, Utils.GetDeviceImeiWithBraces() },
                { CONTEXT_FIELDNAME_IP, OrionAdaptor.ExternalIpAddress()}
            };
        }


        private static void setOptions()
        {
            options = new Options();
            options.SetAnonymousId(anonymousId);
            options.SetContext(context);
        }

        /// <summary>
        /// Produces the lower-case "true" or "false" strings used as track property values.
        /// </summary>
        public static string BoolToString(bool isTrue)
        {
            string returnString;
            if (isTrue)
            {
                returnString = TRACK_PROPERTY_VALUE_TRUE;
            }
            else
            {
                returnString = TRACK_PROPERTY_VALUE_FALSE;
            }

            return returnString;
        }
    }
}
