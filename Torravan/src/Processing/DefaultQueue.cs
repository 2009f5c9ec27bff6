/*
 * Thread-safe FIFO of non-null objects with an optional size limit. Every insert and removal runs
 * under the Monitor of the inner queue's SyncRoot and pulses all waiters, so blocked enqueuers and
 * dequeuers both re-check their conditions after any change. A negative capacity means unbounded;
 * a positive one makes inserts fail or wait when full, except that a watchdog set by
 * SetWatchDogTimer lets the queue grow to a higher peak limit for a while after each reset. Plain
 * Dequeue and DequeueAll return at once; the timed overloads wait.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Torravan.Processing
{
	public class DefaultQueue : IQueue, ISource, ISink
	{
		/// <summary>
		/// Returned by DequeueAll when nothing is taken; the same instance is reused for the whole
		/// life of the queue.
		/// </summary>
		private readonly object[] EmptyArray = new object[] {};
		private readonly object _syncObject = new object();
		readonly Queue m_elements;
		private volatile int m_capacity;

		private Stopwatch _watchDogTimer;
		private int _interval;
		private int _peakLimit;

		/// <summary>
		/// Opens the burst window: for interval milliseconds after this call or after
		/// ResetWatchDogTimer, CheckCapacity accepts elements beyond Capacity up to peakLimit.
		/// </summary>
		public void SetWatchDogTimer(int interval, int peakLimit)
		{
			lock (_syncObject)
			{
				_watchDogTimer = Stopwatch.StartNew();
				_interval = interval;
				_peakLimit = peakLimit;
			}
		}

		public void ResetWatchDogTimer()
		{
			lock (_syncObject)
			{
				if (_watchDogTimer == null)
				{
					return;
				}

				_watchDogTimer.Reset();
				_watchDogTimer.Start();
			}
		}

		public DefaultQueue(int capacity)
		{
			// Zero is rejected; -1 and any other negative value act as unbounded in CheckCapacity.
			if (capacity == 0)
				throw new ArgumentException("capacity=0 is not valid. It can be '-1' (means variable size queue), or greater than 0");

			m_elements = new Queue();
			m_capacity = capacity;
			_watchDogTimer = null;
		}

		public DefaultQueue() : this(-1)
		{
		}

		public virtual void Enqueue(object element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// Fails at once instead of waiting when the queue is full.
			if (!CheckCapacity())
				throw new ProcessingException("Sink is full");

			lock (m_elements.SyncRoot)
			{
				m_elements.Enqueue(element);
				System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
			}
		}

		public virtual void Enqueue(object[] elements)
		{
			if (elements == null)
				throw new ArgumentNullException("elements");

			// Capacity is checked once for the whole batch, so with capacity 10, 9 queued and a
			// 5-element batch the queue ends at 14.
			if (!CheckCapacity())
				throw new ProcessingException();

			lock (m_elements.SyncRoot)
			{
				foreach (object element in elements)
				{
					m_elements.Enqueue(element);
				}

				System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
			}
		}

		public virtual void Enqueue(object element, int timeout)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			lock (m_elements.SyncRoot)
			{
				if (CheckCapacity())
				{
					m_elements.Enqueue(element);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
				else
				{
					// Inserts and removals pulse this monitor, and dequeuers also wait on it,
					// so a wake without free space waits again for the rest of the timeout.
					bool lockObtained = WaitUntil(CheckCapacity, timeout);
					if (lockObtained)
					{
						m_elements.Enqueue(element);
						System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
					}
					else
					{
						throw new ProcessingException();
					}
				}
			}
		}

		/// <summary>
		/// Same waiting as the timed Enqueue, but a timeout is reported as false instead of an
		/// exception.
		/// </summary>
		public virtual bool TryEnqueue(object element, int timeout)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			lock (m_elements.SyncRoot)
			{
				if (CheckCapacity())
				{
					m_elements.Enqueue(element);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
					return true;
				}

				bool lockObtained = WaitUntil(CheckCapacity, timeout);
				if (lockObtained)
				{
					m_elements.Enqueue(element);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Non-blocking: returns false at once when full.
		/// </summary>
		public virtual bool TryEnqueue(object element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			bool result = CheckCapacity();
			if (result)
			{
				lock (m_elements.SyncRoot)
				{
					m_elements.Enqueue(element);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
			}
			return result;
		}

		public int Capacity
		{
			get { return m_capacity; }
			set { m_capacity = value; }
		}

		/// <summary>
		/// Returns null when empty instead of waiting; the pulse wakes enqueuers waiting for space.
		/// </summary>
		public virtual object Dequeue()
		{
			object result = null;

			lock (m_elements.SyncRoot)
			{
				if (Count > 0)
				{
					result = m_elements.Dequeue();
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
			}

			return result;
		}

		/// <summary>
		/// Waits up to timeout milliseconds, or forever with Timeout.Infinite, and returns null if
		/// nothing arrived.
		/// </summary>
		public virtual object Dequeue(int timeout)
		{
			object result = null;

			lock (m_elements.SyncRoot)
			{
				if (Count > 0)
				{
					result = m_elements.Dequeue();
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
				else
				{
					bool lockObtained = WaitUntil(() => Count > 0, timeout);
					if (lockObtained)
					{
						result = m_elements.Dequeue();
						System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Takes every element present once at least one is available, waiting up to timeout;
		/// returns the empty array on timeout.
		/// </summary>
		public virtual object[] DequeueAll(int timeout)
		{
			object[] result = EmptyArray;

			lock (m_elements.SyncRoot)
			{
				if (Count > 0)
				{
					result = RetrieveElements(Count);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
				else
				{
					bool lockObtained = WaitUntil(() => Count > 0, timeout);
					if (lockObtained)
					{
						result = RetrieveElements(Count);
						System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
					}
				}
			}

			return result;
		}

		public virtual object[] DequeueAll()
		{
			object[] result = EmptyArray;

			lock (m_elements.SyncRoot)
			{
				if (Count > 0)
				{
					result = RetrieveElements(Count);
					System.Threading.Monitor.PulseAll(m_elements.SyncRoot);
				}
			}

			return result;
		}

		public int Count
		{
			get { return m_elements.Count; }
		}

		public virtual object Peek()
		{
			object result = null;

			lock (m_elements.SyncRoot)
			{
				if (Count > 0)
				{
					result = m_elements.Peek();
				}
			}

			return result;
		}

		/// <summary>
		/// With capacity 10, peak limit 15 and interval 5000, an 11th to 15th element is accepted
		/// only while no more than 5000 ms have passed since the last set or reset; after that the
		/// limit is 10 again. Without a watchdog a full queue always refuses.
		/// </summary>
		private bool CheckCapacity()
		{
			if (m_capacity < 0)
			{
				return true;
			}
			if (m_elements.Count < m_capacity)
			{
				return true;
			}
			lock (_syncObject)
			{
				if (_watchDogTimer == null)
				{
					return false;
				}
				if (_watchDogTimer.ElapsedMilliseconds > _interval)
				{
					return false;
				}
			}
			if (m_elements.Count < _peakLimit)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called with the element lock held. Every waiter is woken on each change, so one whose
		/// condition still fails waits again until the timeout has elapsed.
		/// </summary>
		private bool WaitUntil(Func<bool> condition, int timeout)
		{
			int start = Environment.TickCount;
			int left = timeout;
			while (!condition())
			{
				if (!System.Threading.Monitor.Wait(m_elements.SyncRoot, left))
				{
					// One last check after the timeout catches a change that arrived as the wait
					// expired.
					return condition();
				}
				if (timeout != System.Threading.Timeout.Infinite)
				{
					// Recomputes the remaining wait from the start: with timeout 1000 and a wake
					// at 300 ms whose condition still fails, the next wait is 700 ms; once it
					// reaches 0 the next Wait returns false at once.
					left = Math.Max(0, timeout - (Environment.TickCount - start));
				}
			}
			return true;
		}

		/// <summary>
		/// The caller holds the element lock and passes the current Count, so exactly that many
		/// elements are dequeued, in FIFO order.
		/// </summary>
		object[] RetrieveElements(int count)
		{
			object[] result = new object[count];

			for (int i = 0; i < count; i++)
			{
				result[i] = m_elements.Dequeue();
			}

			return result;
		}
	}
}
