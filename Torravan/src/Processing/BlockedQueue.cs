/*
 * Queue whose parameterless Dequeue and DequeueAll block until an element arrives, by passing
 * Timeout.Infinite to the timed base versions; the timed overloads simply forward.
 */
namespace Torravan.Processing
{
	public class BlockedQueue : DefaultQueue
	{
		public BlockedQueue()
		{
		}

		public BlockedQueue(int capacity)
			: base(capacity)
		{
		}

		public override object Dequeue()
		{
			return base.Dequeue(System.Threading.Timeout.Infinite);
		}

		public override object Dequeue(int timeout)
		{
			return base.Dequeue(timeout);
		}

		public override object[] DequeueAll()
		{
			return base.DequeueAll(System.Threading.Timeout.Infinite);
		}

		public override object[] DequeueAll(int timeout)
		{
			return base.DequeueAll(timeout);
		}
	}
}
