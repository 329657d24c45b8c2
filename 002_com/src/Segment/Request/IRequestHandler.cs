/*
 * Contract for sending one Batch, with no result returned to the caller.
 */
using Segment.Model;

namespace Segment.Request
{
    internal interface IRequestHandler
    {
        void MakeRequest(Batch batch);
    }
}
