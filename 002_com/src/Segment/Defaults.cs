using System;

namespace Segment
{
    /// <summary>
    /// Encapsulates various defaults used by Segment.io.
    /// </summary>
    public class Defaults
    {
        /// <summary>
        /// The default host for Segment.io.
        /// </summary>
        public static string Host = "https://api.segment.io";

        /// <summary>
        /// The default timeout for Segment.io.
        /// </summary>
        public static TimeSpan Timeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// The maximum queue size before Segment.io start flushing.
        /// </summary>
        public static int MaxQueueCapacity = 10000;

        /// <summary>
        /// Determines whether async is turned on or off.
        /// </summary>
        public static bool Async = true;
    }
}
