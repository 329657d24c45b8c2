// Stands in for the push-receipt server (the client pack's PUSH_ACK_URL) that PushNotificationAdaptor
// acknowledges each push event to: a POST whose headers X-Nordelor-RUNE_ID (the event's ID),
// X-Nordelor-ACK_TS and X-Nordelor-PARTNER_URI carry the receipt. A receipt without an event ID gets
// 400, one from an unknown partner URI 403; the rest are kept, and GET /receipts lists them, one a line.
using System;
using System.Collections.Generic;
using System.Net;

namespace StandInServers
{
    public class PushAckServer : StandInServer
    {
        private readonly Users users;
        private readonly List<string> receipts = new List<string>();

        public PushAckServer(Users users)
        {
            this.users = users;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/receipts")
            {
                lock (receipts) Reply(response, 200, string.Join("", receipts));
                return;
            }
            string id = request.Headers["X-Nordelor-RUNE_ID"], ts = request.Headers["X-Nordelor-ACK_TS"], partner = request.Headers["X-Nordelor-PARTNER_URI"];
            if (request.HttpMethod != "POST" || string.IsNullOrEmpty(id))
            {
                Reply(response, 400, "POST a receipt with X-Nordelor-RUNE_ID, or GET /receipts");
                return;
            }
            if (!users.All.Exists(u => u.PartnerUri == partner))
            {
                Reply(response, 403, "unknown partner " + partner);
                return;
            }
            string line = id + " " + ts + " " + partner + Environment.NewLine;
            lock (receipts) receipts.Add(line);
            Console.Write("push: receipt " + line);
            Reply(response, 200, "received " + id);
        }
    }
}
