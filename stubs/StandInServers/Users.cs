// Stand-in servers' data: data/users.xml (one <User> per account) and each user's profile file, which
// holds the profile in the databag form Orion answers with. Placeholders in a profile are filled per
// answer: {EMAIL}, {R2USER_GUID}, {PARTNER_URI} and {NOTIFICATION_INFO} (the user's RDS queue, or service-bus
// queue when the profile's NOTIFICATION_PACK is NOTIFYPACK:AZURE) from the user, {name} with the
// host:port of stand-in server "name" (see Program.Ports).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace StandInServers
{
    public class StandInUser
    {
        public string Email;
        public string Password;
        public string R2UserGuid;
        public string PartnerUri;
        public string LoginMethod;
        public string RdsToken;
        public string ProfileFile;
        public string[] Delegates;
    }

    /// <summary>One conference of a user's profile (CC/CONF[n]).</summary>
    public class ProfileConference
    {
        public StandInUser Owner;
        public string Name, LeaderCode, ParticipantCode, R2ConfGuid, GuidJoinLeader;
        public bool FullControl;
    }

    public class Users
    {
        public readonly string DataDir;
        public readonly List<StandInUser> All;
        public readonly string[] SegmentWriteKeys;
        public readonly string TokenKey, TokenIv;

        /// <summary>Fills {name} with the host:port of stand-in server "name".</summary>
        public Func<string, string> HostOf = name => null;

        public Users(string dataDir)
        {
            DataDir = dataDir;
            XElement root = XDocument.Load(Path.Combine(dataDir, "users.xml")).Root;
            SegmentWriteKeys = ((string)root.Attribute("SegmentWriteKeys") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            TokenKey = (string)root.Attribute("TokenKey");
            TokenIv = (string)root.Attribute("TokenIv");
            All = root.Elements("User").Select(u => new StandInUser
            {
                Email = (string)u.Attribute("Email"),
                Password = (string)u.Attribute("Password"),
                R2UserGuid = (string)u.Attribute("R2UserGuid"),
                PartnerUri = (string)u.Attribute("PartnerUri"),
                LoginMethod = (string)u.Attribute("LoginMethod") ?? "MisaLin",
                RdsToken = (string)u.Attribute("RdsToken"),
                ProfileFile = Path.Combine(dataDir, (string)u.Attribute("Profile")),
                Delegates = ((string)u.Attribute("Delegates") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
            }).ToList();
        }

        public StandInUser ByGuid(string r2UserGuid)
        {
            return All.FirstOrDefault(u => u.R2UserGuid == r2UserGuid);
        }

        public StandInUser ByEmail(string email)
        {
            return All.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The RDS queue path of a user's push events.</summary>
        public static string RdsPath(StandInUser user)
        {
            return "/rds/" + user.R2UserGuid;
        }

        /// <summary>The service-bus queue of a user's push events (a folder queue of the stand-in bus).</summary>
        public static string ServiceBusConnectionString(StandInUser user)
        {
            return "Endpoint=sb://localhost/;SharedAccessKeyName=standin;SharedAccessKey=standin;EntityPath=csa-" + user.R2UserGuid;
        }

        /// <summary>When the user's profile last changed, as Orion's ____LAST_REFRESH_TS.</summary>
        public static string LastRefreshTs(StandInUser user)
        {
            return File.GetLastWriteTimeUtc(user.ProfileFile).ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>The user's profile with its placeholders filled: the document whose root is &lt;root&gt;.</summary>
        public XDocument Profile(StandInUser user)
        {
            string text = File.ReadAllText(user.ProfileFile);
            bool serviceBus = text.Contains(">NOTIFYPACK:AZURE<");
            string notificationInfo = JsonConvert.SerializeObject(new
            {
                ConnectionString = serviceBus ? ServiceBusConnectionString(user) : "http://" + HostOf("rds") + RdsPath(user),
                AuthToken = user.RdsToken,
                ListOfEvents = new[] { "CSA" }
            });
            var fill = new Dictionary<string, string>
            {
                { "EMAIL", user.Email }, { "R2USER_GUID", user.R2UserGuid }, { "PARTNER_URI", user.PartnerUri },
                { "NOTIFICATION_INFO", System.Security.SecurityElement.Escape(notificationInfo) }
            };
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\{([A-Za-z0-9_]+)\}",
                m => fill.TryGetValue(m.Groups[1].Value, out string v) ? v : HostOf(m.Groups[1].Value) ?? m.Value);
            return XDocument.Parse(text);
        }

        /// <summary>The text of elem[@name=name] directly under a databag, or null.</summary>
        public static string Elem(XElement databag, string name)
        {
            return (string)databag?.Elements("elem").FirstOrDefault(e => (string)e.Attribute("name") == name);
        }

        /// <summary>The databag of branch name under a databag (elem[@name=name]/databag), or null.</summary>
        public static XElement Branch(XElement databag, string name)
        {
            return databag?.Elements("elem").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Element("databag");
        }

        public IEnumerable<ProfileConference> Conferences(StandInUser user)
        {
            XElement cc = Branch(Profile(user).Root.Element("databag"), "CC");
            int count = int.TryParse(Elem(cc, "_CONFERENCE_COUNT"), out int n) ? n : 0;
            for (int i = 1; i <= count; i++)
            {
                XElement conf = Branch(cc, "CONF[" + i + "]");
                if (conf == null) continue;
                yield return new ProfileConference
                {
                    Owner = user,
                    Name = Elem(conf, "CONFERENCE_NAME"),
                    LeaderCode = Elem(conf, "ACCESSCODE_LEADER"),
                    ParticipantCode = Elem(conf, "ACCESSCODE_PARTICIPANT"),
                    R2ConfGuid = Elem(conf, "R2CONF_GUID"),
                    GuidJoinLeader = Elem(conf, "GUID_JOIN_LEADER"),
                    FullControl = Elem(conf, "CONFERENCE_FEATURE_OUTLOOK_ADDIN_FULLCONTROL") == "1"
                };
            }
        }

        public IEnumerable<ProfileConference> AllConferences()
        {
            return All.SelectMany(Conferences);
        }

        /// <summary>A conference found by its leader code, participant code or R2 conference GUID.</summary>
        public ProfileConference FindConference(string key)
        {
            return AllConferences().FirstOrDefault(c => c.LeaderCode == key || c.ParticipantCode == key || c.R2ConfGuid == key);
        }

        /// <summary>A value of the user's client pack (XP/CLIENTPACK), or "".</summary>
        public string ClientPackValue(StandInUser user, string key)
        {
            XElement pack = Branch(Branch(Profile(user).Root.Element("databag"), "XP"), "CLIENTPACK");
            return Elem(pack, key) ?? string.Empty;
        }
    }
}
