using System;

namespace Segment.Exception
{
    /// <summary>
    /// Represents an error thrown by Segment.io API.
    /// </summary>
    public class APIException : System.Exception
    {
        public string Code { get; set; }
        /// <summary>
        /// Holds the same text as the base Message. Code is the HTTP error code kept as a string.
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// API exception constructor takes the error code returned by Segment.io and the exception message.
        /// </summary>
        /// <param name="code">Http error code.</param>
        /// <param name="message">Exception message.</param>
        public APIException(string code, string message)
            : base(message)
        {
            this.Code = code;
            this.message = message;
        }
    }
}
