// Stand-in servers' controls: lines typed on the program's console, or sent to the control server
// (GET /control?cmd=<line> or POST /control with the line as body), drive the calls that call-start
// alerts and the live monitor report, and queue push events (on RDS, or on the stand-in service bus). Each
// answer is the command's outcome.
using System;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;

namespace StandInServers
{
    public class Control
    {
        public const string Help =
            "list                        the users' conferences, running calls and their legs\n" +
            "start <code> [caller ...]   start a conference (leader or participant code, or R2 conference GUID), callers joining;\n" +
            "                            a user whose NOTIFICATION_PACK is NOTIFYPACK:RDS or :AZURE also gets a CSA push event\n" +
            "join <code> <caller>        a caller (number +... or name) joins the running call\n" +
            "leave <code> <leg id>       a leg leaves\n" +
            "end <code>                  end the call\n" +
            "push <code>                 queue a CSA push event on the owner's RDS or service-bus queue\n";

        private readonly Users users;
        private readonly Conferences conferences;
        private readonly RdsServer rds;

        public Control(Users users, Conferences conferences, RdsServer rds)
        {
            this.users = users;
            this.conferences = conferences;
            this.rds = rds;
        }

        public string Execute(string line)
        {
            string[] words = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string command = words[0].ToLowerInvariant();
            if (command == "list") return List();
            if (words.Length < 2 || !new[] { "start", "join", "leave", "end", "push" }.Contains(command)) return Help;
            ProfileConference conference = users.FindConference(words[1]);
            if (conference == null) return "no conference " + words[1];
            RunningConference call = conferences.Running(conference.R2ConfGuid);
            var answer = new StringBuilder();
            switch (command)
            {
                case "start":
                    call = conferences.Start(conference);
                    answer.AppendLine("started " + conference.LeaderCode + " (" + conference.Name + "), pid " + call.Pid);
                    foreach (string caller in words.Skip(2))
                    {
                        answer.AppendLine("leg " + conferences.AddLeg(call, caller).Id + ": " + caller);
                    }
                    if (users.ClientPackValue(conference.Owner, "NOTIFICATION_PACK").StartsWith("NOTIFYPACK:"))
                    {
                        answer.AppendLine(Push(conference, call));
                    }
                    break;
                case "join":
                    if (call == null) return conference.LeaderCode + " is not running";
                    if (words.Length < 3) return Help;
                    answer.AppendLine("leg " + conferences.AddLeg(call, string.Join(" ", words.Skip(2))).Id + " joined " + conference.LeaderCode);
                    break;
                case "leave":
                    if (call == null) return conference.LeaderCode + " is not running";
                    bool left = words.Length > 2 && int.TryParse(words[2], out int legId) && conferences.RemoveLeg(call, legId);
                    answer.AppendLine(left ? "leg " + words[2] + " left" : "no such leg");
                    break;
                case "end":
                    answer.AppendLine(conferences.End(conference.R2ConfGuid) ? "ended " + conference.LeaderCode : conference.LeaderCode + " was not running");
                    break;
                case "push":
                    if (call == null) return conference.LeaderCode + " is not running";
                    answer.AppendLine(Push(conference, call));
                    break;
            }
            return answer.ToString();
        }

        /// <summary>Queues the CSA event that tells the owner's add-in the call has started.</summary>
        private string Push(ProfileConference conference, RunningConference call)
        {
            string id = Guid.NewGuid().ToString();
            string json = JsonConvert.SerializeObject(new
            {
                Type = "NOTIFICATION",
                Name = "CSA",
                URN = Users.RdsPath(conference.Owner),
                ID = id,
                From = "stand-in",
                TS = call.StartUtc.ToString("yyyy-MM-ddTHH:mm:ss"),
                TTL = 600,
                Message = new { DN = "", ACCESSCODE = conference.LeaderCode, Role = "Leader" }
            });
            if (users.ClientPackValue(conference.Owner, "NOTIFICATION_PACK") == "NOTIFYPACK:AZURE")
            {
                QueueClient.CreateFromConnectionString(Users.ServiceBusConnectionString(conference.Owner), ReceiveMode.ReceiveAndDelete)
                    .SendAsync(new BrokeredMessage(json)).Wait();
                return "sent CSA push " + id + " on the service bus for " + conference.Owner.Email;
            }
            rds.Enqueue(Users.RdsPath(conference.Owner), json);
            return "queued CSA push " + id + " for " + conference.Owner.Email;
        }

        private string List()
        {
            var answer = new StringBuilder();
            foreach (ProfileConference c in users.AllConferences())
            {
                RunningConference call = conferences.Running(c.R2ConfGuid);
                answer.AppendLine(c.Owner.Email + "  leader " + c.LeaderCode + "  participant " + c.ParticipantCode + "  " + c.Name +
                    (call == null ? "" : "  RUNNING since " + call.StartUtc.ToString("HH:mm:ss") + "Z pid " + call.Pid));
                if (call == null) continue;
                foreach (Leg leg in conferences.LegsOf(call))
                {
                    answer.AppendLine("    leg " + leg.Id + ": " + leg.Name + (leg.Renamed ? " (renamed)" : ""));
                }
            }
            return answer.ToString();
        }
    }

    /// <summary>HTTP access to the controls: GET /control?cmd=line, or POST /control with the line as body.</summary>
    public class ControlServer : StandInServer
    {
        private readonly Control control;

        public ControlServer(Control control)
        {
            this.control = control;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.Url.AbsolutePath != "/control")
            {
                Reply(response, 404, Control.Help);
                return;
            }
            string line = request.HttpMethod == "POST" ? ReadBody(request) : request.QueryString["cmd"];
            Reply(response, 200, control.Execute(line));
        }
    }
}
