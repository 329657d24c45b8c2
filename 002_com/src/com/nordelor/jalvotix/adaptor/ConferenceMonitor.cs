using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;


namespace com.nordelor.jalvotix.adaptor
{
    public class ConferenceMonitor
    {
        private string _baseUrl;
        private int _interval;
        private string _txGuid;
        private bool _stopMonitor;
        private System.Threading.ManualResetEvent _mreHandle;
        private DateTime _timestamp_ccgs;
        private bool _requestCCGS;
        private bool _started;
        private Conference _conference;
        private AltairMonitor _callMonitor;

        /// <summary>
        /// LeadR2ConfGuid
        /// </summary>
        public string R2ConfGuid
        {
            get { return this.r2ConfGuid; }
        }        
        private string r2ConfGuid = String.Empty;

        private List<string> _resolvedLegColl = new List<string>(); // store leg id from participants which name will be update

        internal ConferenceMonitor(String serverBaseUrl, Conference conference, int interval)
        {
            _conference = conference;
            _baseUrl = serverBaseUrl;
            // An interval of 0 means the 2000 ms default. Any other value is then clamped to
            // 1000..10000 ms, so 500 becomes 1000 and 30000 becomes 10000.
            _interval = interval == 0 ? 2000 : interval;
            
            // set minimal to 1 second
            if (_interval < 1000)
            {
                _interval = 1000;
            }

            // set maximum interval to 10 second
            if (_interval > 10000)
            {
                _interval = 10000;
            }

            // The monitor always joins as leader ("L"), using the leader join guid as the action
            // guid for CCM and CLUPNAM.
            _callMonitor = new AltairMonitor(_baseUrl)
            {
                ActionGuid = _conference.GuidJoinLeader,
                ClientId = AltairAdapter.AltairClientId,
                DeviceId = Utils.GetDeviceImei(),
                DeviceType = Utils.GetDeviceType(),
                NetSpeed = "0",
                PartnerUri = OrionAdaptor.LookupPartnerUri(),
                Ring2ConfGuid = _conference.R2ConfGuid,
                Ring2UserGuid = AppSettings.R2UserGuid,
                RoleId = "L",
            };
            this.r2ConfGuid = conference.R2ConfGuid;
            _mreHandle = new System.Threading.ManualResetEvent(false);
        }

        public void Start()
        {
            // The call-start alert asks for the monitor on every tick; only the first starts it.
            if (_started)
            {
                return;
            }
            _started = true;
            // Queue the ProcessMonitorWorker method to process Altair Monitor requests.
            ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessMonitor));
        }

        public void Stop()
        {
            if (_mreHandle != null)
            {
                _mreHandle.Set();
            }
        }

        private void ProcessMonitor(Object state)
        {
            do
            {
                try
                {
                    // IsCallEnded is set only by a 404 from CCM or CCGS. Once set, Stop signals
                    // the event, and the WaitOne below then ends the loop.
                    if (_callMonitor.IsCallEnded)
                    {
                        Logger.Log("IsCallEnded value : " + _callMonitor.IsCallEnded.ToString());
                        Stop();
                    }
                    else
                    {
                        StateEngine(_callMonitor);
                    }

                    // Blocked thread to check if there is flag to stop this monitoring task
                    try
                    {
                        // WaitOne returns true as soon as Stop has set the event. Otherwise it
                        // returns false after 1 second, which makes one loop turn roughly a second
                        // plus the time of any request made.
                        if (_mreHandle.WaitOne(1000))
                        {
                            _stopMonitor = true;
                        }
                    }
                    catch (System.TimeoutException te)
                    {
                        // Handle the WaitOne timeout exception.
                        Logger.Log("Error at ConferenceMonitor:ProcessMonitor: WaitHandle Timout. Keep continue.");
                        _stopMonitor = false;
                    }
                }
                catch (WebException ex)
                {
                    // Fault hander for some exception caught for http request to get call state
                    Logger.Log("Error at ConferenceMonitor:ProcessMonitor:WebException");
                    Logger.LogException(ex);
                    // Any failure ends monitoring for good. There is no retry, and the monitor is
                    // removed from the adapter below.
                    Stop();
                    _stopMonitor = true;
                }
                catch (Exception ex)
                {
                    // Generic fault hander for some exception caught for http request to get call state
                    Logger.Log("Error at ConferenceMonitor:ProcessMonitor");
                    Logger.LogException(ex);
                    Stop();
                    _stopMonitor = true;
                }
            } while (_stopMonitor == false);

            // Stop monitoring
            AltairAdapter.RemoveConferenceMonitor(_callMonitor.Ring2ConfGuid);
            if (_mreHandle != null)
            {
                _mreHandle.Close();
            }
            // Reset mreHandle object to make sure it to be none
            _mreHandle = null;
        }

        // A simple state engine: Try CCM, CCM then CCGS. Check CCGS response, CLUPNAM
        private void StateEngine(AltairMonitor callMonitor)
        {
            // check timestamp to fullfill the CCGS interval request
            TimeSpan ts = DateTime.UtcNow.Subtract(_timestamp_ccgs);
            // _timestamp_ccgs starts at DateTime.MinValue, so the first pass always asks for CCGS.
            if (ts.TotalMilliseconds >= _interval)
            {
                _requestCCGS = true;
            }
            else
            {
                _requestCCGS = false;
            }

            // Case's 1st, 2nd, 3rd, 4th row
            if ((!callMonitor.IsCCMSuccessful && !callMonitor.IsCallEnded))
            {
                // pause between re-authentication attempts
                if (!callMonitor.IsSessionIdEmpty())
                {
                    Thread.Sleep(TimeSpan.FromMinutes(3));
                }

                // A new transaction guid is made per CCM. CCGS and CLUPNAM then reuse it until the
                // next CCM.
                _txGuid = Guid.NewGuid().ToString();
                callMonitor.CCMState(_txGuid, Utils.GenerateUniqueRandomString());

                // change CCGS state bool to true, to trigger the near next request of CCGS to get call state
                _requestCCGS = true;
            }


            // Case's 5th, 6th, 7th row
            if (callMonitor.IsCCMSuccessful && !callMonitor.IsCallEnded && _requestCCGS)
            {
                // The timestamp is taken before the request, so the interval is counted from
                // request start, not from response.
                _timestamp_ccgs = DateTime.UtcNow;
                Dictionary<String, String> result;
                callMonitor.CCGSState(_txGuid, Utils.GenerateUniqueRandomString(), out result);

                // Monitor the call state
                if (callMonitor.IsCCGSSuccessful && result != null)
                {
                    updateLegName(callMonitor, result);
                }
            }
        }

        private void updateLegName(AltairMonitor callMonitor, Dictionary<String, String> result)
        {
            // A leg line looks like "L[..]=id|?|?|name|?|flag". Only parts 0, 3 and 5 are read,
            // and lines with fewer than 6 parts are skipped.
            foreach (string key in result.Keys)
            {
                if (key.StartsWith("L["))
                {
                    string rsline = result[key];
                    String[] rsparts = rsline.Split('|');
                    if (rsparts.Length > 5)
                    {
                        // check if displayname has changed
                        String changed = rsparts[5];
                        if (!string.IsNullOrEmpty(changed))
                        {
                            String c0 = changed.Substring(0, 1);
                            // A flag starting with "1" means the name was already changed, so the
                            // leg is left as it is.
                            if (c0 == "1") continue;
                        }

                        // get the relevant data
                        String legid = rsparts[0];
                        String legname = rsparts[3];

                        // handle only the ids not already resolved
                        if (!_resolvedLegColl.Contains(legid))
                        {
                            // ask for new name (note, it might be incorrect)
                            changed = null;
                            if (OnSearchDisplayName != null)
                            {
                                changed = OnSearchDisplayName(legname);
                            }

                            // update the leg and call back Alt API if a change is available, only one change per itteration! (See Update(...))
                            if (!string.IsNullOrEmpty(changed))
                            {
                                // The leg id is recorded before the request, so a failed CLUPNAM
                                // is never retried for that leg.
                                _resolvedLegColl.Add(legid);
                                callMonitor.CLUPNAMState(legid, changed, _txGuid, Utils.GenerateUniqueRandomString());
                                // Only one leg is renamed per CCGS round. The rest wait for the
                                // next interval.
                                break;
                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Method, declaration of event that request to display name based on phone/participant number and invoke the correct method
        /// </summary>
        public event SearchDisplayNameHandler OnSearchDisplayName;
    }
}
