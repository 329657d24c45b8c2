/*
 * An identify message carrying the user's traits; null traits are sent as an empty object.
 */
using Newtonsoft.Json;

namespace Segment.Model
{
    public class Identify : BaseAction
    {
        [JsonProperty("traits")]
        public Traits Traits { get; private set; }

        internal Identify(string userId, Traits traits, Options options)
            : base("identify", userId, options)
        {
            Traits = traits ?? new Traits();
        }
    }
}
