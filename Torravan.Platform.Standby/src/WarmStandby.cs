using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Standby
{
  /// <summary>
  /// The endpoints a warm standby tries, in their order, and how long it waits between rounds.
  /// </summary>
  public class WarmStandbyConfiguration
  {
    public WarmStandbyConfiguration(params Endpoint[] endpoints)
    {
      Endpoints = new List<Endpoint>(endpoints);
      RetryDelay = new[] { 10000 };
    }

    public IList<Endpoint> Endpoints { get; private set; }

    /// <summary>
    /// Milliseconds to wait after each failed round: the first for the first round and so on,
    /// the last one for every later round.
    /// </summary>
    public int[] RetryDelay { get; set; }

    /// <summary>
    /// At most this many milliseconds are added at random to each wait, so that clients do not
    /// all come back at once.
    /// </summary>
    public int ReconnectionRandomDelayRange { get; set; }

    public int GetRetryDelay(int round)
    {
      return RetryDelay[Math.Min(round, RetryDelay.Length - 1)];
    }

    public void SetRetryDelay(int[] delays)
    {
      RetryDelay = delays;
    }
  }

  /// <summary>
  /// Tells which round of tries over all endpoints failed (0 for the first).
  /// </summary>
  public class WSAllTriedUnsuccessfullyEvent : EventArgs
  {
    public WSAllTriedUnsuccessfullyEvent(int retryNumber)
    {
      RetryNumber = retryNumber;
    }

    public int RetryNumber { get; private set; }
  }

  /// <summary>
  /// Keeps a channel open on one of its endpoints: once restoring, it opens the channel on each
  /// endpoint in turn until one opens, and when the open channel is lost (closed with a cause,
  /// not on purpose) it goes on with the next endpoint, the backup of the one that was lost,
  /// waiting the retry delay after every round that opened none. Close stops it and closes the
  /// channel.
  /// </summary>
  public class WarmStandby : AbstractLogEnabled
  {
    private readonly string name;
    private readonly ClientChannel channel;
    private readonly object sync = new object();
    private CancellationTokenSource restoring;
    private int next;
    private int looping;
    private readonly ManualResetEventSlim closedSeen = new ManualResetEventSlim();

    public WarmStandby(string name, ClientChannel channel, params Endpoint[] endpoints)
    {
      this.name = name;
      this.channel = channel;
      Configuration = new WarmStandbyConfiguration(endpoints);
      channel.Closed += OnChannelClosed;
    }

    public WarmStandbyConfiguration Configuration { get; private set; }

    public event EventHandler ChannelOpened;

    public event EventHandler ChannelDisconnected;

    public event EventHandler AllEndpointsTriedUnsuccessfully;

    /// <summary>
    /// Opens the channel if it is not open, and reopens it whenever it is lost, until Close.
    /// </summary>
    public void AutoRestore()
    {
      CancellationTokenSource token;
      lock (sync)
      {
        if (restoring != null) return;
        restoring = token = new CancellationTokenSource();
      }
      if (channel.State != ChannelState.Opened) Restore(token);
    }

    public void Close()
    {
      lock (sync)
      {
        if (restoring != null) restoring.Cancel();
        restoring = null;
      }
      if (channel.State != ChannelState.Closed) channel.Close();
    }

    public IAsyncResult BeginClose(AsyncCallback callback, object state)
    {
      var task = Task.Factory.StartNew(s => Close(), state);
      if (callback != null) task.ContinueWith(t => callback(t));
      return task;
    }

    private void OnChannelClosed(object sender, EventArgs e)
    {
      closedSeen.Set();
      CancellationTokenSource token;
      lock (sync) token = restoring;
      var closed = e as ClosedEventArgs;
      if (closed == null || closed.Cause == null || token == null || token.IsCancellationRequested || looping != 0) return;
      Logger.InfoFormat("{0}: channel closed on {1}", name, channel.Endpoint);
      Raise(ChannelDisconnected, e);
      Restore(token);
    }

    private void Restore(CancellationTokenSource token)
    {
      if (Interlocked.CompareExchange(ref looping, 1, 0) != 0) return;
      Task.Factory.StartNew(() =>
      {
        var random = new Random();
        for (int round = 0; !token.IsCancellationRequested; round++)
        {
          Endpoint[] endpoints;
          lock (sync) endpoints = new List<Endpoint>(Configuration.Endpoints).ToArray();
          for (int i = 0; i < endpoints.Length && !token.IsCancellationRequested; i++)
          {
            int index = (next + i) % endpoints.Length;
            if (TryOpen(endpoints[index]))
            {
              next = (index + 1) % endpoints.Length;
              Interlocked.Exchange(ref looping, 0);
              if (token.IsCancellationRequested) channel.Close();
              else if (channel.State == ChannelState.Closed) Restore(token);
              return;
            }
          }
          Raise(AllEndpointsTriedUnsuccessfully, new WSAllTriedUnsuccessfullyEvent(round));
          token.Token.WaitHandle.WaitOne(Configuration.GetRetryDelay(round) + random.Next(Configuration.ReconnectionRandomDelayRange + 1));
        }
        Interlocked.Exchange(ref looping, 0);
      }, TaskCreationOptions.LongRunning);
    }

    private bool TryOpen(Endpoint endpoint)
    {
      try
      {
        Logger.InfoFormat("{0}: opening on {1}", name, endpoint);
        channel.Endpoint = endpoint;
        closedSeen.Reset();
        channel.Open();
        Raise(ChannelOpened, EventArgs.Empty);
        return true;
      }
      catch (Exception ex)
      {
        Logger.InfoFormat("{0}: could not open on {1}: {2}", name, endpoint, ex.Message);
        // The channel's Closed handlers (run on its invoker, before this one's) read why the open failed:
        // the round is told after them.
        closedSeen.Wait(1000);
        return false;
      }
    }

    private void Raise(EventHandler handler, EventArgs e)
    {
      if (handler != null) handler(this, e);
    }
  }
}
