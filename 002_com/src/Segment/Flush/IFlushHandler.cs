/*
 * Disposable contract that accepts actions one at a time, plus a separate Flush call.
 */
using System;
using Segment.Model;

namespace Segment.Flush
{
    public interface IFlushHandler : IDisposable
    {
        void Process(BaseAction action);
        void Flush();
    }
}
