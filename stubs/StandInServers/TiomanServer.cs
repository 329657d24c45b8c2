// Stands in for Tioman, the provider's web server behind the call-start alerts and the account pages:
//   POST /csa/poll?PARTNER_URI=..&R2USER_GUID=..  body <Request><Token>t</Token>...</Request> (CsaServerAdaptor,
//        TiomanAdaptor); answers <Response status="OK" nextPollInSecond="n"> with each token echoed as
//        <Token active="true|false" ts="start, UTC">t</Token>. A token is a conference's R2CONF_GUID, or the
//        encrypted credential token (CredentialEncryptor: triple DES of time;leader;participant;date;email;ms
//        in hex, key and IV in users.xml); unknown user or partner URI gets status="ERROR" with a message.
//   GET /tioman/login?token=..&np=<page>  the settings, delegates and call-history pages the add-in opens
//   GET /webclient/join?...  the web client the Join button opens, showing the call it joins
using System;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace StandInServers
{
    public class TiomanServer : StandInServer
    {
        private readonly Users users;
        private readonly Conferences conferences;

        public TiomanServer(Users users, Conferences conferences)
        {
            this.users = users;
            this.conferences = conferences;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/csa/poll":
                    Reply(response, 200, Poll(request.QueryString["PARTNER_URI"], request.QueryString["R2USER_GUID"], ReadBody(request)), "text/xml; charset=utf-8");
                    break;
                case "/tioman/login":
                    string[] credential = Decrypt(request.QueryString["token"]);
                    StandInUser user = credential == null ? null : users.ByEmail(credential[4]);
                    ProfileConference conference = user == null ? null : users.Conferences(user).FirstOrDefault(c => c.LeaderCode == credential[1] && c.ParticipantCode == credential[2]);
                    if (conference == null)
                    {
                        Reply(response, 403, Page("Not signed in", "The token names no user's conference."), "text/html; charset=utf-8");
                        break;
                    }
                    Reply(response, 200, Page(request.QueryString["np"], "Signed in as " + user.Email + " for conference " + conference.LeaderCode + " (" + conference.Name + ")."), "text/html; charset=utf-8");
                    break;
                case "/webclient/join":
                    ProfileConference joined = users.AllConferences().FirstOrDefault(c => c.GuidJoinLeader == request.QueryString["lg"]);
                    RunningConference call = joined == null ? null : conferences.Running(joined.R2ConfGuid);
                    string state = joined == null ? "No conference has this leader join GUID." :
                        "Conference " + joined.LeaderCode + " (" + joined.Name + ") is " + (call == null ? "not running." : "running with " + conferences.LegsOf(call).Count + " leg(s).");
                    string parameters = string.Join("", request.QueryString.AllKeys.Select(k => "<li>" + SecurityElement.Escape(k + " = " + request.QueryString[k]) + "</li>"));
                    Reply(response, joined == null ? 404 : 200, Page("Web client", state + "<ul>" + parameters + "</ul>"), "text/html; charset=utf-8");
                    break;
                default:
                    Reply(response, 404, "no page " + request.Url.AbsolutePath);
                    break;
            }
        }

        private string Poll(string partnerUri, string r2UserGuid, string body)
        {
            StandInUser user = users.ByGuid(r2UserGuid);
            if (user == null || user.PartnerUri != partnerUri)
            {
                return new XElement("Response", new XAttribute("status", "ERROR"), new XAttribute("message", user == null ? "unknown R2USER_GUID" : "wrong PARTNER_URI")).ToString();
            }
            var answer = new XElement("Response", new XAttribute("status", "OK"),
                new XAttribute("nextPollInSecond", users.ClientPackValue(user, "TIOMAN_CALL_START_ALERT_POLL_INTERVAL_SECONDS")));
            var owned = users.Conferences(user).ToList();
            foreach (XElement token in XElement.Parse(body).Elements("Token"))
            {
                string[] credential = Decrypt(token.Value);
                ProfileConference conference = owned.FirstOrDefault(c => c.R2ConfGuid == token.Value ||
                    (credential != null && c.LeaderCode == credential[1] && c.ParticipantCode == credential[2]));
                RunningConference call = conference == null ? null : conferences.Running(conference.R2ConfGuid);
                var element = new XElement("Token", new XAttribute("active", call != null ? "true" : "false"), token.Value);
                if (call != null)
                {
                    element.Add(new XAttribute("ts", call.StartUtc.ToString("yyyy-MM-ddTHH:mm:ss")));
                }
                answer.Add(element);
            }
            Console.WriteLine("tioman: call-start poll of " + user.Email + ": " + string.Join(", ", answer.Elements().Select(t => (string)t.Attribute("active"))));
            return answer.ToString();
        }

        /// <summary>The fields of an encrypted credential token (time;leader;participant;date;email;ms), or null.</summary>
        private string[] Decrypt(string hexToken)
        {
            try
            {
                byte[] cipher = Enumerable.Range(0, hexToken.Length / 2).Select(i => Convert.ToByte(hexToken.Substring(i * 2, 2), 16)).ToArray();
                using (var des = new TripleDESCryptoServiceProvider())
                {
                    des.Key = Fit(Encoding.UTF8.GetBytes(users.TokenKey), 16, 24);
                    des.IV = Fit(Encoding.UTF8.GetBytes(users.TokenIv), 8, 8);
                    byte[] plain = des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                    string[] fields = Encoding.UTF8.GetString(plain).Split(';');
                    return fields.Length == 6 ? fields : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Cuts or zero-pads key bytes to the cipher's sizes, as the client's Data.getBytes does.</summary>
        private static byte[] Fit(byte[] bytes, int min, int max)
        {
            var fitted = new byte[Math.Max(min, Math.Min(max, bytes.Length))];
            Array.Copy(bytes, fitted, Math.Min(bytes.Length, fitted.Length));
            return fitted;
        }

        private static string Page(string title, string body)
        {
            return "<html><head><title>" + SecurityElement.Escape(title) + "</title></head><body><h2>" + SecurityElement.Escape(title) + "</h2><p>" + body + "</p></body></html>";
        }
    }
}
