/*
 * A Dict serialized as an identify action's traits.
 */
namespace Segment.Model
{
    public class Traits : Dict
    {
    }
}
