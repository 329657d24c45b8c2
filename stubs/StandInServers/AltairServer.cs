// Stands in for Altair, the live-monitor server of running calls (AltairMonitor, ConferenceMonitor):
// GET /d?C20A0001=<action>&C20A0031=<R2 conference GUID>&C20A0029=<R2 user GUID>&C20A0021=<partner URI>...
// answered with NAME=VALUE lines, ERROR holding the outcome:
//   CCM      log-in with the leader join GUID (C20A0028): ERROR=200 and SESSID while the call runs; ERROR=404 and
//            the last call's PID when it does not; ERROR=403 when conference, user, partner or GUID don't match
//   CCGS     the legs of session C20A0002: ERROR=200, PID and L[n]=legid|role|number|name|joined|renamed (1 once
//            renamed); ERROR=404 with the session's PID once its call has ended; ERROR=403 for an unknown session
//   CLUPNAM  renames leg C20A0032 of the session's call to C20A0058: ERROR=200, or 406 for an unknown leg
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace StandInServers
{
    public class AltairServer : StandInServer
    {
        private class Session
        {
            public string R2ConfGuid;
            public int Pid;
        }

        private readonly Users users;
        private readonly Conferences conferences;
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        public AltairServer(Users users, Conferences conferences)
        {
            this.users = users;
            this.conferences = conferences;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.Url.AbsolutePath != "/d")
            {
                Reply(response, 404, "ERROR=404\r\n");
                return;
            }
            var q = request.QueryString;
            string action = q["C20A0001"];
            var answer = new StringBuilder();
            Session session = null;
            if (action == "CCGS" || action == "CLUPNAM")
            {
                lock (sessions) sessions.TryGetValue(q["C20A0002"] ?? "", out session);
            }
            RunningConference call = session == null ? null : conferences.Running(session.R2ConfGuid);
            if (call != null && call.Pid != session.Pid) call = null;
            switch (action)
            {
                case "CCM":
                    ProfileConference conference = users.FindConference(q["C20A0031"] ?? "");
                    if (conference == null || conference.R2ConfGuid != q["C20A0031"] || conference.GuidJoinLeader != q["C20A0028"]
                        || conference.Owner.PartnerUri != q["C20A0021"] || !MayMonitor(conference, q["C20A0029"]))
                    {
                        answer.Append("ERROR=403\r\n");
                        break;
                    }
                    call = conferences.Running(conference.R2ConfGuid);
                    if (call == null)
                    {
                        answer.Append("ERROR=404\r\nPID=" + conferences.LastPid(conference.R2ConfGuid) + "\r\n");
                        break;
                    }
                    string sessionId = Guid.NewGuid().ToString("N");
                    lock (sessions) sessions[sessionId] = new Session { R2ConfGuid = conference.R2ConfGuid, Pid = call.Pid };
                    answer.Append("ERROR=200\r\nSESSID=" + sessionId + "\r\nPID=" + call.Pid + "\r\n");
                    break;
                case "CCGS":
                    if (session == null) { answer.Append("ERROR=403\r\n"); break; }
                    if (call == null) { answer.Append("ERROR=404\r\nPID=" + session.Pid + "\r\n"); break; }
                    answer.Append("ERROR=200\r\nPID=" + call.Pid + "\r\n");
                    int n = 0;
                    foreach (Leg leg in conferences.LegsOf(call))
                    {
                        answer.Append("L[" + ++n + "]=" + string.Join("|", leg.Id, "P", leg.Number, leg.Name.Replace("=", " ").Replace("|", " "),
                            leg.JoinedUtc.ToString("HHmmss"), leg.Renamed ? "1" : "0") + "\r\n");
                    }
                    break;
                case "CLUPNAM":
                    if (session == null) { answer.Append("ERROR=403\r\n"); break; }
                    if (call == null) { answer.Append("ERROR=404\r\nPID=" + session.Pid + "\r\n"); break; }
                    bool renamed = int.TryParse(q["C20A0032"], out int legId) && conferences.RenameLeg(call, legId, q["C20A0058"] ?? "");
                    answer.Append(renamed ? "ERROR=200\r\n" : "ERROR=406\r\n");
                    if (renamed) Console.WriteLine("altair: leg " + legId + " renamed to " + q["C20A0058"]);
                    break;
                default:
                    answer.Append("ERROR=400\r\n");
                    break;
            }
            Reply(response, 200, answer.ToString());
        }

        /// <summary>The owner, or a user the owner has delegated to, may monitor a conference.</summary>
        private bool MayMonitor(ProfileConference conference, string r2UserGuid)
        {
            return conference.Owner.R2UserGuid == r2UserGuid || (users.ByGuid(r2UserGuid)?.Delegates.Contains(conference.Owner.R2UserGuid) ?? false);
        }
    }
}
