using Segment.Model;

namespace Segment
{
    /// <summary>
    /// Entry point to communicating with Segment.io API.
    /// </summary>
    public class Analytics
    {
        /// <summary>
        /// Serializes Initialize and Dispose so that at most one Client exists.
        /// </summary>
        private static readonly object padlock = new object();

        public static Client Client { get; private set; }

        public static string VERSION = "2.0.2";

        /// <summary>
        /// Initializes Segment.io with given write key.
        /// </summary>
        /// <param name="writeKey">Segment.io project specific write key.</param>
        public static void Initialize(string writeKey)
        {
            lock (padlock)
            {
                // Only the first Initialize takes effect. Later calls with another key or config
                // are ignored until Dispose.
                if (Client == null)
                {
                    Client = new Client(writeKey);
                }
            }
        }

        /// <summary>
        /// Initializes Segment.io with given write key along with a custom Segment.io configuration.
        /// </summary>
        /// <param name="writeKey">Segment.io project specific write key.</param>
        /// <param name="config"><see cref="Segment.Config"/></param>
        public static void Initialize(string writeKey, Config config)
        {
            lock (padlock)
            {
                if (Client == null)
                {
                    Client = new Client(writeKey, config);
                }
            }
        }

        /// <summary>
        /// Disposes Segment.io.
        /// </summary>
        public static void Dispose()
        {
            lock (padlock)
            {
                if (Client != null)
                {
                    Client.Dispose();
                    // Clearing the reference lets a later Initialize create a new Client.
                    Client = null;
                }
            }
        }
    }
}
