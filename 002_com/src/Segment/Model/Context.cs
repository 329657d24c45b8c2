/*
 * A Dict serialized as an action's context field.
 */
namespace Segment.Model
{
    public class Context : Dict
    {
    }
}
