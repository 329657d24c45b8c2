/*
 * Sends each action at once on the calling thread: Process wraps the single action in a one-item
 * batch from the injected factory and passes it straight to the request handler, so no actions are
 * held for Flush.
 */
using Segment.Model;
using Segment.Request;
using System;
using System.Collections.Generic;

namespace Segment.Flush
{
    internal class BlockingFlushHandler : IFlushHandler, IDisposable
    {
        private IBatchFactory _batchFactory;
        private IRequestHandler _requestHandler;

        internal BlockingFlushHandler(IBatchFactory batchFactory, IRequestHandler requestHandler)
        {
            this._batchFactory = batchFactory;
            this._requestHandler = requestHandler;
        }

        public void Process(BaseAction action)
        {
            var batch = _batchFactory.Create(new List<BaseAction> { action });
            _requestHandler.MakeRequest(batch);
        }

        public void Flush()
        {

        }

        public void Dispose()
        {

        }
    }
}
