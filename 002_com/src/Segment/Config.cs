using System;

namespace Segment
{
    /// <summary>
    /// Used to provide Segment.io with a custom or test configurations.
    /// </summary>
    public class Config
    {
        internal string Host {
            get;
            set;
        }

        internal int MaxQueueSize { 
            get;
            set;
        }

        internal bool Async {
            get;
            set;
        }

        internal TimeSpan Timeout {
            get;
            set;
        }

        /// <summary>
        /// Class constructor initializes default configuration values.
        /// </summary>
        public Config()
        {
            // The Defaults fields are public and mutable. Each Config copies their values at
            // construction, so later changes to Defaults do not reach existing instances.
            Host = Defaults.Host;
            Timeout = Defaults.Timeout;
            MaxQueueSize = Defaults.MaxQueueCapacity;
            Async = Defaults.Async;
        }

        /// <summary>
        /// Sets Segment.io request timeout.
        /// </summary>
        /// <param name="timeout">Timeout value.</param>
        /// <returns><see cref="Segment.Config"/></returns>
        public Config SetTimeout(TimeSpan timeout)
        {
            // The setters do no validation and return this so calls can be chained.
            Timeout = timeout;
            return this;
        }

        /// <summary>
        /// Sets Segment.io in-memory queue size.
        /// </summary>
        /// <returns><see cref="Segment.Config"/></returns>
        public Config SetMaxQueueSize(int maxQueueSize)
        {
            MaxQueueSize = maxQueueSize;
            return this;
        }

        /// <summary>
        /// Sets whether Segment.io requests are made asynchronously.
        /// </summary>
        /// <returns><see cref="Segment.Config"/></returns>
        public Config SetAsync(bool async)
        {
            Async = async;
            return this;
        }
    }
}
