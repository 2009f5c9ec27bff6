// Stub of the composite framework's event aggregator (Microsoft.Practices.Composite.Events and
// .Wpf.Events): one event object per event type, subscriptions with a token, thread option,
// filter and a weak or strong reference to the subscriber.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Composite.Events
{
  public interface IEventAggregator
  {
    TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
  }

  public class SubscriptionToken
  {
  }

  /// <summary>Holds the subscriptions of one event; publishing runs each live one with the payload.</summary>
  public abstract class EventBase
  {
    readonly List<AggregatedSubscription> subscriptions = new List<AggregatedSubscription>();

    /// <summary>Context of the UI thread, used by ThreadOption.UIThread; without one the
    /// subscriber runs on the publisher's thread.</summary>
    public SynchronizationContext SynchronizationContext { get; set; }

    internal SubscriptionToken Add(AggregatedSubscription subscription)
    {
      lock (subscriptions) subscriptions.Add(subscription);
      return subscription.Token;
    }

    internal void Remove(Func<AggregatedSubscription, bool> match)
    {
      lock (subscriptions) subscriptions.RemoveAll(s => match(s));
    }

    internal void Publish(object payload)
    {
      List<Action> actions;
      lock (subscriptions)
      {
        subscriptions.RemoveAll(s => !s.Alive);
        actions = subscriptions.Select(s => s.Prepare(payload)).Where(a => a != null).ToList();
      }
      foreach (var action in actions) action();
    }

    public virtual void Unsubscribe(SubscriptionToken token)
    {
      Remove(s => s.Token == token);
    }
  }

  /// <summary>One subscriber: its method, target (kept strongly or weakly), filter and thread.</summary>
  sealed class AggregatedSubscription
  {
    readonly MethodInfo method;
    readonly Type delegateType;
    readonly Action<Delegate, object> invoke;
    readonly object strongTarget;
    readonly WeakReference weakTarget;
    readonly Func<object, bool> filter;
    readonly SynchronizationContext context;
    internal readonly SubscriptionToken Token = new SubscriptionToken();

    internal AggregatedSubscription(Delegate action, Action<Delegate, object> invoke, bool keepSubscriberReferenceAlive, Func<object, bool> filter, SynchronizationContext context)
    {
      method = action.Method;
      delegateType = action.GetType();
      this.invoke = invoke;
      if (keepSubscriberReferenceAlive || action.Target == null) strongTarget = action.Target;
      else weakTarget = new WeakReference(action.Target);
      this.filter = filter;
      this.context = context;
    }

    internal bool Alive { get { return weakTarget == null || weakTarget.IsAlive; } }

    internal bool Matches(Delegate action)
    {
      return action.Method == method && ReferenceEquals(action.Target, weakTarget == null ? strongTarget : weakTarget.Target);
    }

    internal Action Prepare(object payload)
    {
      var target = weakTarget == null ? strongTarget : weakTarget.Target;
      if (weakTarget != null && target == null) return null;
      var action = Delegate.CreateDelegate(delegateType, target, method);
      return () =>
      {
        if (filter != null && !filter(payload)) return;
        if (context == null) invoke(action, payload);
        else context.Post(_ => invoke(action, payload), null);
      };
    }
  }
}

namespace Microsoft.Practices.Composite.Wpf.Events
{
  /// <summary>
  /// Prism's ThreadOption also has BackgroundThread, which runs the subscriber on a thread-pool
  /// thread. This stub has only these two options.
  /// </summary>
  public enum ThreadOption
  {
    PublisherThread,
    UIThread
  }

  /// <summary>Creates each event type once; events made here take the synchronization context of
  /// the thread that created the aggregator as their UI thread.</summary>
  public class EventAggregator : Microsoft.Practices.Composite.Events.IEventAggregator
  {
    readonly Dictionary<Type, Microsoft.Practices.Composite.Events.EventBase> events = new Dictionary<Type, Microsoft.Practices.Composite.Events.EventBase>();
    readonly SynchronizationContext uiContext = SynchronizationContext.Current;

    public TEventType GetEvent<TEventType>() where TEventType : Microsoft.Practices.Composite.Events.EventBase, new()
    {
      lock (events)
      {
        Microsoft.Practices.Composite.Events.EventBase e;
        if (!events.TryGetValue(typeof(TEventType), out e))
        {
          e = new TEventType { SynchronizationContext = uiContext };
          events[typeof(TEventType)] = e;
        }
        return (TEventType)e;
      }
    }
  }

  public class CompositeWpfEvent<TPayload> : Microsoft.Practices.Composite.Events.EventBase
  {
    public Microsoft.Practices.Composite.Events.SubscriptionToken Subscribe(Action<TPayload> action)
    {
      return Subscribe(action, ThreadOption.PublisherThread, false, null);
    }

    public Microsoft.Practices.Composite.Events.SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
    {
      return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
    }

    public Microsoft.Practices.Composite.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
    {
      return Subscribe(action, threadOption, false, null);
    }

    public Microsoft.Practices.Composite.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
    {
      return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
    }

    public virtual Microsoft.Practices.Composite.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
    {
      if (action == null) throw new ArgumentNullException("action");
      // Here the filter is always held strongly, even when the subscriber is held weakly. Prism
      // holds the filter by the same weak or strong reference as the action.
      return Add(new Microsoft.Practices.Composite.Events.AggregatedSubscription(action, (d, p) => ((Action<TPayload>)d)((TPayload)p), keepSubscriberReferenceAlive,
        filter == null ? (Func<object, bool>)null : p => filter((TPayload)p),
        threadOption == ThreadOption.UIThread ? SynchronizationContext : null));
    }

    public virtual void Publish(TPayload payload)
    {
      base.Publish(payload);
    }

    public virtual void Unsubscribe(Action<TPayload> subscriber)
    {
      Remove(s => s.Matches(subscriber));
    }
  }
}

namespace Microsoft.Practices.Composite.Presentation.Events
{
  /// <summary>The later name of CompositeWpfEvent.</summary>
  public class CompositePresentationEvent<TPayload> : Microsoft.Practices.Composite.Wpf.Events.CompositeWpfEvent<TPayload>
  {
  }
}
