using System;
using System.Threading;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection.Timer
{
  /// <summary>
  /// Work run by the scheduler when its time comes.
  /// </summary>
  public interface ITimerAction
  {
    void OnTimer();
  }

  /// <summary>
  /// Handle of a scheduled action; cancelling it stops any further run.
  /// </summary>
  public interface ITimerActionTicket
  {
    void Cancel();
  }

  /// <summary>
  /// Runs actions once after a delay, or after a delay and then every period (milliseconds).
  /// </summary>
  public interface IScheduler
  {
    ITimerActionTicket Schedule(long delay, ITimerAction action);
    ITimerActionTicket Schedule(long delay, long period, ITimerAction action);
  }

  /// <summary>
  /// Gives the process-wide scheduler.
  /// </summary>
  public static class TimerFactory
  {
    private static readonly IScheduler scheduler = new ThreadPoolScheduler();

    public static IScheduler Scheduler
    {
      get { return scheduler; }
    }

    /// <summary>
    /// Runs the actions on pool threads; an action that throws is logged and does not stop the
    /// scheduler.
    /// </summary>
    private sealed class ThreadPoolScheduler : AbstractLogEnabled, IScheduler
    {
      public ITimerActionTicket Schedule(long delay, ITimerAction action)
      {
        return new Ticket(this, action, delay, Timeout.Infinite);
      }

      public ITimerActionTicket Schedule(long delay, long period, ITimerAction action)
      {
        return new Ticket(this, action, delay, period);
      }

      private void Run(ITimerAction action)
      {
        try
        {
          action.OnTimer();
        }
        catch (Exception e)
        {
          if (Logger.IsErrorEnabled)
          {
            Logger.Error("Timer action has failed", e);
          }
        }
      }

      /// <summary>
      /// Live tickets are held here so that their timers are not collected before they fire.
      /// </summary>
      private sealed class Ticket : ITimerActionTicket
      {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Ticket, bool> live =
          new System.Collections.Concurrent.ConcurrentDictionary<Ticket, bool>();

        private System.Threading.Timer timer;
        private volatile bool cancelled;

        public Ticket(ThreadPoolScheduler owner, ITimerAction action, long delay, long period)
        {
          live[this] = true;
          bool once = period <= 0;
          lock (this)
          {
            timer = new System.Threading.Timer(state =>
            {
              if (cancelled)
              {
                return;
              }
              if (once)
              {
                Cancel();
              }
              owner.Run(action);
            }, null, Math.Max(0, delay), once ? Timeout.Infinite : period);
          }
        }

        public void Cancel()
        {
          cancelled = true;
          bool removed;
          live.TryRemove(this, out removed);
          lock (this)
          {
            timer.Dispose();
          }
        }
      }
    }
  }
}
