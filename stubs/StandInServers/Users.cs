// Stand-in servers' user data: data/users.xml, one <User> per account the stand-ins know.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace StandInServers
{
    public class StandInUser
    {
        public string Email;
        public string Password;
        public string R2UserGuid;
        public string PartnerUri;
        public string RdsToken;
        public XElement Element;
    }

    public class Users
    {
        public readonly string DataDir;
        public readonly List<StandInUser> All;

        public Users(string dataDir)
        {
            DataDir = dataDir;
            All = XDocument.Load(Path.Combine(dataDir, "users.xml")).Root.Elements("User").Select(u => new StandInUser
            {
                Email = (string)u.Attribute("Email"),
                Password = (string)u.Attribute("Password"),
                R2UserGuid = (string)u.Attribute("R2UserGuid"),
                PartnerUri = (string)u.Attribute("PartnerUri"),
                RdsToken = (string)u.Attribute("RdsToken"),
                Element = u
            }).ToList();
        }

        public StandInUser ByGuid(string r2UserGuid)
        {
            return All.FirstOrDefault(u => u.R2UserGuid == r2UserGuid);
        }

        public StandInUser ByEmail(string email)
        {
            return All.FirstOrDefault(u => string.Equals(u.Email, email, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The RDS queue path of a user's push events.</summary>
        public static string RdsPath(StandInUser user)
        {
            return "/rds/" + user.R2UserGuid;
        }
    }
}
