/*
 * Reaches ConfigManager's nested AsyncDelegatePublisher by reflection, closed over object and
 * string, with a handler that counts concurrent entries. Each round releases eight spinning
 * threads together into Handle, joins them, then waits for the delivery count to catch up;
 * overlaps must stay zero throughout.
 */
using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Torravan.Desktop.Infrastructure.Tests
{
  public class ConfigChangePublisherTests
  {
    /// <summary>
    /// Change events handed in from several threads at the same moment are delivered one at a
    /// time, and none is left behind in the queue.
    /// </summary>
    [Fact]
    public void ChangeEventsFromManyThreadsAreAllDeliveredOneAtATime()
    {
      var publisherType = Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true)
        .GetNestedType("AsyncDelegatePublisher`2", BindingFlags.NonPublic).MakeGenericType(typeof(object), typeof(string));
      // Item is nested in the generic publisher, so it is closed over the same type arguments
      // again.
      var itemType = publisherType.GetNestedType("Item").MakeGenericType(typeof(object), typeof(string));
      var handle = publisherType.GetMethod("Handle");

      const int threads = 8, rounds = 60;
      int running = 0, overlaps = 0, delivered = 0;
      Action<object, string> handler = (sender, e) =>
      {
        // An entry while another delivery is still running counts as an overlap.
        if (Interlocked.Increment(ref running) > 1) Interlocked.Increment(ref overlaps);
        Thread.Sleep(1);
        Interlocked.Decrement(ref running);
        Interlocked.Increment(ref delivered);
      };
      var publisher = Activator.CreateInstance(publisherType, handler);

      for (int round = 0; round < rounds; round++)
      {
        int go = 0;
        var workers = new Thread[threads];
        for (int t = 0; t < threads; t++)
        {
          var item = Activator.CreateInstance(itemType, null, "change");
          workers[t] = new Thread(() => { while (Volatile.Read(ref go) == 0) { } handle.Invoke(publisher, new[] { item }); });
          workers[t].Start();
        }
        // Gives the workers time to reach their spin loop before they are released.
        Thread.Sleep(5);
        Volatile.Write(ref go, 1);
        foreach (var worker in workers) worker.Join();
        // Delivery may lag behind Handle's return, so the total is awaited; after round index 2 it
        // must reach 24.
        SpinWait.SpinUntil(() => Volatile.Read(ref delivered) == (round + 1) * threads, 5000);
        Assert.Equal((round + 1) * threads, Volatile.Read(ref delivered));
      }
      Assert.Equal(0, overlaps);
    }
  }
}
