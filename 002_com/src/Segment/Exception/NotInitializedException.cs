using System;

namespace Segment.Exception
{
    /// <summary>
    /// Thrown when Segment.io is attempted to be used prior to initialization.
    /// </summary>
    public class NotInitializedException : System.Exception
    {
        /// <summary>
        /// Exception constructor that takes no parameter because the exception detail is hardcoded.
        /// </summary>
        public NotInitializedException()
            : base("Please initialize Segment.io first before using.")
        { }
    }
}
