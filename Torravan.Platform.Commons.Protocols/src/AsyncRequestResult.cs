/*
 * Tracks one outstanding request and its correlated response, and exposes it through IAsyncResult.
 * The constructors only store their arguments. The internal Initialize() must then run: it
 * registers the message with the correlator, subscribes to the entry's response event and
 * schedules a timeout. Completion can come from the response event, the timer, or a blocking read
 * of Response. All three check and set IsCompleted under a lock on this instance, so whichever
 * finishes first decides the stored response. Callbacks go through the default invoker, and
 * Dispose cancels the timer and releases the entry and all references.
 */
using System;
using System.Threading;
using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Protocols
{
    public class AsyncRequestResult : AbstractLogEnabled, IAsyncResult, IDisposable
    {
        /// <summary>
        /// Holds the DuplexChannel's counter read at construction, -1 when the protocol is not a
        /// DuplexChannel, or the value passed to the second constructor.
        /// </summary>
        public int ChannelChangeStateCounter
        {
            get { return _channelChangeStateCounter; }
        }

        internal IMessage SourceMessage
        {
            get { return _message; }
        }

        internal MessageCorrelator.MessageEntry Entry
        {
            get { return _entry; }
        }

        /// <summary>
        /// Set only when the caller's callback has no Target (a static method) and the protocol is
        /// an AbstractChannel. It keeps that original callback, and _asyncCallback then points at
        /// the channel's InvokeAsyncRequestResult instead.
        /// </summary>
        internal AsyncCallback RedirectCallback { get; set; }

        /// <summary>
        /// Stores state only; nothing is registered and no timer runs until Initialize() is called.
        /// </summary>
        protected internal AsyncRequestResult(IProtocol protocol, MessageCorrelator correlator,
                                              IAsyncInvoker defaultInvoker, IMessage message,
                                              AsyncCallback asyncCallback, object state, TimeSpan timeout)
        {
            Initialize(protocol, correlator, defaultInvoker, message, asyncCallback, state, timeout);
            var inputChannel = protocol as DuplexChannel;
            _channelChangeStateCounter = inputChannel != null ? inputChannel.ChannelChangeStateCounter : -1;
        }

        protected internal AsyncRequestResult(IProtocol protocol, MessageCorrelator correlator,
                                              IAsyncInvoker defaultInvoker, IMessage message,
                                              AsyncCallback asyncCallback, object state, TimeSpan timeout,
                                              int stateCounter)
        {
            Initialize(protocol, correlator, defaultInvoker, message, asyncCallback, state, timeout);
            _channelChangeStateCounter = stateCounter;
        }

        private void Initialize(IProtocol protocol, MessageCorrelator correlator,
                                              IAsyncInvoker defaultInvoker, IMessage message,
                                              AsyncCallback asyncCallback, object state, TimeSpan timeout)
        {
            // Only the invoker and the correlator are required here; protocol, message, callback
            // and state may be null at this point.
            if (defaultInvoker == null)
            {
                throw new ArgumentNullException("defaultInvoker must be not null");
            }
            if (correlator == null)
            {
                throw new ArgumentNullException("correlator is null. (Channel is not opened?)");
            }
            _defaultInvoker = defaultInvoker;
            _asyncCallback = asyncCallback;
            _message = message;
            _correlator = correlator;
            _asyncState = state;
            _protocol = protocol;
            _timeout = timeout;
            if (asyncCallback != null && asyncCallback.Target == null && protocol is AbstractChannel)
            {
                RedirectCallback = asyncCallback;
                _asyncCallback = (protocol as AbstractChannel).InvokeAsyncRequestResult;
            }
        }

        #region IAsyncResult Members

        private object _asyncState;

        public object AsyncState
        {
            get { return _asyncState; }
        }

        public bool CompletedSynchronously { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            // Reads the registered entry, so it is usable only after Initialize() obtained an
            // entry and before Dispose clears it.
            get { return _entry.Handle; }
        }

        public Exception FailureCause
        {
            get { return _entry.FailureCause; }
        }

        #endregion

        private MessageCorrelator _correlator;
        private MessageCorrelator.MessageEntry _entry;
        private IProtocol _protocol;
        /// <summary>
        /// Volatile because the unlocked check at the start of InternalWaitForCompletion must see
        /// completions written by timer or event threads.
        /// </summary>
        private volatile bool _isCompleted;
        private IMessage _message;
        private AsyncCallback _asyncCallback;
        private IAsyncInvoker _defaultInvoker;
        private bool _disposing;
        private TimeSpan _timeout;
        private ITimerActionTicket _ticket;
        private IMessage _responseToReturn;
        private readonly int _channelChangeStateCounter;

        public bool IsCompleted
        {
            private set { _isCompleted = value; }
            get { return _isCompleted; }
        }

        internal void Initialize()
        {
            // When RegisterMessage returns null, no event or timer is set up; a later Response
            // read skips waiting, is marked complete in the finally block and returns null.
            _entry = _correlator.RegisterMessage(_message);
            if (_entry != null)
            {
                _entry.EventReceived += entry_EventReceived;
                StartTimer(_timeout);
            }
        }

        internal void StartTimer(TimeSpan timeout)
        {
            // The TimeSpan is truncated to whole milliseconds by the cast, e.g. 1.5 s becomes 1500
            // and 0.9 ms becomes 0.
            _ticket =
                TimerFactory.Scheduler.Schedule((long)timeout.TotalMilliseconds, new RequestTimeoutAction(this));
        }

        internal void OnTimeout()
        {
            // If the response event or a blocking wait already completed the request, the timeout
            // does nothing. Otherwise the entry is flagged as timed out before being removed, and
            // the callback runs with a null response.
            lock (this)
            {
                if (IsCompleted)
                {
                    return;
                }
                IsCompleted = true;
                _entry.TimeOut = true;
            }
            _correlator.RemoveEntry(_entry);
            Logger.DebugFormat("Timeout for BeginRequest({0}) is occurred", _message.Name);
            if (_asyncCallback != null)
            {
                _defaultInvoker.Invoke(_asyncCallback, new object[] { this });
            }
        }

        /// <summary>
        /// Runs the given callback on the calling thread, unlike the completion paths, which go
        /// through the default invoker.
        /// </summary>
        internal void Execute(AsyncCallback callback)
        {
            if (callback != null)
            {
                callback(this);
            }
        }

        public IProtocol Protocol
        {
            get { return _protocol; }
        }

        internal class RequestTimeoutAction : ITimerAction
        {
            internal RequestTimeoutAction(AsyncRequestResult outer)
            {
                this.outer = outer;
            }

            #region ITimerAction Members

            public void OnTimer()
            {
                outer.OnTimeout();
            }

            private AsyncRequestResult outer;

            #endregion
        }

        /// <summary>
        /// The first read blocks for up to the request timeout; later reads return the stored
        /// result immediately.
        /// </summary>
        public IMessage Response
        {
            get { return InternalWaitForCompletion(); }
        }

        /// <summary>
        /// Override hook applied to a response only when it is recorded, i.e. while the request is
        /// still incomplete under the lock.
        /// </summary>
        protected virtual IMessage CustomMessageProcess(IMessage message)
        {
            return message;
        }

        internal IMessage InternalWaitForCompletion()
        {
            if (IsCompleted)
            {
                return _responseToReturn;
            }
            try
            {
                if (_entry != null)
                {
                    // The wait happens outside the lock so the event handler and timer can still
                    // run. The check afterwards keeps a response already recorded by the event
                    // handler. CompletedSynchronously is set whenever this path reaches the lock,
                    // whichever path recorded the response.
                    var response = _correlator.Wait(_entry, _timeout);
                    lock (this)
                    {
                        if (!IsCompleted && response != null)
                        {
                            _responseToReturn = CustomMessageProcess(response);
                        }
                        IsCompleted = true;
                        CompletedSynchronously = true;
                        if (_ticket != null)
                        {
                            _ticket.Cancel();
                        }

                        _ticket = null;
                    }
                }
            }
            finally
            {
                // Marks completion even if Wait throws, so later reads return the stored, possibly
                // null, response without waiting again.
                IsCompleted = true;
            }
            return _responseToReturn;
        }

        private void entry_EventReceived(object sender, EventArgs e)
        {
            // Records the response unless a timeout or wait got there first and cancels the timer.
            // The callback is then invoked outside the lock, whether or not this handler was the
            // one that completed the request.
            lock (this)
            {
                if (!IsCompleted)
                {
                    _responseToReturn = CustomMessageProcess(_entry.ResponseMessage);
                }
                IsCompleted = true;
                if (_ticket != null)
                {
                    _ticket.Cancel();
                }

                _ticket = null;
            }
            if (_asyncCallback != null)
            {
                _defaultInvoker.Invoke(_asyncCallback, new object[] { this });
            }
        }

        /// <summary>
        /// Drops all references and disposes the entry; a pending timer ticket is cancelled first.
        /// </summary>
        public void Dispose()
        {
            // Setting IsCompleted under the lock makes a timer firing afterwards return early.
            // After Dispose, Response returns null without waiting.
            if (!_disposing)
            {
                _disposing = true;
                lock (this)
                {
                    IsCompleted = true;
                    if (_ticket != null)
                    {
                        _ticket.Cancel();
                    }
                }

                _defaultInvoker = null;
                _asyncCallback = null;
                _message = null;
                _correlator = null;
                _asyncState = null;
                _protocol = null;
                if (_entry != null)
                {
                    ((IDisposable)_entry).Dispose();
                }

                _entry = null;
                _ticket = null;
                _responseToReturn = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
