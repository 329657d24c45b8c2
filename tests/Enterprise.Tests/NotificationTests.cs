using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using R2ClientNotificationLib;
using R2ClientNotificationLib.Model;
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
            using (EventClient sender = EventClient.CreateFromJson(json))
            using (EventClient receiver = EventClient.CreateFromJson(json))
            {
                var received = new ManualResetEventSlim();
                Event got = null;
                receiver.OnMessage(e => { got = e; received.Set(); });
                sender.sendMessage(new Event { Name = EventName.CSA, ID = "42", TTL = 60, Message = JObject.Parse("{\"conf\":\"1\"}") });
                Assert.True(received.Wait(10000));
                Assert.Equal("42", got.ID);
                Assert.Equal("1", (string)got.Message["conf"]);
            }
        }
    }
}
