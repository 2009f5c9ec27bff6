using System;
using System.Threading;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.ApplicationBlocks.Commons.Broker
{
  /// <summary>
  /// Broker of protocol messages: once activated, a background thread takes each message the
  /// receiver gives and publishes it to the subscribers.
  /// </summary>
  public class EventBrokerService : BrokerService<IMessage>
  {
    private readonly IMessageReceiver receiver;
    private volatile bool active;
    private Thread thread;

    public EventBrokerService(IMessageReceiver receiver)
    {
      if (receiver == null) throw new ArgumentNullException("receiver");
      this.receiver = receiver;
    }

    public bool IsActive { get { return active; } }

    public void Activate()
    {
      lock (this)
      {
        if (active) return;
        active = true;
        thread = new Thread(Pump) { IsBackground = true, Name = "EventBrokerService" };
        thread.Start();
      }
    }

    public void Deactivate()
    {
      Thread t;
      lock (this) { active = false; t = thread; thread = null; }
      if (t != null && t != Thread.CurrentThread) t.Join(TimeSpan.FromSeconds(2));
    }

    private void Pump()
    {
      while (active)
      {
        IMessage message;
        try { message = receiver.Receive(TimeSpan.FromMilliseconds(200)); }
        catch (Exception e) { Logger.Error("Receive failed", e); Thread.Sleep(200); continue; }
        if (message != null && active) Publish(message);
      }
    }

    public override void Dispose()
    {
      Deactivate();
      base.Dispose();
    }
  }

  /// <summary>
  /// Makes the brokers of this block.
  /// </summary>
  public static class BrokerServiceFactory
  {
    /// <summary>
    /// An event broker over the receiver, already active.
    /// </summary>
    public static EventBrokerService CreateEventBroker(IMessageReceiver receiver)
    {
      var broker = new EventBrokerService(receiver);
      broker.Activate();
      return broker;
    }
  }
}
