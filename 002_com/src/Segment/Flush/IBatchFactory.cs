/*
 * Contract for building one Batch from a list of BaseAction items.
 */
using System.Collections.Generic;
using Segment.Model;

namespace Segment.Flush
{
    internal interface IBatchFactory
    {
        Batch Create(List<BaseAction> actions);
    }
}
