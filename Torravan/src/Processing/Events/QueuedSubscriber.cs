/*
 * Event subscriber that stores each element passed to Process in an unbounded BlockedQueue for
 * consumers to pull later. The parameterless Dequeue and DequeueAll block until something arrives,
 * while the timed overloads give up after the timeout. Filter is a TypeFilter when built from a
 * Type, the given criteria, or null from the parameterless constructor.
 */
using System;

namespace Torravan.Processing.Events
{
	[Obsolete]
	public class QueuedSubscriber : IEventSubscriber, ISource
	{
		readonly BlockedQueue m_queue = new BlockedQueue();
		readonly ICriteria m_filter;

		public QueuedSubscriber()
		{
		}

		public QueuedSubscriber(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			m_filter = new TypeFilter(type);
		}

		public QueuedSubscriber(ICriteria filter)
		{
			m_filter = filter;
		}

		public ICriteria Filter
		{
			get { return m_filter; }
		}

		public virtual void Process(object element)
		{
			m_queue.Enqueue(element);
		}

		public object[] DequeueAll()
		{
			return m_queue.DequeueAll();
		}

		public object[] DequeueAll(int timeout)
		{
			return m_queue.DequeueAll(timeout);
		}

		public object Dequeue()
		{
			return m_queue.Dequeue();
		}

		public object Dequeue(int timeout)
		{
			return m_queue.Dequeue(timeout);
		}

		public object Peek()
		{
			return m_queue.Peek();
		}

		public int Count
		{
			get { return m_queue.Count; }
		}
	}
}
