/*
 * A Dict serialized as a track action's properties.
 */
namespace Segment.Model
{
    public class Properties : Dict
    {
    }
}
