/*
 * A track message naming one event with its properties. Null properties are sent as an empty
 * object, while the event name is kept as given.
 */
using Newtonsoft.Json;

namespace Segment.Model
{
    public class Track : BaseAction
    {
        [JsonProperty("event")]
        public string EventName { get; private set; }

        [JsonProperty("properties")]
        public Properties Properties { get; private set; }

        internal Track(string userId, string eventName, Properties properties, Options options)
            : base("track", userId, options)
        {
            EventName = eventName;
            Properties = properties ?? new Properties();
        }
    }
}
