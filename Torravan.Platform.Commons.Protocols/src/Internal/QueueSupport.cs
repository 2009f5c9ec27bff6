using System;

using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Processing;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    /// <summary>
    /// A support for queueing-dequeueing of the input messages.
    /// </summary>
    internal sealed class QueueSupport : AbstractLogEnabled, IDisposable
    {
        /// <summary>
        /// Read once per process, so later changes to the customization value do not affect
        /// existing or new queues.
        /// </summary>
        private static readonly Int32 MaxCapacityConst =
                                (int)Torravan.Configuration.PsdkCustomization.QueueSupportMaxCapacity;

        /// <summary>
        /// Serializes the slow path only, so a burst of overflowing producers cannot handle
        /// overflow at the same time or interleave RemoveOldest calls.
        /// </summary>
        private readonly Object overflowGuard = new Object();

        private BlockedQueue queue;
        private Int32 maxCapacity = MaxCapacityConst;
        private Int32 receiverCount;
        private Object fake;
        private Boolean disposing;

        private long _countEnqueue;
        private long _countDequeue;

        /// <summary>
        /// Constructs queue support with the specified blocked queue and
        /// an empty object for releasing all the grabbed receivers.
        /// </summary>
        /// <param name="queue">This class's wrapped queue.</param>
        /// <param name="fake">Fake object.</param>
        public QueueSupport(BlockedQueue queue, Object fake)
        {
            this.queue = queue;
            this.fake = fake;

            receiverCount = 0;
            // The ceiling is raised to the initial capacity when that is larger, so an oversized
            // queue is never shrunk by the Capacity setter.
            if (((DefaultQueue)queue).Capacity > maxCapacity) {
                maxCapacity = ((DefaultQueue)queue).Capacity;
            }
        }

        //Applied only for Managed Endpoints
        internal void SetWatchDog() {
            ((DefaultQueue)queue).SetWatchDogTimer(
                (Int32)Configuration.PsdkCustomization.ReceiveQueueTimeLimit, 
                (Int32)Configuration.PsdkCustomization.ReceiveQueuePeakLimit);
        }

        /// <summary>
        /// Called after every dequeue and drain, so the watchdog measures time since the queue last
        /// made progress.
        /// </summary>
        private void ResetWatchDog() {
            ((DefaultQueue)queue).ResetWatchDogTimer();
        }
        
        /// <summary>
        /// Clears the queue of all messages that could stay when it no longer needed.
        /// </summary>
        public void DrainQueue()
        {
            ((DefaultQueue)queue).DequeueAll(0);
            ResetWatchDog();
        }

        /// <summary>
        /// Queues the specified object if possible.
        /// </summary>
        /// <param name="obj">Object, that must be queued.</param>
        public void EnqueObject(Object obj, Int32 timeout)
        {
            if (Logger != null && Logger.IsDebugEnabled)
                Logger.Debug(string.Format("Enqueue object. Counter=[{1}]. Queue size = [{0}]", ((DefaultQueue)queue).Count,
                                            System.Threading.Interlocked.Increment(ref _countEnqueue)));

            // Fast path without a wait; only a full queue takes the lock and the timed retry.
            bool inserted = ((DefaultQueue)queue).TryEnqueue(obj);

            if (!inserted)
            {
                lock (overflowGuard)
                {
                    // Retries with a wait while the lock is held, so other overflowing producers
                    // queue behind this one for up to the full timeout.
                    if ( !((DefaultQueue)queue).TryEnqueue( obj, timeout ))
                    {
                        if (queueOverflowHandler!=null)
                        {
                            if (Logger != null && Logger.IsWarnEnabled)
                                Logger.Warn(string.Format("Handle queue overflow event. Queue size = [{0}]", ((DefaultQueue)queue).Count));
                            // When a handler is subscribed, the object is handed to it and is not
                            // enqueued here; the handler decides whether to grow, drop or requeue.
                            queueOverflowHandler(this, new QueueOverflowEventArgs(obj));
                        }
                        else
                        {
                            // With no handler, the oldest entries are dropped until the new object
                            // fits.
                            RemoveOldest(obj);
                            if (Logger != null && Logger.IsWarnEnabled)
                                Logger.Warn("Input queue overflow! Some messages are lost");
                        }
                    }
                    else
                    if (Logger != null && Logger.IsWarnEnabled)
                        Logger.Warn(string.Format("Put in queue with timeout [{1}] ms. Queue size = [{0}]", ((DefaultQueue)queue).Count, timeout));
                }
            }
        }

        /// <summary>
        /// Queue overflow event arguments
        /// </summary>
        public class QueueOverflowEventArgs : System.EventArgs
        {
            private Object obj;
            public QueueOverflowEventArgs(Object obj)
            {
                this.obj = obj;
            }
            public Object Object { get { return obj; } }
        }

        /// <summary>
        /// Dequeues the object with a timeout if necessary, by
        /// using the underlying BlockedQueue object.
        /// </summary>
        /// <returns>
        /// Dequeued object.
        /// </returns>
        public Object DequeObject(TimeSpan timeout)
        {
            Object result = null;
            BlockedQueue q = queue;

            // Receiver count is guarded by the queue lock so ReleaseReceivers reads a consistent
            // number.
            lock (q)
            {
                receiverCount++;
            }

            try
            {
                // TotalMilliseconds is cast to int, so timeouts beyond about 24.8 days overflow
                // the cast; the infinite-timeout constant depends on the queue's own convention.
                result = ((DefaultQueue)q).Dequeue((int)timeout.TotalMilliseconds);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The finally block still runs, so the count is decremented before the abort
                // continues to propagate.
                return null;
            }
            finally
            {
                lock (q)
                {
                    receiverCount--;
                }
                ((DefaultQueue)q).ResetWatchDogTimer();
            }

            // The sentinel is dropped here so no receiver ever sees it.
            if (result == fake)
            {
                return null;
            }

            if (result != null && Logger != null && Logger.IsDebugEnabled)
                Logger.Debug(string.Format("Dequeue object. Counter=[{1}]. Queue size = [{0}]", ((DefaultQueue)q).Count,
                                            System.Threading.Interlocked.Increment(ref _countDequeue)));
            return result;
        }

        /// <summary>
        /// Releases all the grabbed receivers.
        /// </summary>
        public void ReleaseReceivers()
        {
            lock (queue)
            {
                // Sentinels are added only to an empty queue, one per waiting receiver; real
                // messages in the queue already wake them.
                if (receiverCount > 0 && ((DefaultQueue)queue).Count == 0)
                {
                    int i = receiverCount;
                    while (i-- > 0)
                    {
                        ((DefaultQueue)queue).Enqueue(fake);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets MaxCapacity
        /// </summary>
        public Int32 MaxCapacity
        {
            get { return maxCapacity; }
            set { maxCapacity = value; }
        }

        /// <summary>
        /// Gets current count of the elements in the queue. If queue is not initialized, returns 0.
        /// </summary>
        public int Count
        {
            get {
                return queue == null ? 0 : ((DefaultQueue)queue).Count;
            }
        }

        /// <summary>
        /// Gets or sets current capacity of the queue. Minimum is 4.
        /// </summary>
        public int Capacity
        {
            get { return ((DefaultQueue)queue).Capacity; }

            set
            {
                int v = value;
                //Minimum queue size is 4
                if (v < 4) {
                    // For example, a value of 1 becomes 4 and a value above maxCapacity is clamped
                    // to it.
                    v = 4;
                }
                //Could not exceed max value.
                if (v > maxCapacity) {
                    v = maxCapacity;
                }
                ((DefaultQueue)queue).Capacity = v;
            }
        }

        public BlockedQueue Queue { get { return queue; } }

        public event System.EventHandler QueueOverflow
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                queueOverflowHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                queueOverflowHandler -= value;
            }
        }

        private System.EventHandler queueOverflowHandler;

        /// <summary>
        /// Removes the oldest items from the queue for the queue resize.
        /// </summary>
        /// <param name="obj">Object obj.</param>
        /// <returns>
        /// Removed object.
        /// </returns>
        public object RemoveOldest(object obj)
        {
            Boolean inserted = false;
            Object dequed = null;

            do {
                // A non-blocking dequeue; each pass drops one oldest item and retries. This loops
                // until the insert succeeds, so it relies on a dequeue making room.
                dequed = ((DefaultQueue)queue).Dequeue(0);
                inserted = ((DefaultQueue)queue).TryEnqueue(obj);
            } while (!inserted);

            // Only the last dropped item is returned; earlier ones are lost.
            return dequed;
        }

        /// <summary>
        /// Increases the queue capacity if necessary, and tries to enqueue object again.
        /// </summary>
        /// <param name="obj">Object to enqueue.</param>
        public void GrowQueue(Object obj)
        {
            int oldCapacity = ((DefaultQueue)queue).Capacity;

            // At the ceiling the queue stops growing and drops the oldest entries instead.
            if (oldCapacity >= maxCapacity) {
                if (Logger != null && Logger.IsWarnEnabled)
                    Logger.Warn("Maximum queue size reached, removing the oldest elements");

                RemoveOldest(obj);

                return;
            }
            // Doubles the capacity, capped at the ceiling; for example, with a ceiling of 1000,
            // 600 becomes 1000, not 1200.
            int newCapacity = oldCapacity * 2;

            if (newCapacity > maxCapacity) {
                newCapacity = maxCapacity;
            }

            ((DefaultQueue)queue).Capacity = newCapacity;

            bool inserted = ((DefaultQueue)queue).TryEnqueue(obj);

            if (!inserted)
            {
                if (Logger != null && Logger.IsWarnEnabled)
                    Logger.Warn("Can't put to increased queue, removing the oldest elements");

                RemoveOldest(obj);
            }
        }
        #region Implementation of IDisposable

        /// <summary>
        /// Drains and releases the wrapped queue.
        /// </summary>
        ///
        public void Dispose()
        {
            //Only for manual calls
            if (!disposing) {
                // Set first so that reentrant or repeated calls do nothing.
                disposing = true;
                //Dispose member references.
                DrainQueue();
                ReleaseReceivers();
                if (queue is IDisposable) {
                    ((IDisposable)queue).Dispose();
                }
                // After disposal Count reports 0; the other members would fail on the null queue.
                queue = null;
            }
        }

        #endregion
    }
}
