using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Segment.Model
{
    /// <summary>
    /// The body of one request. The write key goes in the credentials, not in the JSON.
    /// </summary>
    public class Batch
    {
        [JsonIgnore]
        internal string WriteKey { get; private set; }

        [JsonProperty("messageId")]
        public string MessageId { get; private set; }

        [JsonProperty("sentAt")]
        public string SentAt { get; internal set; }

        [JsonProperty("batch")]
        public List<BaseAction> Actions { get; private set; }

        internal Batch(string writeKey, List<BaseAction> actions)
        {
            WriteKey = writeKey;
            MessageId = Guid.NewGuid().ToString();
            Actions = actions;
        }
    }
}
