using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace R2ClientNotificationLib.Model
{
    /// <summary>
    /// Class for package up event to be sent out
    /// </summary>
    public class Event
    {
        /// <summary>
        /// Type of event, see Type enum
        /// </summary>
        public Type Type { get; set; }
        /// <summary>
        /// Name of event, see enum
        /// </summary>
        public EventName Name { get; set; }
        /// <summary>
        /// Intended recepient of event. Destination queue URN.
        /// </summary>
        public string URN { get; set; }
        /// <summary>
        /// Event id
        /// </summary>
        public string ID { get; set; }//could use for req-res match
        /// <summary>
        /// Queue URN of event sending client
        /// </summary>
        public string From { get; set; }//queue name
        /// <summary>
        /// RDS Queue URN of event sending client.  Not useful for Azure Service Bus. To be depricated
        /// </summary>
        public string To { get; set; }
        /// <summary>
        /// Time event is sent
        /// </summary>
        public string TS { get; set; }
        /// <summary>
        /// Time to live for event in seconds.  Any event not dequeued in specified TTL (value zero leaves the queue's default) would be deleted from the queue 
        /// without being processed.
        /// </summary>
        public int TTL { get; set; }//time to live
        /// <summary>
        /// Content of event as a Newtonsoft JSON object
        /// </summary>
        public JObject Message { get; set; }
    }
}
