/*
 * Checks that a named invoker is shared by name, runs queued callbacks in the order given, and
 * keeps working until it has been released as often as it was obtained.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torravan.Platform.Commons.Threading;
using Xunit;

namespace Torravan.Platform.Commons.Tests
{
  public class InvokerTests
  {
    [Fact]
    public void NamedInvokerRunsTasksInOrderUntilReleased()
    {
      var name = "test-" + Guid.NewGuid();
      var invoker = InvokerFactory.NamedInvoker(name);
      Assert.Same(invoker, InvokerFactory.NamedInvoker(name));

      var seen = new List<int>();
      var done = new ManualResetEvent(false);
      for (int i = 0; i < 5; i++)
        invoker.Invoke(new WaitCallback(state => seen.Add((int)state)), i);
      invoker.Invoke(new Action(() => done.Set()));

      Assert.True(done.WaitOne(5000));
      Assert.Equal(new[] { 0, 1, 2, 3, 4 }, seen);

      // NamedInvoker ran twice for this name, so one release leaves it working and the second
      // makes Invoke throw.
      InvokerFactory.ReleaseInvoker(name);
      invoker.Invoke(new Action(() => { }));
      InvokerFactory.ReleaseInvoker(name);
      Assert.Throws<InvalidOperationException>(() => invoker.Invoke(new Action(() => { })));
    }
  }
}
