/*
 * Provides helpers for subscriber maps keyed by MethodInfo and for filtering objects by type, plus
 * a subscriber that passes items to its handler asynchronously, one at a time. Handle starts a
 * delegate BeginInvoke when none is running and otherwise queues the item. The completion Callback
 * then starts the next queued item or, when the queue is empty, marks the subscriber idle, so
 * items reach the handler in arrival order. Each invocation is logged when the item is an
 * interaction envelope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Core.Commons;
using System.Threading;

namespace Torravan.Enterprise.Model.ComponentModel
{
    internal class HelperBroker
    {
        /// <summary>
        /// The protected constructor means the class can only be created through a subclass.
        /// </summary>
        protected HelperBroker()
        {
        }
        
        /// <summary>
        /// Sums the collection sizes across all methods, so a subscriber registered for two methods
        /// counts twice; a null map gives 0. The lock is on the dictionary itself and only excludes
        /// code that locks the same object.
        /// </summary>
        public static int GetCounter(IDictionary<MethodInfo, ICollection<Object>> list)
        {           
            int ret = 0;
            if (list != null)
            {
                lock (list)
                {
                    foreach (System.Collections.Generic.KeyValuePair<MethodInfo, ICollection<Object>> subscribers in list)
                    {
                        ret += subscribers.Value.Count;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives the same total as the overload above, for callback collections.
        /// </summary>
        public static int GetCounter(IDictionary<MethodInfo, ICollection<CallbackInfo>> list)
        {
            int ret = 0;
            if (list != null)
            {
                lock (list)
                {
                    foreach (System.Collections.Generic.KeyValuePair<MethodInfo, ICollection<CallbackInfo>> subscribers in list)
                    {
                        ret += subscribers.Value.Count;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// AddToMap
        /// </summary>
        /// <param name="list">Subscribers or Invocation</param>
        /// <param name="T">Type of Interface of in/out</param>
        /// <param name="map">Returned Output</param>
        public static void AddToMap(System.Collections.IEnumerable list, Type T, ArrayList map)
        {
            if (list != null)
            {
                foreach (Object sc in list)
                {
                    // For an interface, the object's type must implement an interface with T's
                    // full name, compared case-sensitively, that is T itself. For any other type,
                    // only an exact runtime type match is added and a subclass is not. Matches are
                    // appended and map is not cleared.
                    if (T.IsInterface)
                    {
                        Type i = sc.GetType().GetInterface(T.FullName, false);
                        if (i != null)
                        {
                            if (i.Equals(T))
                            {
                                map.Add(sc);
                            }
                        }
                    }
                    else
                    {
                        if (sc.GetType().Equals(T))
                        {
                            map.Add(sc);
                        }
                    }
                }
            }
        }
    }
}

namespace Torravan.Enterprise.Commons
{
	[Serializable]
	public class AsyncDelegateSubscriber<T> : IDelegateSubscriber<T>
	{
	   private readonly Action<T> handler;
	   private readonly IPredicate<T> filter;

		private Queue<T> m_queue = new Queue<T>();
		private Object lockQueue = new object();

		/// <summary>
		/// Stays 1 while an invocation is in flight and 0 when idle, and it is only changed under
		/// lockQueue.
		/// </summary>
		private volatile int count = 0;
		
		public AsyncDelegateSubscriber(Action<T> handler, IPredicate<T> filter)
	   {
			this.handler = handler;
		  this.filter = filter;
		}

	   public Action<T> Handler
		{
			get { return handler; }
		}

	   public IPredicate<T> Filter
		{
		  get { return filter; }
	   }       

		protected virtual void Callback(System.IAsyncResult result)
		{		
			if (result != null)
			{
				if (result.IsCompleted)
				{
					result.AsyncWaitHandle.Close();

					lock (lockQueue)
					{
						if (m_queue != null)
						{
							if (m_queue.Count > 0)
							{
								T _obj = m_queue.Dequeue();
								DumpTrace(_obj);
								// The next item starts from the completion callback while count
								// stays at 1, so Handle keeps queuing.
								handler.BeginInvoke(_obj, Callback, null);
							}
							else
							{
								Interlocked.Decrement(ref count);
							}
						}
					}
				}
			}
		}
		
	   public void Handle(T obj)
		{
			lock (lockQueue)
			{
		    // The check and the increment happen under the same lock as the callback's dequeue, so
		    // two calls cannot both start an invocation.
		    if (count <= 0)
			{
				Interlocked.Increment(ref count);
						
				DumpTrace(obj);
				handler.BeginInvoke(obj, Callback, null);
			}
			else
			{
				if (m_queue != null)
				{
					m_queue.Enqueue(obj);
				}
			}
			}
	   }

		/// <summary>
		/// Logs only interaction envelopes, and only when the logger exists; a missing header,
		/// context or body prints "?".
		/// </summary>
		private void DumpTrace(object obj)
		{
			IEnvelope<IInteraction> _anInteractionEnvelope = obj as IEnvelope<IInteraction>;
			if (_anInteractionEnvelope != null)
			{
				ILogger objIlogger = ELogger.esdkLog;
				if (objIlogger != null)
				{
					objIlogger.Info("Handle [Invoking] [DN] "
						+ ((_anInteractionEnvelope.Header != null && _anInteractionEnvelope.Header.CurrentContext != null)
							? (string)_anInteractionEnvelope.Header.CurrentContext.msg["ThisDN"]
							: "?")
						+ " [Id] "
						+ ((_anInteractionEnvelope.Body != null)
							? _anInteractionEnvelope.Body.Id
							: "?")
						+ " [State] "
						+ ((_anInteractionEnvelope.Header != null && _anInteractionEnvelope.Header.CurrentContext != null)
							? _anInteractionEnvelope.Header.CurrentContext.ContextState.ToString()
							: "?")
						+ " [Method] "
						+ ((handler != null)
							? handler.Method.ToString()
							: "?"));
				}
			}
		}
   }
}
