/*
 * Builds a Batch from a list of actions, stamping every batch with the single write key given at
 * construction.
 */
using Segment.Model;
using System.Collections.Generic;

namespace Segment.Flush
{
    internal class SimpleBatchFactory : IBatchFactory
    {
        private string _writeKey;

        internal SimpleBatchFactory(string writeKey)
        {
            this._writeKey = writeKey;
        }

        public Batch Create(List<BaseAction> actions)
        {
            return new Batch(_writeKey, actions);
        }
    }
}
