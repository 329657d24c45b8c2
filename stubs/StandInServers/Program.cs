// Stand-in servers for the add-in's back end (see README.md, "Stand-ins"): one console program serving
// on 127.0.0.1 what the provider's servers answer, each answer computed from the request and the data
// files in data/. Arguments are name=value pairs: a server's name and its port (see Ports below),
// data=<folder> for the data files, cert=<folder> for server.cer and server.pvk (made by make-cert.sh).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace StandInServers
{
    public static class Program
    {
        /// <summary>Each server's default port; an argument name=port changes one.</summary>
        public static readonly Dictionary<string, int> Ports = new Dictionary<string, int>
        {
            { "rds", 8081 },
        };

        public static int Main(string[] args)
        {
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new[] { '=' }, 2);
                if (pair.Length != 2)
                {
                    Console.Error.WriteLine("usage: StandInServers.exe [name=port ...] [data=folder] [cert=folder]; names: " + string.Join(", ", Ports.Keys));
                    return 2;
                }
                if (pair[0] == "data") dataDir = pair[1];
                else if (pair[0] == "cert") StandInServer.CertDir = pair[1];
                else Ports[pair[0]] = int.Parse(pair[1]);
            }
            var users = new Users(dataDir);

            var rds = new RdsServer(path => users.All.Find(u => Users.RdsPath(u) == path)?.RdsToken);
            rds.Start(Url("rds"));
            Console.WriteLine("rds: " + rds.Prefix + "rds/<R2 user GUID>");

            Console.WriteLine("Serving; end with Ctrl+C or a line saying quit.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    return 0;
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static string Url(string name)
        {
            return "http://127.0.0.1:" + Ports[name] + "/";
        }
    }
}
