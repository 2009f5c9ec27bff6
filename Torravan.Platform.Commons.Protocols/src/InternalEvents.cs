/*
 * Holds small concurrency helpers for channel traffic. ChannelEventArgs pairs a channel with a
 * message object. SyncResource hands one value from a producer to a consumer through a single slot
 * and an AutoResetEvent. SyncQueueResource keeps an input queue guarded by Monitor, where Poll
 * waits up to a timeout and Take never waits, plus a second skipped-items queue that callers fill
 * through its exposed property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Torravan.Platform.Commons.Protocols
{
    public class ChannelEventArgs : EventArgs
    {
        /// <summary>
        /// Shared instance with both channel and message null.
        /// </summary>
        public static readonly ChannelEventArgs Empty = new ChannelEventArgs(null, null);

        private readonly object message;
        private readonly IChannel channel;

        public ChannelEventArgs(IChannel channel, object message)
        {
            this.channel = channel;
            this.message = message;
        }

        public IChannel Channel
        {
            get { return channel; }
        }

        public object Message
        {
            get { return message; }
        }
    }

    [Obsolete("Use instead SyncQueueResource")]
    internal class SyncResource : IDisposable
    {
        /// <summary>
        /// A value put before the previous one was consumed overwrites it; Set releases a single
        /// waiter.
        /// </summary>
        public void Put(object res)
        {
            resource = res;
            syncRes.Set();
        }

        public object Poll(TimeSpan timeout)
        {
            // Whatever is in the slot after the wait is returned and the slot is cleared, so a
            // timeout with nothing put yields null.
            syncRes.WaitOne(timeout, false);
            object res = resource;
            resource = null;
            return res;
        }

        public object Take()
        {
            syncRes.WaitOne();
            object res = resource;
            resource = null;
            return res;
        }

        #region IDisposable Members

        private bool disposing;

        /// <summary>
        /// After Dispose the event field is null, so Put, Poll and Take fail with
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (!disposing)
            {
                disposing = true;

                resource = null;
                syncRes = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        private object resource;
        private System.Threading.AutoResetEvent syncRes = new System.Threading.AutoResetEvent(false);
    }

    internal class SyncQueueResource : IDisposable
    {
        private bool _disposing;
        public void Dispose()
        {
            if (!_disposing)
            {
                _disposing = true;

                // After the queues are nulled, Put, Poll, Take and PoolSkipped return early with
                // null instead of touching them.
                lock (_inputQueue)
                {
                    _inputQueue.Clear();
                }
                _inputQueue = null;

                lock (_skippedInputQueue)
                {
                    _skippedInputQueue.Clear();
                }
                _skippedInputQueue = null;

                GC.SuppressFinalize(this);
            }
        }

        public void Clear()
        {
            if (_inputQueue != null)
            {
                lock (_inputQueue)
                {
                    _inputQueue.Clear();
                    // PulseAll wakes threads blocked in Poll; they find the queue empty and return
                    // null.
                    Monitor.PulseAll(_inputQueue);
                }
            }
            if (_skippedInputQueue != null)
            {
                lock (_skippedInputQueue)
                {
                    _skippedInputQueue.Clear();
                    Monitor.PulseAll(_skippedInputQueue);
                }
            }
        }
        public void Put(object res)
        {
            if (_inputQueue == null)
            {
                return;
            }
            lock (_inputQueue)
            {
                _inputQueue.Enqueue(res);
                Monitor.PulseAll(_inputQueue);
            }
        }
		
        public object Poll(TimeSpan timeout)
        {
            // The local copy means a concurrent Dispose nulling the field cannot change the object
            // this call locks and waits on.
            var inputQueue = _inputQueue;
            if (inputQueue == null)
            {
                return null;
            }
            lock (inputQueue)
            {
                if (inputQueue.Count == 0)
                {
                    // Waits only once. For example, with a 2 s timeout and an item put at 0.5 s,
                    // Poll returns that item at 0.5 s, but if another consumer takes it first,
                    // Poll returns null early.
                    Monitor.Wait(inputQueue, timeout);
                }
                var res = (inputQueue.Count > 0) ? inputQueue.Dequeue() : null;
                Monitor.PulseAll(inputQueue);
                return res;
            }
        }

        public object Take()
        {
            if (_inputQueue == null)
            {
                return null;
            }
            lock (_inputQueue)
            {
                // Never blocks: it returns null at once on an empty queue.
                var res = (_inputQueue.Count > 0) ? _inputQueue.Dequeue() : null;
                Monitor.PulseAll(_inputQueue);
                return res;
            }
        }

        public object PoolSkipped()
        {
            if (_skippedInputQueue == null)
            {
                return null;
            }
            // Reads the skipped queue without locking. This class only removes items from it;
            // items arrive through the Queue returned by SkippedInputQueue.
            if (_skippedInputQueue.Count <= 0)
            {
                return null;
            }
            return _skippedInputQueue.Dequeue();
        }

        public Queue SkippedInputQueue
        {
            get
            {
                return _skippedInputQueue;
            }
        }

        public bool EmptyQueue
        {
            get
            {
                // True only when both queues are empty.
                return _inputQueue.Count == 0 && _skippedInputQueue.Count == 0;
            }
        }

        private Queue _inputQueue = new Queue();
        private Queue _skippedInputQueue = new Queue();
    }
}
