// Stands in for the remote log server that LogDestinationRls posts to over HTTPS: each POST is one log
// line in the body with X-Nordelor-* headers (APPTOKEN, LOGLEVEL, CLIENTID, ACTIVITY_TS, ...). A line without
// an app token gets 401; the rest are appended to the log file, one a line with the headers first, and
// GET /lines?last=n reads the last n (default 50) back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace StandInServers
{
    public class RemoteLogServer : StandInServer
    {
        private readonly string logFile;
        private readonly List<string> lines = new List<string>();

        public RemoteLogServer(string logFile)
        {
            this.logFile = logFile;
        }

        protected override void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/lines")
            {
                int last = int.TryParse(request.QueryString["last"], out int n) ? n : 50;
                lock (lines) Reply(response, 200, string.Join(Environment.NewLine, lines.Skip(Math.Max(0, lines.Count - last))));
                return;
            }
            if (request.HttpMethod != "POST" || string.IsNullOrEmpty(request.Headers["X-Nordelor-APPTOKEN"]))
            {
                Reply(response, 401, "POST log lines with an X-Nordelor-APPTOKEN header, or GET /lines");
                return;
            }
            string headers = string.Join(" ", request.Headers.AllKeys.Where(k => k.StartsWith("X-Nordelor-"))
                .Select(k => k.Substring("X-Nordelor-".Length) + "=" + request.Headers[k]));
            string line = headers + "\t" + ReadBody(request);
            lock (lines)
            {
                lines.Add(line);
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
            Reply(response, 200, "logged " + line.Length + " characters");
        }
    }
}
