/*
 * Runs submitted actions one at a time, away from the caller's thread. The first action starts
 * through delegate BeginInvoke, and later ones wait in a queue while one is running. Each
 * completion callback starts the next queued action or, when the queue is empty, marks the
 * publisher idle. count and the queue change only under lockQueue, so actions run in submission
 * order and never overlap.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Torravan.Desktop.Modules.Core.Utils
{
    /// <summary>
    /// Used for asynchronous delegate publications in 
    /// EventAggregator service.
    /// </summary>
    public class AsyncDelegatePublisher
    {
        /// <summary>
        /// 0 while idle and 1 while a chain of actions is running.
        /// </summary>
        private volatile int count = 0;
        private Queue<Action> m_queue = new Queue<Action>();
        private object lockQueue = new object();

        public AsyncDelegatePublisher()
        {
        }

        public void Handle(Action item)
        {
            lock (lockQueue)
            {
                if (count <= 0)
                {
                    Interlocked.Increment(ref count);
                    item.BeginInvoke(Callback, null);
                }
                else
                {
                    if (m_queue != null)
                    {
                        m_queue.Enqueue(item);
                    }
                }
            }
        }

        protected virtual void Callback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                // No EndInvoke is called, so the wait handle is closed here to release it.
                result.AsyncWaitHandle.Close();

                lock (lockQueue)
                {
                    if (m_queue != null)
                    {
                        if (m_queue.Count > 0)
                        {
                            var item = m_queue.Dequeue();
                            item.BeginInvoke(Callback, null);
                        }
                        else
                        {
                            // The queue is empty, so the chain ends, and the next Handle call
                            // starts a new one.
                            Interlocked.Decrement(ref count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops pending actions. An action already running still finishes, and
        /// its callback then finds the queue empty and ends the chain.
        /// </summary>
        public void Stop()
        {
            lock (lockQueue)
            {
                m_queue.Clear();
            }
        }
    }
}
