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
			var consumer = new Thread(() => received = ((ISource)subscribers[0]).Dequeue());
			consumer.IsBackground = true;
			consumer.Start();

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
	}
}
