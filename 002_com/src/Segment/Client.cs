using System;
using Segment.Flush;
using Segment.Model;
using Segment.Request;

namespace Segment
{
    /// <summary>
    /// Sends identify and track actions for one write key. Config's async setting chooses
    /// whether they are queued and sent in batches on a background thread, or sent at once.
    /// </summary>
    public class Client : IDisposable
    {
        private IFlushHandler _flushHandler;

        public string WriteKey { get; private set; }

        public Config Config { get; private set; }

        public Client(string writeKey)
            : this(writeKey, new Config())
        {
        }

        public Client(string writeKey, Config config)
        {
            if (string.IsNullOrEmpty(writeKey))
            {
                throw new InvalidOperationException("Please supply a valid writeKey to initialize.");
            }

            WriteKey = writeKey;
            Config = config;

            IRequestHandler requestHandler = new BlockingRequestHandler(config.Host, config.Timeout);
            IBatchFactory batchFactory = new SimpleBatchFactory(writeKey);

            if (config.Async)
            {
                _flushHandler = new AsyncFlushHandler(batchFactory, requestHandler, config.MaxQueueSize);
            }
            else
            {
                _flushHandler = new BlockingFlushHandler(batchFactory, requestHandler);
            }
        }

        public void Identify(string userId, Traits traits, Options options)
        {
            _flushHandler.Process(new Identify(userId, traits, options));
        }

        public void Track(string userId, string eventName, Properties properties, Options options)
        {
            _flushHandler.Process(new Track(userId, eventName, properties, options));
        }

        /// <summary>
        /// Sends what is still queued, then stops.
        /// </summary>
        public void Dispose()
        {
            _flushHandler.Dispose();
        }
    }
}
