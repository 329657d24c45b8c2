// Stands in for the analytics API (Segment) that 002's Segment client posts to: a POST under /v1/
// carries a batch as JSON, with the write key as the user name of basic-auth credentials. A known
// write key's batch is kept (in memory, and one line each appended to the log file) and answered
// with the number of messages it held; an unknown or missing key gets 401, a body that is no JSON 400.
// GET /received (optionally ?writeKey=...) reads the kept batches back as a JSON array.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public class AnalyticsServer : StandInServer
    {
        private readonly Func<string, bool> isKnownWriteKey;
        private readonly string logFile;
        private readonly List<JObject> received = new List<JObject>();

        public AnalyticsServer(Func<string, bool> isKnownWriteKey, string logFile)
        {
            this.isKnownWriteKey = isKnownWriteKey;
            this.logFile = logFile;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path == "/received")
            {
                string key = request.QueryString["writeKey"];
                lock (received)
                {
                    var batches = received.Where(r => key == null || (string)r["writeKey"] == key);
                    Reply(response, 200, new JArray(batches).ToString(), "application/json");
                }
                return;
            }
            if (request.HttpMethod != "POST" || !path.StartsWith("/v1/"))
            {
                Reply(response, 404, "POST /v1/... or GET /received");
                return;
            }
            string writeKey = BasicAuthUser(request.Headers["Authorization"]);
            if (writeKey == null || !isKnownWriteKey(writeKey))
            {
                Reply(response, 401, "{\"error\":\"unknown write key\"}", "application/json");
                return;
            }
            JObject batch;
            try
            {
                batch = JObject.Parse(ReadBody(request));
            }
            catch (JsonException e)
            {
                Reply(response, 400, JsonConvert.SerializeObject(new { error = e.Message }), "application/json");
                return;
            }
            var record = new JObject { ["path"] = path, ["writeKey"] = writeKey, ["receivedAt"] = DateTime.UtcNow.ToString("o"), ["body"] = batch };
            lock (received)
            {
                received.Add(record);
                File.AppendAllText(logFile, record.ToString(Formatting.None) + Environment.NewLine);
            }
            int count = batch["batch"] is JArray messages ? messages.Count : 1;
            Console.WriteLine("analytics: " + count + " message(s) on " + path + " for key " + writeKey);
            Reply(response, 200, JsonConvert.SerializeObject(new { success = true, received = count }), "application/json");
        }

        /// <summary>The user name of "Basic base64(user:password)" credentials, or null.</summary>
        private static string BasicAuthUser(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            try
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                return pair.Split(':')[0];
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
