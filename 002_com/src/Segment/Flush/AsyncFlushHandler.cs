/*
 * Keeps callers off the network: Process adds an action under a lock and wakes a single background
 * thread. That thread drains the queue in batches and sends each one through the request handler
 * outside the lock. _queue, _continue and _sending are shared by both sides and are touched only
 * while holding _lock. Flush waits until the queue is empty and no batch is in flight. Dispose
 * flushes, then tells the thread to stop and joins it.
 */
using Segment.Model;
using Segment.Request;
using System.Collections.Generic;
using System.Threading;

namespace Segment.Flush
{
    /// <summary>
    /// Queues actions and sends them from a background thread, up to Constants.BatchIncrement in
    /// each batch. An action arriving while the queue holds maxQueueSize is dropped. A batch
    /// whose request fails is dropped too.
    /// </summary>
    internal class AsyncFlushHandler : IFlushHandler
    {
        private readonly object _lock = new object();
        private readonly Queue<BaseAction> _queue = new Queue<BaseAction>();
        private readonly IBatchFactory _batchFactory;
        private readonly IRequestHandler _requestHandler;
        private readonly int _maxQueueSize;
        private readonly Thread _flushingThread;
        private bool _continue = true;
        /// <summary>
        /// True while a batch is outside the lock being sent, so Flush also waits for a batch
        /// already taken off the queue.
        /// </summary>
        private bool _sending = false;

        internal AsyncFlushHandler(IBatchFactory batchFactory, IRequestHandler requestHandler, int maxQueueSize)
        {
            this._batchFactory = batchFactory;
            this._requestHandler = requestHandler;
            this._maxQueueSize = maxQueueSize;

            _flushingThread = new Thread(loop);
            _flushingThread.IsBackground = true;
            _flushingThread.Name = "Segment Flush";
            _flushingThread.Start();
        }

        public void Process(BaseAction action)
        {
            lock (_lock)
            {
                if (_queue.Count < _maxQueueSize)
                {
                    _queue.Enqueue(action);
                    // Wakes the flushing thread if it is waiting for work.
                    Monitor.PulseAll(_lock);
                }
            }
        }

        /// <summary>
        /// Blocks until everything queued so far has been sent.
        /// </summary>
        public void Flush()
        {
            lock (_lock)
            {
                // The 100 ms wait and the IsAlive check keep Flush from hanging if the flushing
                // thread has ended.
                while ((_queue.Count > 0 || _sending) && _flushingThread.IsAlive)
                {
                    Monitor.Wait(_lock, 100);
                }
            }
        }

        public void Dispose()
        {
            Flush();
            lock (_lock)
            {
                // Once this is cleared, the loop still drains anything left and returns only when
                // the queue is empty.
                _continue = false;
                Monitor.PulseAll(_lock);
            }
            _flushingThread.Join();
        }

        private void loop()
        {
            while (true)
            {
                var current = new List<BaseAction>();
                lock (_lock)
                {
                    while (_queue.Count == 0 && _continue)
                    {
                        Monitor.Wait(_lock);
                    }
                    if (_queue.Count == 0)
                    {
                        return;
                    }
                    // With a BatchIncrement of 100, for example, 250 queued actions go out as
                    // batches of 100, 100 and 50.
                    while (_queue.Count > 0 && current.Count < Constants.BatchIncrement)
                    {
                        current.Add(_queue.Dequeue());
                    }
                    _sending = true;
                }

                try
                {
                    _requestHandler.MakeRequest(_batchFactory.Create(current));
                }
                catch (System.Exception)
                {
                    // nowhere to report it from this thread; the batch is lost
                }
                finally
                {
                    lock (_lock)
                    {
                        _sending = false;
                        Monitor.PulseAll(_lock);
                    }
                }
            }
        }
    }
}
