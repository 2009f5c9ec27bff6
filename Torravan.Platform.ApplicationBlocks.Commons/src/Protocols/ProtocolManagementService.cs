/*
 * Builds client channels from configurations and keeps them by name, adding a warm standby service
 * for those configured for one. Every channel hands its received messages to one SharedReceiver.
 * Each channel's Opened and Closed events come back here and are raised again as ProtocolOpened
 * and ProtocolClosed, with the channel as the argument. The first time a channel opens, its
 * standby service, if it has one, starts monitoring. The lock on protocols also guards standbys
 * and monitored, so the three collections change together.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.WarmStandby;

namespace Torravan.Platform.ApplicationBlocks.Commons.Protocols
{
  /// <summary>
  /// The protocol that opened or closed.
  /// </summary>
  public class ProtocolEventArgs : EventArgs
  {
    public ProtocolEventArgs(IProtocol protocol) { Protocol = protocol; }
    public IProtocol Protocol { get; private set; }
  }

  /// <summary>
  /// Keeps protocols by name, made from their configurations; all of them deliver the messages
  /// they receive to one shared receiver, and their opening and closing are reported here.
  /// </summary>
  public class ProtocolManagementService : AbstractLogEnabled, IDisposable
  {
    private readonly Dictionary<string, ClientChannel> protocols = new Dictionary<string, ClientChannel>();
    private readonly SharedReceiver receiver = new SharedReceiver();
    private readonly Dictionary<string, WarmStandbyService> standbys = new Dictionary<string, WarmStandbyService>();
    private readonly HashSet<IProtocol> monitored = new HashSet<IProtocol>();

    private class SharedReceiver : QueueMessageReceiver, IMessageReceiver
    {
      /// <summary>
      /// All registered channels share this one receiver; 1000 is passed to QueueMessageReceiver as
      /// it is.
      /// </summary>
      public SharedReceiver() : base(1000) { }
    }

    public event EventHandler<ProtocolEventArgs> ProtocolOpened;
    public event EventHandler<ProtocolEventArgs> ProtocolClosed;

    /// <summary>
    /// Where the registered protocols put the messages they receive.
    /// </summary>
    public IMessageReceiver Receiver { get { return receiver; } }

    public IProtocol this[string name]
    {
      // A null name returns null instead of reaching the dictionary, which rejects null keys.
      get { lock (protocols) { ClientChannel p; return name != null && protocols.TryGetValue(name, out p) ? p : null; } }
    }

    public IProtocol Register(ProtocolConfiguration configuration)
    {
      if (configuration == null) throw new ArgumentNullException("configuration");
      lock (protocols)
      {
        // The name is checked before Build, so a duplicate name builds nothing. A null name throws
        // ArgumentNullException from the dictionary.
        if (protocols.ContainsKey(configuration.Name))
          throw new ArgumentException("Protocol " + configuration.Name + " is already registered");
        var protocol = configuration.Build();
        if (IsLoggerInitialized) protocol.EnableLogging(Logger.CreateChildLogger(configuration.Name));
        protocol.SetReceiver(receiver);
        protocol.Opened += OnOpened;
        protocol.Closed += OnClosed;
        protocols.Add(configuration.Name, protocol);
        if (configuration.FaultTolerance == FaultToleranceMode.WarmStandby)
        {
          // Switches to WarmStandbyUri and back once the protocol has opened (see OnOpened).
          var standby = new WarmStandbyService(protocol);
          if (IsLoggerInitialized) standby.EnableLogging(Logger.CreateChildLogger(configuration.Name + ".WarmStandby"));
          var uri = configuration.WarmStandbyUri;
          // The backup endpoint copies the primary endpoint's configuration and takes only the
          // host and port from WarmStandbyUri. Without that URI the backup is null.
          var backup = uri == null ? null : new Endpoint(configuration.Name, uri.Host, uri.Port, protocol.Endpoint.GetConfiguration());
          // A timeout or attempt count left unset defaults to 10000 or 1.
          standby.ApplyConfiguration(new WarmStandbyConfiguration(protocol.Endpoint, backup)
          {
            Timeout = configuration.WarmStandbyTimeout ?? 10000,
            Attempts = configuration.WarmStandbyAttempts ?? 1
          });
          standbys.Add(configuration.Name, standby);
        }
        return protocol;
      }
    }

    public void Unregister(string name)
    {
      ClientChannel protocol;
      lock (protocols)
      {
        // An unknown or null name returns quietly.
        if (name == null || !protocols.TryGetValue(name, out protocol)) return;
        protocols.Remove(name);
        standbys.Remove(name);
        monitored.Remove(protocol);
      }
      // The handlers are removed before Close, so closing here raises no ProtocolClosed. Closing
      // and disposing happen outside the lock.
      protocol.Opened -= OnOpened;
      protocol.Closed -= OnClosed;
      if (protocol.State != ChannelState.Closed) protocol.Close();
      protocol.Dispose();
    }

    /// <summary>
    /// The warm standby service of a protocol registered with FaultToleranceMode.WarmStandby,
    /// else null.
    /// </summary>
    public WarmStandbyService GetWarmStandbyService(string name)
    {
      lock (protocols) { WarmStandbyService standby; return name != null && standbys.TryGetValue(name, out standby) ? standby : null; }
    }

    private void OnOpened(object sender, EventArgs e)
    {
      WarmStandbyService standby = null;
      lock (protocols)
      {
        // monitored.Add succeeds only on a channel's first open, so StartMonitoring runs at most
        // once per registered channel, outside the lock. Later openings only raise ProtocolOpened.
        foreach (var pair in protocols)
          if (pair.Value == sender && monitored.Add(pair.Value)) standbys.TryGetValue(pair.Key, out standby);
      }
      if (standby != null) standby.StartMonitoring();
      // Copying the event to a local first means a handler removed on another thread between the
      // check and the call cannot cause a NullReferenceException.
      var handler = ProtocolOpened;
      if (handler != null) handler(this, new ProtocolEventArgs((IProtocol)sender));
    }

    private void OnClosed(object sender, EventArgs e)
    {
      var handler = ProtocolClosed;
      if (handler != null) handler(this, new ProtocolEventArgs((IProtocol)sender));
    }

    public void Dispose()
    {
      string[] names;
      // The names are copied first because Unregister removes entries, which a running enumeration
      // of the dictionary would not allow, and because Unregister takes the lock itself.
      lock (protocols) { names = new string[protocols.Count]; protocols.Keys.CopyTo(names, 0); }
      foreach (var name in names) Unregister(name);
      // Runs only after every channel has been unregistered.
      receiver.ReleaseReceivers();
    }
  }
}
