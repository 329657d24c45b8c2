// Stands in for Orion, the provider's provisioning and profile server, reached over HTTPS only:
//   POST /orion/cs_autoprovisioning.aspx  GET_LOGIN_METHOD, PROV_AUTODETECT, PROV_BOOTSTRAP; name=value lines back
//   POST /orion/cs_jalvotix.aspx          USER_BIND_TO_DEVICE, USER_PROFILE_LOOKUP, USER_DELEGATE_LIST_LOOKUP,
//                                         USER_DELEGATE_PROFILE_LOOKUP; the databag XML back
//   /orion/cs_login_saml2.aspx            the single sign-on page the login form's browser posts to; a correct
//                                         e-mail and password there mark the LOGIN_GUID signed in and redirect
//                                         to the REDIRECT_URL the client waits for
//   /orion/sso_complete.aspx, /orion/forgot_password.aspx  the pages PROV_BOOTSTRAP names
// The request bodies are name=value pairs joined by '&', as OrionAdaptor builds them. Outcomes are carried
// in STATUS (HTTP 200 throughout), with the codes OrionAdaptor handles: 200, 202 (profile unchanged since
// ____LAST_REFRESH_TS), 7401 (partner URI not the user's), 7404 (wrong password, or SSO not completed),
// 7003404 (unknown user, GUID or LOGIN_GUID), 7400 (no ACTION), 7405 (unknown ACTION).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace StandInServers
{
    public class OrionServer : StandInServer
    {
        private class SsoLogin
        {
            public string Email;
            public StandInUser SignedIn;
        }

        private readonly Users users;
        private readonly Dictionary<string, SsoLogin> ssoLogins = new Dictionary<string, SsoLogin>();

        public OrionServer(Users users)
        {
            this.users = users;
        }

        /// <summary>Splits a&amp;b=c pairs; the add-in escapes only the log-in alias and password (provisioning, formEncoded), a browser form all.</summary>
        public static Dictionary<string, string> ParsePairs(string body, bool formEncoded)
        {
            var pairs = new Dictionary<string, string>();
            foreach (string pair in (body ?? "").Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string value = pair.Substring(eq + 1);
                pairs[pair.Substring(0, eq)] = formEncoded ? Uri.UnescapeDataString(value.Replace('+', ' ')) : value;
            }
            return pairs;
        }

        private static string Get(Dictionary<string, string> pairs, string name)
        {
            return pairs.TryGetValue(name, out string value) ? value : string.Empty;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.ToLowerInvariant();
            string host = request.Url.Authority;
            switch (path)
            {
                case "/orion/cs_autoprovisioning.aspx":
                    Reply(response, 200, Provisioning(ParsePairs(ReadBody(request), true), host));
                    break;
                case "/orion/cs_jalvotix.aspx":
                    Reply(response, 200, ProfileAnswer(ParsePairs(ReadBody(request), false), request.RemoteEndPoint.Address.ToString()), "text/xml; charset=utf-8");
                    break;
                case "/orion/cs_login_saml2.aspx":
                    SignIn(request, response);
                    break;
                case "/orion/sso_complete.aspx":
                    Reply(response, 200, Page("Signed in", "<p>Single sign-on is complete; the add-in carries on.</p>"), "text/html; charset=utf-8");
                    break;
                case "/orion/forgot_password.aspx":
                    string email = ParsePairs(request.HttpMethod == "POST" ? ReadBody(request) : request.Url.Query.TrimStart('?'), true).TryGetValue("email", out string e) ? e : null;
                    string text = email == null ? "<form method='post'>E-mail <input name='email'> <input type='submit' value='Reset password'></form>"
                        : users.ByEmail(email) == null ? "<p>No account uses " + SecurityElement.Escape(email) + ".</p>"
                        : "<p>The password of " + SecurityElement.Escape(email) + " is in stubs/StandInServers/data/users.xml.</p>";
                    Reply(response, 200, Page("Forgot password", text), "text/html; charset=utf-8");
                    break;
                default:
                    Reply(response, 404, "no page " + path);
                    break;
            }
        }

        /// <summary>The user named by R2USER_GUID, or null with the status to answer.</summary>
        private StandInUser Check(Dictionary<string, string> pairs, StandInUser user, out int status)
        {
            status = user == null ? 7003404 : user.PartnerUri != Get(pairs, "PARTNER_URI") ? 7401 : 200;
            return status == 200 ? user : null;
        }

        private string Provisioning(Dictionary<string, string> pairs, string host)
        {
            var answer = new StringBuilder();
            string action = Get(pairs, "ACTION");
            int status;
            StandInUser user;
            switch (action)
            {
                case "GET_LOGIN_METHOD":
                    user = Check(pairs, users.ByEmail(Get(pairs, "LOGIN_ALIAS")), out status);
                    if (user != null)
                    {
                        answer.Append("LOGIN_METHOD=" + user.LoginMethod + "\r\n");
                        if (user.LoginMethod == "SAML2")
                        {
                            string loginGuid = Guid.NewGuid().ToString();
                            lock (ssoLogins) ssoLogins[loginGuid] = new SsoLogin { Email = user.Email };
                            answer.Append("LOGIN_GUID=" + loginGuid + "\r\n");
                        }
                    }
                    break;
                case "PROV_AUTODETECT":
                    user = AutodetectUser(pairs, out status);
                    if (user != null)
                    {
                        answer.Append("R2USER_GUID=" + user.R2UserGuid + "\r\n");
                        answer.Append("NORDELOR_HOME_PRIMARY=" + host + "\r\n");
                    }
                    break;
                case "PROV_BOOTSTRAP":
                    status = 200;
                    answer.Append("OUTLOOK_SSO_REDIRECT_URL=https://" + host + "/orion/sso_complete.aspx\r\n");
                    answer.Append("UI_SCREEN_URL_FORGOT_PASSWORD=https://" + host + "/orion/forgot_password.aspx\r\n");
                    break;
                default:
                    status = action == "" ? 7400 : 7405;
                    break;
            }
            Console.WriteLine("orion: " + action + " -> " + status);
            return "STATUS=" + status + "\r\nSTATUSMSG=" + StatusMessage(status) + "\r\nTXID=" + Get(pairs, "TXID") + "\r\n" + answer;
        }

        /// <summary>PROV_AUTODETECT's user: by LOGIN_GUID after single sign-on, by device e-mail list, or by password.</summary>
        private StandInUser AutodetectUser(Dictionary<string, string> pairs, out int status)
        {
            string loginGuid = Get(pairs, "LOGIN_GUID");
            if (loginGuid != "")
            {
                SsoLogin login;
                lock (ssoLogins) ssoLogins.TryGetValue(loginGuid, out login);
                if (login == null || login.SignedIn == null)
                {
                    status = login == null ? 7003404 : 7404;
                    return null;
                }
                return Check(pairs, login.SignedIn, out status);
            }
            if (pairs.ContainsKey("DEVICE_EMAIL_LIST"))
            {
                StandInUser known = Get(pairs, "DEVICE_EMAIL_LIST").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(users.ByEmail).FirstOrDefault(u => u != null);
                return Check(pairs, known, out status);
            }
            StandInUser user = Check(pairs, users.ByEmail(Get(pairs, "LOGIN_ALIAS")), out status);
            if (user != null && user.Password != Get(pairs, "USER_PASSWORD"))
            {
                status = 7404;
                return null;
            }
            return user;
        }

        private string ProfileAnswer(Dictionary<string, string> pairs, string remoteAddress)
        {
            string action = Get(pairs, "ACTION");
            int status;
            XElement databag = null;
            StandInUser user = Check(pairs, users.ByGuid(Get(pairs, "R2USER_GUID")), out status);
            string lastRefreshTs = "";
            switch (action)
            {
                case "USER_BIND_TO_DEVICE":
                case "USER_PROFILE_LOOKUP":
                case "USER_DELEGATE_PROFILE_LOOKUP":
                    if (user != null)
                    {
                        lastRefreshTs = Users.LastRefreshTs(user);
                        if (action != "USER_BIND_TO_DEVICE" && lastRefreshTs == Get(pairs, "____LAST_REFRESH_TS"))
                        {
                            status = 202;
                        }
                        else
                        {
                            databag = users.Profile(user).Root.Element("databag");
                        }
                    }
                    break;
                case "USER_DELEGATE_LIST_LOOKUP":
                    if (user != null)
                    {
                        List<StandInUser> delegates = user.Delegates.Select(users.ByGuid).Where(d => d != null).ToList();
                        DateTime changed = delegates.Select(d => File.GetLastWriteTimeUtc(d.ProfileFile))
                            .Concat(new[] { File.GetLastWriteTimeUtc(Path.Combine(users.DataDir, "users.xml")) }).Max();
                        lastRefreshTs = changed.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        if (lastRefreshTs == Get(pairs, "____LAST_REFRESH_TS"))
                        {
                            status = 202;
                            break;
                        }
                        databag = new XElement("databag", new XAttribute("name", "."), Elem("DELEGATE_LIST_COUNT", delegates.Count));
                        for (int i = 0; i < delegates.Count; i++)
                        {
                            string name = "DELEGATE_LIST[" + (i + 1) + "]";
                            string displayName = Users.Elem(Users.Branch(users.Profile(delegates[i]).Root.Element("databag"), "UC"), "DISPLAY_NAME_USER");
                            databag.Add(new XElement("elem", new XAttribute("name", name), new XElement("databag", new XAttribute("name", name),
                                Elem("DELEGATE_R2USER_GUID", delegates[i].R2UserGuid), Elem("DISPLAY_NAME_USER", displayName))));
                        }
                    }
                    break;
                default:
                    status = action == "" ? 7400 : 7405;
                    break;
            }
            databag = databag ?? new XElement("databag", new XAttribute("name", "."));
            databag.AddFirst(Elem("STATUS", status), Elem("STATUSMSG", StatusMessage(status)), Elem("TXID", Get(pairs, "TXID")),
                Elem("EXTERNAL_IP_ADDRESS", remoteAddress), Elem("____LAST_REFRESH_TS", lastRefreshTs));
            Console.WriteLine("orion: " + action + " " + Get(pairs, "R2USER_GUID") + " -> " + status);
            return new XDocument(new XElement("root", databag)).ToString();
        }

        private static XElement Elem(string name, object value)
        {
            return new XElement("elem", new XAttribute("name", name), value);
        }

        private static string StatusMessage(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 202: return "Profile unchanged";
                case 7401: return "Service not allowed for this partner";
                case 7404: return "Wrong password, or single sign-on not completed";
                case 7003404: return "Not found";
                case 7400: return "Malformed request";
                default: return "Unknown verb";
            }
        }

        /// <summary>The sign-on page: first the add-in's POST (LOGIN_GUID, REDIRECT_URL), then the page's own form.</summary>
        private void SignIn(HttpListenerRequest request, HttpListenerResponse response)
        {
            bool fromForm = request.QueryString["step"] == "idp";
            Dictionary<string, string> pairs = ParsePairs(request.HttpMethod == "POST" ? ReadBody(request) : request.Url.Query.TrimStart('?'), fromForm);
            string loginGuid = Get(pairs, "LOGIN_GUID"), redirectUrl = Get(pairs, "REDIRECT_URL");
            SsoLogin login;
            lock (ssoLogins) ssoLogins.TryGetValue(loginGuid, out login);
            if (login == null)
            {
                Reply(response, 400, Page("Sign-in failed", "<p>This sign-in was not started by the add-in (unknown LOGIN_GUID).</p>"), "text/html; charset=utf-8");
                return;
            }
            string message = "";
            if (fromForm)
            {
                StandInUser user = users.ByEmail(Get(pairs, "email"));
                if (user != null && user.Email.Equals(login.Email, StringComparison.OrdinalIgnoreCase) && user.Password == Get(pairs, "password"))
                {
                    login.SignedIn = user;
                    Console.WriteLine("orion: SSO sign-in of " + user.Email);
                    response.Redirect(redirectUrl);
                    return;
                }
                message = "<p style='color:red'>Wrong e-mail or password.</p>";
            }
            Reply(response, 200, Page("Sign in", message +
                "<form method='post' action='/orion/cs_login_saml2.aspx?step=idp'>" +
                "<input type='hidden' name='LOGIN_GUID' value='" + SecurityElement.Escape(loginGuid) + "'>" +
                "<input type='hidden' name='REDIRECT_URL' value='" + SecurityElement.Escape(redirectUrl) + "'>" +
                "<p>E-mail <input name='email' value='" + SecurityElement.Escape(login.Email) + "'></p>" +
                "<p>Password <input type='password' name='password'></p><p><input type='submit' value='Sign in'></p></form>"), "text/html; charset=utf-8");
        }

        private static string Page(string title, string body)
        {
            return "<html><head><title>" + title + "</title></head><body><h2>" + title + "</h2>" + body + "</body></html>";
        }
    }
}
