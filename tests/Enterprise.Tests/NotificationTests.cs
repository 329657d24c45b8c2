/*
 * Checks that events sent through EventClient reach OnMessage over the service bus and over RDS,
 * that RDS passes on only events named in ListOfEvents, and that a refused RDS token reaches
 * OnError. Each client is built from a JSON configuration naming the method, connection string and
 * events. The bus test points SERVICEBUS_STANDIN_ROOT at a fresh temporary folder; the RDS tests
 * use an RdsServer on a free loopback port.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using R2ClientNotificationLib;
using R2ClientNotificationLib.Model;
using StandInServers;
using Xunit;

namespace Enterprise.Tests
{
    public class NotificationTests
    {
        [Fact]
        public void ServiceBusEventReachesOnMessage()
        {
            Environment.SetEnvironmentVariable("SERVICEBUS_STANDIN_ROOT", Path.Combine(Path.GetTempPath(), "sb-" + Guid.NewGuid().ToString("N")));
            string json = "{\"NotificationMethod\":\"AzureMessageBus\",\"ConnectionString\":\"Endpoint=sb://localhost/;SharedAccessKeyName=k;SharedAccessKey=s;EntityPath=user1\",\"ListOfEvents\":[\"CSA\"]}";
            // Both clients are built from the same JSON, so they share the entity user1.
            using (EventClient sender = EventClient.CreateFromJson(json))
            using (EventClient receiver = EventClient.CreateFromJson(json))
            {
                var received = new ManualResetEventSlim();
                Event got = null;
                // The handler runs on another thread; Wait blocks for up to 10 s and, once Set has
                // run, makes got visible to the test.
                receiver.OnMessage(e => { got = e; received.Set(); });
                sender.sendMessage(new Event { Name = EventName.CSA, ID = "42", TTL = 60, Message = JObject.Parse("{\"conf\":\"1\"}") });
                Assert.True(received.Wait(10000));
                Assert.Equal("42", got.ID);
                Assert.Equal("1", (string)got.Message["conf"]);
            }
        }
    
        // An RDS client of a queue at the stand-in RDS server, which takes the token "token-1".
        private static EventClient RdsClient(RdsServer server, string token)
        {
            return EventClient.CreateFromJson("{\"NotificationMethod\":\"RDS\",\"ConnectionString\":\"" + server.Prefix + "rds/user1\",\"AuthToken\":\"" + token + "\",\"ListOfEvents\":[\"CSA\"]}");
        }

        private static RdsServer StartRds()
        {
            // Port 0 lets the system pick a free port, which is read back and released for the
            // server.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Only the path /rds/user1 has a token; any other path gets none.
            var server = new RdsServer(path => path == "/rds/user1" ? "token-1" : null);
            server.Start("http://127.0.0.1:" + port + "/");
            return server;
        }

        [Fact]
        public void RdsDeliversOnlyEventsInListOfEvents()
        {
            using (RdsServer server = StartRds())
            using (EventClient client = RdsClient(server, "token-1"))
            {
                var received = new BlockingCollection<Event>();
                // Both events are sent before OnMessage subscribes; only CSA is in ListOfEvents,
                // so the first event taken is ID 2.
                client.sendMessage(new Event { Name = EventName.ClientControl, ID = "1", Message = new JObject() });
                client.sendMessage(new Event { Name = EventName.CSA, ID = "2", Message = JObject.Parse("{\"ACCESSCODE\":\"123\"}") });
                client.OnMessage(e => received.Add(e));
                Assert.True(received.TryTake(out Event got, 15000));
                Assert.Equal("2", got.ID);
                Assert.Equal("123", (string)got.Message["ACCESSCODE"]);
            }
        }

        [Fact]
        public void RdsRefusedTokenReachesOnError()
        {
            using (RdsServer server = StartRds())
            using (EventClient client = RdsClient(server, "wrong"))
            {
                var errors = new BlockingCollection<Event>();
                // OnError is subscribed before OnMessage starts listening, so an error raised as
                // listening begins is not missed; the 401 arrives as the text of the event's
                // Message.
                client.OnError(e => errors.Add(e));
                client.OnMessage(e => { });
                Assert.True(errors.TryTake(out Event error, 15000));
                Assert.Contains("401", (string)error.Message["Message"]);
                // After the refusal, sending also throws WebException.
                Assert.Throws<WebException>(() => client.sendMessage(new Event { Name = EventName.CSA, ID = "3" }));
            }
        }
    }
}
