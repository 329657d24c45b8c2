// Stands in for the RDS notification server that R2ClientNotificationLib's EventClient polls when its
// NotificationMethod is RDS. Each URL path is one queue with its own token: POST <path> queues the
// event in the body, DELETE <path> takes the next one (200 with its JSON) or answers 204 when the queue
// holds nothing. A request whose Authorization header is not the queue's token gets 401, an unknown
// path 404. An event is dropped unread once its TTL (seconds, 0 = kept) has passed.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public class RdsServer : StandInServer
    {
        private class Queued
        {
            public string Json;
            public DateTime Expires;
        }

        private readonly Func<string, string> tokenForPath;
        private readonly Dictionary<string, Queue<Queued>> queues = new Dictionary<string, Queue<Queued>>();

        /// <param name="tokenForPath">The token a queue's path takes, or null for a path that is no queue.</param>
        public RdsServer(Func<string, string> tokenForPath)
        {
            this.tokenForPath = tokenForPath;
        }

        /// <summary>Queues an event as a POST would; used by the console and the control requests.</summary>
        public void Enqueue(string path, string json)
        {
            int ttl = (int?)JObject.Parse(json)["TTL"] ?? 0;
            lock (queues)
            {
                if (!queues.TryGetValue(path, out var queue))
                {
                    queues[path] = queue = new Queue<Queued>();
                }
                queue.Enqueue(new Queued { Json = json, Expires = ttl > 0 ? DateTime.UtcNow.AddSeconds(ttl) : DateTime.MaxValue });
            }
            Console.WriteLine("rds: queued on " + path + ": " + json);
        }

        private string Dequeue(string path)
        {
            lock (queues)
            {
                if (queues.TryGetValue(path, out var queue))
                {
                    while (queue.Count > 0)
                    {
                        Queued next = queue.Dequeue();
                        if (next.Expires > DateTime.UtcNow)
                        {
                            return next.Json;
                        }
                    }
                }
                return null;
            }
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string token = tokenForPath(path);
            if (token == null)
            {
                Reply(response, 404, "no queue at " + path);
            }
            else if (request.Headers["Authorization"] != token)
            {
                Reply(response, 401, "wrong token for " + path);
            }
            else if (request.HttpMethod == "POST")
            {
                Enqueue(path, ReadBody(request));
                Reply(response, 200, string.Empty);
            }
            else if (request.HttpMethod == "DELETE")
            {
                string json = Dequeue(path);
                if (json == null)
                {
                    Reply(response, 204, string.Empty);
                }
                else
                {
                    Reply(response, 200, json, "application/json");
                }
            }
            else
            {
                Reply(response, 405, "POST or DELETE");
            }
        }
    }
}
