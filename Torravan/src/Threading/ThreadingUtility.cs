using System;
using System.Threading;

namespace Torravan.Threading
{
    /// <summary>
    /// Collection of multithreading auxiliary proceduces
    /// </summary>
    public static class ThreadingUtility
    {
        #region Private Static Fields

        /// <summary>
        /// Starts at 0, so the first identifier handed out is 1. Interlocked.Increment wraps past
        /// long.MaxValue instead of throwing.
        /// </summary>
        private static long _taskIdentifier;

/// <summary>
/// A callback for threadpool delegate invokation
/// </summary>
        private static WaitCallback invokeCallback =
            new WaitCallback(InvokeDelegate);

/// <summary>
/// A callback for threadpool event invokation
/// </summary>
        private static WaitCallback invokeEventCallback =
            new WaitCallback(InvokeEventHandler);
        #endregion

        #region DelegateTask and EventTask

        /// <summary>
        /// Carries a delegate and its arguments to a thread-pool thread. The Id is taken when the
        /// task is built, not when it runs.
        /// </summary>
        public class DelegateTask
        {
            #region Constructors and Destructor

            public DelegateTask(Delegate d, object[] args)
            {
                D = d;
                Args = args;
                // Every read of TaskIdentifier uses up a number, so Ids are unique but may have
                // gaps.
                Id = TaskIdentifier;
            }

            #endregion

            #region Public Fields
            public readonly object[] Args;
            public readonly Delegate D;
/// <summary>
/// A unique task identifier
/// </summary>
            public readonly long Id;

            #endregion
        }

        #endregion

        /// <summary>
        /// ThreadPool threading task data sample
        /// </summary>
        public class EventHandlerTask
        {
            #region Constructors and Destructor
            /// <summary>
            /// EventHandlerTask constructor
            /// </summary>
            public EventHandlerTask(EventHandler h, object sender, EventArgs args)
            {
                Handler = h;
                Sender = sender;
                Args = args;
                Id = TaskIdentifier;
            }
            #endregion

            #region Public Fields
            public readonly EventArgs Args;
            public readonly EventHandler Handler;
            /// <summary>
            /// A unique task identifier
            /// </summary>
            public readonly long Id;
            public readonly object Sender;

            #endregion
        }

        #region Public Static Properties

        /// <summary>
/// A property that supplies new unique task identifier values
/// </summary>
        public static long TaskIdentifier
        {
            // Every read increments the counter, so reading this property has a side effect.
            get { return Interlocked.Increment(ref _taskIdentifier); }
        }

        #endregion

        #region Public Static Methods
/// <summary>
        ///  A routine that run a delegate with given parameters
/// in a thread taken from current process thread pool
/// </summary>
/// <param name="d">Delegate (procedure) to run</param>
/// <param name="args">Delegate arguments</param>
        public static void AsyncInvoke(Delegate d,params object[] args)
        {
            // A null delegate is dropped silently and nothing is queued.
            if (d == null)
            {
                return;
            }
            // Arguments are captured when queued; the args array itself is shared, so changes made
            // to it before the work runs are seen.
            ThreadPool.QueueUserWorkItem(invokeCallback, new DelegateTask(d, args));
        }

        /// <summary>
        ///  A routine that run a delegate with given parameters
        /// in a thread taken from current process thread pool
        /// </summary>
        /// <param name="callback">Delegate of  to run</param>
        /// <param name="state">parameters</param>
        public static void AsyncInvoke(WaitCallback callback, object state)
        {
            if (callback == null)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(callback, state);
        }


        /// <summary>
        ///  A routine that run an event handler with given parameters
        /// in a thread taken from current process thread pool
        /// </summary>
        public static void AsyncInvoke(EventHandler handler, object sender, EventArgs args)
        {
            if (handler == null)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(invokeEventCallback, new EventHandlerTask(handler, sender, args));
        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// A callback that runs a queued delegate task
        /// </summary>
        private static void InvokeDelegate(object state)
        {
            var p = (DelegateTask) state;
            // DynamicInvoke wraps errors thrown by the target in TargetInvocationException.
            // Nothing catches them on the pool thread, and an unhandled exception there ends the
            // process.
            p.D.DynamicInvoke(p.Args);
        }

        /// <summary>
        /// A callback that runs a queued event handler task
        /// </summary>
        private static void InvokeEventHandler(object state)
        {
            var p = (EventHandlerTask) state;
            // Exceptions from the handler are not caught on the pool thread.
            p.Handler(p.Sender, p.Args);
        }

        #endregion
    }
}
