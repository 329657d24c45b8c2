using System.Collections.Generic;

namespace Segment.Model
{
    /// <summary>
    /// A JSON object of named values; Traits, Properties and Context are its kinds.
    /// </summary>
    public class Dict : Dictionary<string, object>
    {
    }
}
