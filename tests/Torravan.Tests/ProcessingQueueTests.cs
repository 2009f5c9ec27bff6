/*
 * Tests blocking queues and queued subscribers. Filters pick which subscribers get an element, a
 * bounded queue refuses or waits on inserts when full, and blocked consumers are woken as elements
 * arrive. Threads play producers and consumers, and tests wait until a thread has blocked before
 * acting, so the blocking path is what gets exercised.
 */
using System;
using System.Threading;
using Torravan.Processing;
using Torravan.Processing.Events;
using Xunit;

#pragma warning disable 0618
namespace Torravan.Tests
{
	public class ProcessingQueueTests
	{
		[Fact]
		public void SubscribersGetTheElementsTheirFilterAccepts()
		{
			IEventSubscriber[] subscribers =
			{
				new QueuedSubscriber(typeof(string)),
				new QueuedSubscriber(new TextFilter("42")),
				new QueuedSubscriber()
			};
			object received = null;
			// This consumer blocks until the string-typed subscriber gets an element, which
			// happens only when "hello" is processed.
			var consumer = new Thread(() => received = ((ISource)subscribers[0]).Dequeue());
			consumer.IsBackground = true;
			consumer.Start();

			// A subscriber gets an element only when it has no filter or its filter accepts it, so
			// 42 reaches the text-filter subscriber but not the string-type one.
			foreach (object element in new object[] { 42, "hello" })
				foreach (var subscriber in subscribers)
					if (subscriber.Filter == null || subscriber.Filter.Evaluate(element))
						subscriber.Process(element);

			Assert.True(consumer.Join(5000));
			Assert.Equal("hello", received);
			Assert.Equal(new object[] { 42 }, ((ISource)subscribers[1]).DequeueAll(0));
			Assert.Equal(new object[] { 42, "hello" }, ((ISource)subscribers[2]).DequeueAll(0));
		}

		[Fact]
		public void FullQueueRefusesElements()
		{
			// With capacity 1, a second Enqueue throws, and TryEnqueue with a timeout returns
			// false instead.
			var queue = new DefaultQueue(1);
			queue.Enqueue("a");
			Assert.Throws<ProcessingException>(() => queue.Enqueue("b"));
			Assert.False(queue.TryEnqueue("b", 10));
			Assert.Equal("a", queue.Dequeue());
			Assert.True(queue.TryEnqueue("b"));
		}

		[Fact]
		public void ZeroCapacityIsRejected()
		{
			Assert.Throws<ArgumentException>(() => new DefaultQueue(0));
		}

		/// <summary>
		/// Polls until the thread is in a wait state, so the main thread acts only after the other
		/// thread has blocked in the queue.
		/// </summary>
		private static void WaitUntilBlocked(Thread thread)
		{
			while ((thread.ThreadState & ThreadState.WaitSleepJoin) == 0)
				Thread.Sleep(10);
		}

		[Fact]
		public void ATimedInsertIntoAFullQueueSucceedsOnceAnElementIsTaken()
		{
			var queue = new DefaultQueue(1);
			queue.Enqueue("a");
			Exception failure = null;
			var producer = new Thread(() =>
			{
				try { queue.Enqueue("b", 30000); }
				catch (Exception e) { failure = e; }
			});
			producer.IsBackground = true;
			producer.Start();
			WaitUntilBlocked(producer);

			Assert.Equal("a", queue.Dequeue());
			producer.Join();
			Assert.Null(failure);
			Assert.Equal("b", queue.Dequeue());
		}

		[Fact]
		public void EveryWaitingConsumerGetsAnElementOfABatchOrALaterOne()
		{
			var queue = new BlockedQueue();
			var received = new object[3];
			var consumers = new Thread[3];
			for (int i = 0; i < consumers.Length; i++)
			{
				int index = i;
				consumers[i] = new Thread(() => received[index] = queue.Dequeue());
				consumers[i].IsBackground = true;
				consumers[i].Start();
				WaitUntilBlocked(consumers[i]);
			}

			queue.Enqueue(new object[] { 1, 2 });
			queue.Enqueue(3);

			foreach (var consumer in consumers)
				Assert.True(consumer.Join(5000));
			// Consumers finish in any order, so the results are sorted before comparing; all three
			// are ints, so they compare directly.
			Array.Sort(received);
			Assert.Equal(new object[] { 1, 2, 3 }, received);
		}
	}
}
