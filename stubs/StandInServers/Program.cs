// Stand-in servers for the add-in's back end (see README.md, "Stand-ins"): one console program serving
// on 127.0.0.1 (as localhost) what the provider's servers answer, each answer computed from the request
// and the data files in data/. Arguments are name=value pairs: a server's name and its port (see Ports),
// data=<folder> for the data files, out=<folder> for what the servers record (analytics batches, remote
// log lines), cert=<folder> for server.cer and server.pvk (made by make-cert.sh). Lines typed on the
// console drive calls and push events (see Control.Help).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace StandInServers
{
    public class StandIns : IDisposable
    {
        /// <summary>Each server's default port; the https ones are Orion's and the remote log's.</summary>
        public static Dictionary<string, int> DefaultPorts()
        {
            return new Dictionary<string, int>
            {
                { "orion", 8443 }, { "rls", 8444 }, { "control", 8080 }, { "rds", 8081 }, { "analytics", 8082 },
                { "tioman", 8083 }, { "altair", 8084 }, { "push", 8085 }, { "images", 8086 },
            };
        }

        public static readonly string[] Https = { "orion", "rls" };

        public readonly Users Users;
        public readonly Conferences Conferences = new Conferences();
        public readonly Control Control;
        public readonly RdsServer Rds;
        private readonly List<StandInServer> servers = new List<StandInServer>();

        public StandIns(string dataDir, string outDir, Dictionary<string, int> ports)
        {
            Directory.CreateDirectory(outDir);
            Users = new Users(dataDir) { HostOf = name => ports.ContainsKey(name) ? "localhost:" + ports[name] : null };
            Rds = new RdsServer(path => Users.All.Find(u => Users.RdsPath(u) == path)?.RdsToken);
            Control = new Control(Users, Conferences, Rds);
            var all = new Dictionary<string, StandInServer>
            {
                { "orion", new OrionServer(Users) },
                { "rls", new RemoteLogServer(Path.Combine(outDir, "remote-log.txt")) },
                { "control", new ControlServer(Control) },
                { "rds", Rds },
                { "analytics", new AnalyticsServer(key => Users.SegmentWriteKeys.Contains(key), Path.Combine(outDir, "analytics.jsonl")) },
                { "tioman", new TiomanServer(Users, Conferences) },
                { "altair", new AltairServer(Users, Conferences) },
                { "push", new PushAckServer(Users) },
                { "images", new ImageServer(Path.Combine(dataDir, "images")) },
            };
            foreach (var server in all)
            {
                server.Value.Start((Https.Contains(server.Key) ? "https" : "http") + "://localhost:" + ports[server.Key] + "/");
                servers.Add(server.Value);
            }
        }

        public void Dispose()
        {
            servers.ForEach(s => s.Dispose());
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var ports = StandIns.DefaultPorts();
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            string outDir = Path.Combine(Path.GetTempPath(), "stand-in-servers");
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new[] { '=' }, 2);
                if (pair.Length != 2 || !(ports.ContainsKey(pair[0]) || pair[0] == "data" || pair[0] == "out" || pair[0] == "cert"))
                {
                    Console.Error.WriteLine("usage: StandInServers.exe [name=port ...] [data=folder] [out=folder] [cert=folder]; names: " + string.Join(", ", ports.Keys));
                    return 2;
                }
                if (pair[0] == "data") dataDir = pair[1];
                else if (pair[0] == "out") outDir = pair[1];
                else if (pair[0] == "cert") StandInServer.CertDir = pair[1];
                else ports[pair[0]] = int.Parse(pair[1]);
            }
            using (var standIns = new StandIns(dataDir, outDir, ports))
            {
                foreach (var port in ports)
                {
                    Console.WriteLine(port.Key.PadRight(10) + (StandIns.Https.Contains(port.Key) ? "https" : "http") + "://localhost:" + port.Value + "/");
                }
                Console.WriteLine("data " + dataDir + ", records in " + outDir + ". Type help, or quit to end.");
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit")
                    {
                        return 0;
                    }
                    Console.Write(standIns.Control.Execute(line));
                }
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
