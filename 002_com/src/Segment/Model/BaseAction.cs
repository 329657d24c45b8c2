/*
 * Fills the fields every message shares when an Identify or Track is built. Empty ids and a
 * missing context are left as null so Json.NET omits them.
 */
using System;
using Newtonsoft.Json;

namespace Segment.Model
{
    /// <summary>
    /// One message of a batch, serialized with the field names the API reads.
    /// </summary>
    public abstract class BaseAction
    {
        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("messageId")]
        public string MessageId { get; private set; }

        [JsonProperty("timestamp")]
        public string Timestamp { get; private set; }

        [JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; private set; }

        [JsonProperty("anonymousId", NullValueHandling = NullValueHandling.Ignore)]
        public string AnonymousId { get; private set; }

        [JsonProperty("context", NullValueHandling = NullValueHandling.Ignore)]
        public Context Context { get; private set; }

        internal BaseAction(string type, string userId, Options options)
        {
            // A null options is treated as one with no anonymous id and no context.
            options = options ?? new Options();
            Type = type;
            MessageId = Guid.NewGuid().ToString();
            // The "o" format gives an ISO 8601 UTC time ending in Z.
            Timestamp = DateTime.UtcNow.ToString("o");
            // Empty becomes null, so the userId field is left out of the JSON.
            UserId = string.IsNullOrEmpty(userId) ? null : userId;
            AnonymousId = string.IsNullOrEmpty(options.AnonymousId) ? null : options.AnonymousId;
            Context = options.Context;
        }
    }
}
