// Stand-in servers' call state: which of the profiles' conferences are running, since when, under
// which process id (a new one each start, as the live-monitor server reports it), and their
// participant legs. Started and ended by hand through Control (console or HTTP).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServers
{
    public class Leg
    {
        public int Id;
        public string Number;
        public string Name;
        public bool Renamed;
        public DateTime JoinedUtc;
    }

    public class RunningConference
    {
        public ProfileConference Conference;
        public int Pid;
        public DateTime StartUtc;
        public readonly List<Leg> Legs = new List<Leg>();
    }

    public class Conferences
    {
        private readonly Dictionary<string, RunningConference> running = new Dictionary<string, RunningConference>();
        private readonly Dictionary<string, int> lastPid = new Dictionary<string, int>();
        private int nextPid = 4100;
        private int nextLeg = 1;

        public RunningConference Start(ProfileConference conference)
        {
            lock (running)
            {
                if (!running.TryGetValue(conference.R2ConfGuid, out var call))
                {
                    call = new RunningConference { Conference = conference, Pid = nextPid++, StartUtc = DateTime.UtcNow };
                    running[conference.R2ConfGuid] = call;
                    lastPid[conference.R2ConfGuid] = call.Pid;
                }
                return call;
            }
        }

        public bool End(string r2ConfGuid)
        {
            lock (running)
            {
                return running.Remove(r2ConfGuid);
            }
        }

        /// <summary>The running call of a conference, or null.</summary>
        public RunningConference Running(string r2ConfGuid)
        {
            lock (running)
            {
                return running.TryGetValue(r2ConfGuid ?? "", out var call) ? call : null;
            }
        }

        /// <summary>The process id of the conference's last call, running or ended; 0 if it never ran.</summary>
        public int LastPid(string r2ConfGuid)
        {
            lock (running)
            {
                return lastPid.TryGetValue(r2ConfGuid ?? "", out int pid) ? pid : 0;
            }
        }

        public Leg AddLeg(RunningConference call, string caller)
        {
            lock (running)
            {
                var leg = new Leg { Id = nextLeg++, Number = caller.StartsWith("+") ? caller : "", Name = caller, JoinedUtc = DateTime.UtcNow };
                call.Legs.Add(leg);
                return leg;
            }
        }

        public bool RemoveLeg(RunningConference call, int legId)
        {
            lock (running)
            {
                return call.Legs.RemoveAll(l => l.Id == legId) > 0;
            }
        }

        public bool RenameLeg(RunningConference call, int legId, string name)
        {
            lock (running)
            {
                Leg leg = call.Legs.FirstOrDefault(l => l.Id == legId);
                if (leg == null) return false;
                leg.Name = name;
                leg.Renamed = true;
                return true;
            }
        }

        public List<Leg> LegsOf(RunningConference call)
        {
            lock (running)
            {
                return call.Legs.ToList();
            }
        }
    }
}
