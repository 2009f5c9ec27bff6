using System;
using System.Collections.Specialized;
using System.Threading;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// Correlates messages that match request and response.
    /// Synchronous operation duration that returns response can be interrupted.
	/// </summary>
	/// <remarks>
	/// This class is thread-safe.
	/// </remarks>
	public sealed class MessageCorrelator : AbstractLogEnabled, IDisposable
	{
        #region Privates
        private readonly HybridDictionary entries;
        private IReferenceBuilder referenceBuilder;
        private bool disposing;
        #endregion

        /// <summary>
        /// Creates a new correlator.
        /// </summary>
        /// <param name="referenceBuilder">
        /// The reference builder.
        /// </param>
        public MessageCorrelator(IReferenceBuilder referenceBuilder)
        {
            this.referenceBuilder = referenceBuilder;
            entries = new HybridDictionary(8);
        }

        /// <summary>
        /// Creates and saves a new entry matching the incoming message.
        /// </summary>
        /// <param name="message" type="IMessage">
        /// <para>
        /// The request message that we want to timeout.
        /// </para>
        /// </param>
        /// <returns>
        /// The created entry for the sent request message.
        /// </returns>
        public MessageEntry RegisterMessage(IMessage message)
        {
            // Messages without a reference cannot be correlated, and null is returned for them.
            object reference = referenceBuilder.RetrieveReference(message);
            if (reference != null)
            {
                MessageEntry entry = new MessageEntry(message);
                lock (entries.SyncRoot)
                {
                    // Add throws if the reference is already registered, so two pending requests
                    // must never share a reference.
                    entries.Add(reference, entry);
                }
                return entry;
            }
            return null;
        }

        internal void RemoveEntry(MessageEntry entry)
        {
            lock (entries.SyncRoot)
            {
                object reference = referenceBuilder.RetrieveReference(entry.RequestMessage);
                if (entries.Contains(reference))
                {
                    entries.Remove(reference);
                    // Wakes the waiter only when the entry was still pending, so a response that
                    // is correlated later finds nothing.
                    entry.EventReceiveNotify();
                }
            }
        }

	    /// <summary>
		/// Waits a specified amount of time for a given event to be received.
		/// Check if timeout expired and return response message (only if a response was received before timeout expiration.)
		/// </summary>
		/// <param name="entry">
		/// The entry to wait for.
		///</param>
        /// <param name="timeout">
        /// The maximal amount of time to wait for a response.
        /// </param>
		/// <returns>
		/// Response for the waited event or null if channel was closed.
		/// </returns>
		public IMessage Wait(MessageEntry entry, TimeSpan timeout)
		{
		    try
			{
                // The timeout is truncated to whole milliseconds. A negative value other than -1
                // makes WaitOne throw, which leads to the catch block below.
                if (!entry.Handle.WaitOne((int)timeout.TotalMilliseconds, false))
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Waiting for response has been timed out.");
                    }
                }
                else
                {
                    // A signal with no response means ReleaseWaiters ran, or the entry was removed
                    // through RemoveEntry.
                    if ((entry.ResponseMessage == null) && Logger.IsDebugEnabled)
                    {
                        // If WaitOne returns BEFORE timeout expiration and response message is NULL then it means 
                        // that channel has been closed on DuplexChannel.PerformClose() method and 
                        // "DuplexChannel.correlator.ReleaseWaiters()" method has been called.
                        Logger.Debug("Waiting for response has been skipped because channel is closing");
                    }
                }
			}
			catch (Exception e)
			{
			    // Check if correlator is still able to get response messages (should be no problems in lwm-tc case)
			    // and remove the entry if it is
			    lock (entries.SyncRoot)
			    {
			        object reference = referenceBuilder.RetrieveReference(entry.RequestMessage);
			        entries.Remove(reference);
			    }
			    // Rethrowing with "throw e" resets the exception's stack trace to this point.
			    throw e;
			}

            // at this point the Handle object flag can also be reset by the same thread in method
            // RemoveEntry(entry) in case when client can not recieve a response message at all or
            // if a response is received too late and timeout has been expired 
            if (entry.ResponseMessage == null)
            {
                // Removes the entry after a timeout or release, so a late response no longer
                // matches and the reference can be reused.
                lock (entries.SyncRoot)
                {

                    object reference = referenceBuilder.RetrieveReference(entry.RequestMessage);
                    entries.Remove(reference);
                }
            }


			return entry.ResponseMessage;
		}


		/// <summary>
		/// <para>
		/// Correlates given message with a saved entry.
		/// This method is asynchronous - it wont be blocked in case there was no request for such response.
		/// </para>
		/// <para>The entry object that this message matches if found.</para>
		/// </summary>
		/// <param name="message" type="IMessage">
		/// <para>
		/// The potential matching message.
		/// </para>
		/// </param>
		/// <returns>
		/// <para>
		/// The entry object that this message matches if found.
		/// </para>
		/// </returns>
		public MessageEntry Correlate(IMessage message)
		{
			MessageEntry entry = null;
			lock (entries.SyncRoot)
			{
				// Skips reading the reference when nothing is pending.
				if (entries.Count == 0)
					return null;

                Object reference = referenceBuilder.RetrieveReference(message);
                if (reference == null)
                    return null;

			    entry = entries[reference] as MessageEntry;
				if(entry != null)
				{
					// The entry is removed before notifying, so each response completes at most
					// one request.
					entries.Remove(reference);
				}

			    if (entry == null)
			    {
                    return null;
			    }
                entry.ResponseMessage = message;
                entry.EventReceiveNotify();

				if(Logger != null && Logger.IsDebugEnabled)
					Logger.DebugFormat("[MessageCorrelator.Correlate] Correlated response '{0}' with request '{1}'", entry.ResponseMessage.Name, entry.RequestMessage.Name);
			}
			// This is read after the lock is released. Entries flagged TimeOut return null even
			// though the response was stored and the waiter was signalled.
			if (entry.TimeOut)
				return null;

            return entry;
		}


        /// <summary>
        /// Releases all waiters for prematurely closed channel.
        /// </summary>
        public void ReleaseWaiters()
        {
            ReleaseWaiters(null);
        }


        /// <summary>
        /// Releases all waiters for prematurely closed channel.
        /// </summary>
        /// 
        /// <param name="cause">
        /// Channel failure cause.
        /// </param>
        /// 
        public void ReleaseWaiters(System.Exception cause)
        {
            lock (entries.SyncRoot)
            {
                foreach (System.Collections.DictionaryEntry dictionaryEntry in entries)
                {
                    MessageEntry msgEntry = (MessageEntry) dictionaryEntry.Value;
                    msgEntry.FailureCause = cause;
                    // Waiters are signalled but the entries remain in the dictionary; each Wait
                    // removes its own entry after seeing a null response.
                    msgEntry.Handle.Set();
                }
            }
        }

        public void Dispose()
        {
            if (disposing)
            {
                return;
            }
            disposing = true;

            if (referenceBuilder is IDisposable)
            {
                ((IDisposable)referenceBuilder).Dispose();
            }
            // After Dispose, any method that reads a reference would fail, because the builder is
            // gone.
            referenceBuilder = null;
            entries.Clear();

            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// <para>Entry in the correlator.</para>
		/// </summary>
		/// <remarks>This class is thread-safe.</remarks>
		public class MessageEntry : IDisposable
		{
			#region Privates

            internal IMessage RequestMessage;
            internal IMessage ResponseMessage;
		    private EventHandler _eventReceivedEventHandler;
		    /// <summary>
		    /// An AutoResetEvent, so a single WaitOne consumes the signal and a second wait on the
		    /// same entry blocks until its timeout.
		    /// </summary>
		    internal readonly AutoResetEvent Handle;
            private volatile System.Exception _failureCause;
            internal volatile bool TimeOut;
            private bool disposing;
			#endregion //Privates

            #region Properties

		    /// <summary>
		    /// Occurs when event received.
		    /// </summary>
            internal event EventHandler EventReceived
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    _eventReceivedEventHandler += value;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    _eventReceivedEventHandler -= value;
                }
            }

            internal System.Exception FailureCause
            {
                get
                {
                    return _failureCause;
                }

                set
                {
                    _failureCause = value;
                }
            }

            #endregion  // Properties


            internal MessageEntry(IMessage message)
            {
                RequestMessage = message;
                Handle = new AutoResetEvent(false);
                TimeOut = false;
            }

            internal void EventReceiveNotify()
            {
                if (_eventReceivedEventHandler != null)
                {
                    // After a timeout user handlers are skipped, but the handle is still set.
                    if (!TimeOut) // If time is up -- no user code should be called
                    {
                        _eventReceivedEventHandler(this, EventArgs.Empty);
                    }
                }
				Handle.Set();
            }

            /// <summary>
            /// Dispose does not close Handle.
            /// </summary>
            public void Dispose()
            {
                if (disposing)
                {
                    return;
                }
                disposing = true;

                RequestMessage = null;
                ResponseMessage = null;
                _eventReceivedEventHandler = null;

                GC.SuppressFinalize(this);
            }
        }
    }
}
