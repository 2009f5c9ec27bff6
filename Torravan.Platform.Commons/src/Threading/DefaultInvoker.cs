/*
 * Provides asynchronous invokers. DefaultInvoker forwards each call to
 * ThreadingUtility.AsyncInvoke. InvokerFactory shares invokers by name through a reference-counted
 * registry. NamedInvoker creates an invoker on the first request for a name: a
 * MultithreadedInvoker if the name is listed in the InvokerFactory.MultithreadedInvokers custom
 * option, otherwise a SingleThreadInvoker. It then counts every request. Each NamedInvoker call
 * should be matched by one ReleaseInvoker call. When the count reaches zero the entry is removed
 * and the invoker is disposed if it is IDisposable.
 */
using System;
using System.Collections;
using System.Threading;
using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Threading;

namespace Torravan.Platform.Commons.Threading
{
  public class DefaultInvoker : AbstractLogEnabled, IAsyncInvoker
  {
    public static readonly DefaultInvoker InvokerSingleton = new DefaultInvoker();

    public void Invoke(EventHandler handler, object sender, EventArgs args)
    {
      ThreadingUtility.AsyncInvoke(handler, sender, args);
    }

    public void Invoke(Delegate d, params object[] args)
    {
      ThreadingUtility.AsyncInvoke(d, args);
    }

    public void Invoke(WaitCallback callback, object state)
    {
      ThreadingUtility.AsyncInvoke(callback, state);
    }
  }

  public static class InvokerFactory
  {
    /// <summary>
    /// The count has no synchronization of its own and is only changed inside the InvokerFactory
    /// lock.
    /// </summary>
    private class RegistryEntry
    {
      private int usageCount;
      private IAsyncInvoker invoker;

      public RegistryEntry(IAsyncInvoker invoker)
      {
        this.invoker = invoker;
      }

      public int IncUsage()
      {
        return usageCount = usageCount + 1;
      }

      public int DecUsage()
      {
        return usageCount = usageCount - 1;
      }

      public IAsyncInvoker Invoker
      {
        get { return invoker; }
      }
    }

    private static readonly Hashtable registry = new Hashtable();

    public static IAsyncInvoker NamedInvoker(string name)
    {
      return NamedInvoker(name, -1, null);
    }

    public static IAsyncInvoker NamedInvoker(string name, ILogger log)
    {
      return NamedInvoker(name, -1, log);
    }

    /// <summary>
    /// capacity and log are used only when the entry is created; later calls for the same name get
    /// the existing invoker whatever they pass. Registry keys are compared case-sensitively.
    /// </summary>
    public static IAsyncInvoker NamedInvoker(string name, int capacity, ILogger log)
    {
      lock (typeof(InvokerFactory))
      {
        var entry = (RegistryEntry)registry[name];
        if (entry == null)
        {
          IAsyncInvoker newInvoker = CreateMultithreadedInvoker(name, log);

          if (newInvoker == null)
          {
            // A capacity of zero or less, such as the -1 passed by the shorter overloads, selects
            // the constructor without a capacity.
            newInvoker = (capacity <= 0) ? new SingleThreadInvoker(name, log) : new SingleThreadInvoker(name, capacity, log);
          }

          entry = new RegistryEntry(newInvoker);
          registry[name] = entry;
        }

        entry.IncUsage();
        return entry.Invoker;
      }
    }

    private static IAsyncInvoker CreateMultithreadedInvoker(string name, ILogger logger)
    {
      var options = PsdkCustomization.CustomOption("InvokerFactory.MultithreadedInvokers", null);
      if (string.IsNullOrEmpty(options)) return null;

      // Entries are compared whole and case-insensitively. With the option "a, b", the name "A"
      // matches, but "b" does not, because the second entry keeps its leading space.
      var invokers = options.Split(',');
      foreach (var invoker in invokers)
      {
        if (invoker.ToLower().Equals(name.ToLower()))
          return new MultithreadedInvoker(name, logger);
      }

      return null;
    }

    public static void ReleaseInvoker(string name)
    {
      IDisposable disposableInvoker = null;
      lock (typeof(InvokerFactory))
      {
        var entry = (RegistryEntry)registry[name];
        if (entry != null && entry.DecUsage() <= 0)
        {
          disposableInvoker = entry.Invoker as IDisposable;
          registry.Remove(name);
        }
      }

      // Dispose runs after the lock is released, so a slow disposal does not block the factory. A
      // name that is not registered is ignored.
      if (disposableInvoker != null)
        disposableInvoker.Dispose();
    }
  }
}
