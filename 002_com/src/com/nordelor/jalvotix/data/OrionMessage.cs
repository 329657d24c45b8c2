/*
 * Holds a status code and message together with the local creation time in ticks, and formats all
 * three for logs.
 */
using System;

namespace com.nordelor.jalvotix.data
{
        public class OrionMessage
        {
                private string message = string.Empty;
                private int statusCode = -1;
                /// <summary>
                /// The constructor always overwrites this with DateTime.Now.Ticks, which is local
                /// time, not UTC.
                /// </summary>
                private long tsTicks = DateTime.MinValue.Ticks;

                public string Message
                {
                        get { return message; }
                }

                public int StatusCode
                {
                        get { return statusCode; }
                }

                public long TsTicks
                {
                        get { return tsTicks; }
                }

                public OrionMessage(int statusCode, string message)
                {
                        this.statusCode = statusCode;
                        this.message = message;
                        this.tsTicks = DateTime.Now.Ticks;
                }

                public override string ToString()
                {
                        // For status 5 and message "ok" this gives "[OrionMessage=5:ok, tsTicks="
                        // followed by the ticks and "]".
                        return "[OrionMessage=" + statusCode + ":" + message + ", tsTicks=" + tsTicks + "]";
                }
        }
}
