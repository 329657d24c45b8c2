// Stand-in for the Azure Service Bus client library (Microsoft.ServiceBus.Messaging), which no registry
// here serves and whose cloud service can't be reached. It holds only the members that
// R2ClientNotificationLib's EventClient calls. Each queue is a folder named by the connection string's
// EntityPath, under the folder in SERVICEBUS_STANDIN_ROOT (default: <temp>/servicebus-standin), so one
// process can send and another receive. Each message is one JSON file; receiving removes it, and an
// expired message is deleted unread.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.ServiceBus.Messaging
{
    /// <summary>
    /// Imitates the Service Bus queue client with one folder per queue and one JSON file per
    /// message: CreateFromConnectionString picks the folder, SendAsync writes a file, and OnMessage
    /// polls the folder on a background thread, taking the oldest file first.
    /// </summary>
    public enum ReceiveMode { PeekLock, ReceiveAndDelete }

    public class BrokeredMessage
    {
        [JsonProperty] private string body;
        [JsonProperty] private DateTime expiresAtUtc = DateTime.MaxValue;

        public BrokeredMessage() { }

        /// <summary>
        /// The body is kept as JSON here, while the real BrokeredMessage serializes the object with
        /// DataContractSerializer.
        /// </summary>
        public BrokeredMessage(object serializableObject)
        {
            body = JsonConvert.SerializeObject(serializableObject);
        }

        [JsonIgnore]
        public TimeSpan TimeToLive
        {
            get { return expiresAtUtc == DateTime.MaxValue ? TimeSpan.MaxValue : expiresAtUtc - DateTime.UtcNow; }
            set { expiresAtUtc = DateTime.UtcNow + value; }
        }

        internal bool IsExpired { get { return DateTime.UtcNow >= expiresAtUtc; } }

        public T GetBody<T>()
        {
            return JsonConvert.DeserializeObject<T>(body);
        }
    }

    public class QueueClient
    {
        private readonly string folder;
        private Thread receiver;
        private volatile bool closed;

        private QueueClient(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// receiveMode is ignored here. Every message is deleted as it is received, as in
        /// ReceiveAndDelete, whereas the real client in PeekLock mode only locks a message until it
        /// is completed.
        /// </summary>
        public static QueueClient CreateFromConnectionString(string connectionString, ReceiveMode receiveMode)
        {
            string entityPath = connectionString.Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("EntityPath", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim()).FirstOrDefault();
            if (string.IsNullOrEmpty(entityPath) || entityPath.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("The connection string names no valid EntityPath.", "connectionString");
            }
            string root = Environment.GetEnvironmentVariable("SERVICEBUS_STANDIN_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "servicebus-standin");
            }
            string folder = Path.Combine(root, entityPath);
            Directory.CreateDirectory(folder);
            return new QueueClient(folder);
        }

        public Task SendAsync(BrokeredMessage message)
        {
            return Task.Run(() =>
            {
                string name = DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N");
                string temp = Path.Combine(folder, name + ".tmp");
                File.WriteAllText(temp, JsonConvert.SerializeObject(message));
                File.Move(temp, Path.Combine(folder, name + ".msg"));
            });
        }

        public void OnMessage(Action<BrokeredMessage> callback)
        {
            receiver = new Thread(() =>
            {
                while (!closed)
                {
                    BrokeredMessage message = Receive();
                    if (message != null)
                    {
                        callback(message);
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }
            });
            receiver.IsBackground = true;
            receiver.Start();
        }

        /// <summary>The next unexpired message, left in the queue; null when there is none.</summary>
        public BrokeredMessage Peek()
        {
            if (closed || !Directory.Exists(folder))
            {
                throw new InvalidOperationException("The queue " + folder + " is closed or gone.");
            }
            foreach (string file in Directory.GetFiles(folder, "*.msg").OrderBy(f => f))
            {
                BrokeredMessage message = Read(file);
                if (message != null && !message.IsExpired)
                {
                    return message;
                }
            }
            return null;
        }

        public void Close()
        {
            closed = true;
        }

        /// <summary>Takes the oldest message out of the queue; expired ones are deleted on the way.</summary>
        private BrokeredMessage Receive()
        {
            foreach (string file in Directory.GetFiles(folder, "*.msg").OrderBy(f => f))
            {
                string claimed = file + "." + Guid.NewGuid().ToString("N") + ".taken";
                try
                {
                    File.Move(file, claimed);
                }
                catch (IOException)
                {
                    continue; // another receiver took it first
                }
                BrokeredMessage message = Read(claimed);
                File.Delete(claimed);
                if (message != null && !message.IsExpired)
                {
                    return message;
                }
            }
            return null;
        }

        private static BrokeredMessage Read(string file)
        {
            try
            {
                return JsonConvert.DeserializeObject<BrokeredMessage>(File.ReadAllText(file));
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
