/*
 * Channels over one protocol connection, plus the named request sets they hold. The Channel
 * constructor hooks the protocol's Opened, Closed, Error and Received events. A received message
 * goes first to raw subscribers, then through the non-Attach strategies until one returns false.
 * Send gives a request its reference, lists it as pending and offers it to the Attach strategies
 * before falling back to sending it on the protocol. Opening, closing and errors invoke the
 * channel's event and then publish the channel on its state broker. ProtocolManager keeps
 * SwitchMedia sets by name, and each set stamps its switch rule onto the requests it returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Standby;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// The enterprise protocols of a channel, by category.
  /// </summary>
  public class ProtocolManager : IProtocolManager
  {
    /// <summary>
    /// Keyed by name. Adding under an existing name replaces the earlier protocol.
    /// </summary>
    private readonly SafeIDictionary<string, IEnterpriseProtocol> protocols = new SafeIDictionary<string, IEnterpriseProtocol>();

    /// <summary>
    /// A null or unknown name yields null rather than an exception.
    /// </summary>
    public IEnterpriseProtocol this[string name] { get { IEnterpriseProtocol p; return name != null && protocols.TryGetValue(name, out p) ? p : null; } }
    public void Clear() { protocols.Clear(); }
    public bool ContainsKey(string key) { return protocols.ContainsKey(key); }
    public bool Remove(string key) { return protocols.Remove(key); }
    /// <summary>
    /// The SwitchMedia is built with a null rule, so requests fetched from it with the switch
    /// abstraction get a null SwitchPolicy.
    /// </summary>
    public void Add(string name, MediaType mediaType, IEnumerable<IProtocolRequest> listCommands) { Add(name, new SwitchMedia(name, mediaType, null).Add(listCommands)); }
    public void Add(string name, IEnterpriseProtocol protocol) { protocols[name] = protocol; }
    /// <summary>
    /// Enumerates a snapshot, so later adds and removes do not disturb a caller's loop.
    /// </summary>
    public IEnumerator<IEnterpriseProtocol> List() { return protocols.Values.ToList().GetEnumerator(); }
  }

  /// <summary>
  /// The requests of one protocol plug-in for a media, under the channel's switch rules.
  /// </summary>
  public class SwitchMedia : IEnterpriseProtocol
  {
    /// <summary>
    /// Every access locks on this list; readers get copies.
    /// </summary>
    private readonly List<IProtocolRequest> requests = new List<IProtocolRequest>();
    private readonly object rule;

    public SwitchMedia(string name, MediaType media, object rule)
    {
      Name = name;
      MediaSupport = media;
      this.rule = rule;
    }

    public string Name { get; private set; }
    public MediaType MediaSupport { get; private set; }
    public ICollection<IProtocolRequest> ListProtocols { get { lock (requests) return requests.ToArray(); } }

    public IEnterpriseProtocol Add(IEnumerable<IProtocolRequest> protocols)
    {
      // A null sequence adds nothing, and duplicates are kept.
      if (protocols != null) foreach (var p in protocols) Add(p);
      return this;
    }

    public IEnterpriseProtocol Add(IProtocolRequest protocol) { lock (requests) requests.Add(protocol); return this; }
    /// <summary>
    /// Removes only the first equal entry.
    /// </summary>
    public IEnterpriseProtocol Remove(IProtocolRequest protocol) { lock (requests) requests.Remove(protocol); return this; }

    public IProtocolRequest GetProtocolRequest(string name) { return GetProtocolRequest(name, true); }

    /// <summary>
    /// The request of that name; with the switch abstraction, it carries the channel's switch
    /// rules.
    /// </summary>
    public IProtocolRequest GetProtocolRequest(string name, bool enableSwitchAbstraction)
    {
      IProtocolRequest request;
      // Name match is exact and case-sensitive; the first match wins.
      lock (requests) request = requests.FirstOrDefault(r => r.Name == name);
      // The list holds the request object itself, so setting SwitchPolicy here also changes what
      // later callers see, even callers that pass false.
      if (request != null && enableSwitchAbstraction) request.SwitchPolicy = rule;
      return request;
    }
  }

  /// <summary>
  /// A named channel over one protocol. Requests sent on it go through its request strategies
  /// (which send them) and wait in its request list; the messages it receives go to its raw
  /// subscribers, then through its other strategies, which publish them as request envelopes.
  /// Its opening and closing are published as the channel itself.
  /// </summary>
  [Serializable]
  public class Channel : IClientChannel, IBrokerSubscriber<IEnvelope<IRequest>>, IPublishable<IEnvelope<IRequest>>, IBrokerSubscriber<IClientChannel>
  {
    /// <summary>
    /// Carries the request envelopes that the strategies publish for the channel's subscribers.
    /// </summary>
    private readonly BrokerHost<IEnvelope<IRequest>> broker;
    /// <summary>
    /// Publishes the channel itself each time it opens, closes, errs or switches over.
    /// </summary>
    private readonly BrokerHost<IClientChannel> stateBroker;
    /// <summary>
    /// Publishes every received message before any strategy runs.
    /// </summary>
    private readonly BrokerHost<IMessage> rawBroker;
    private readonly RequestManager requests;
    private readonly object rule;
    /// <summary>
    /// When a manager is given, Dispose leaves the protocol open.
    /// </summary>
    private ProtocolManagementService manager;
    /// <summary>
    /// Not serialized, so a channel restored from a stream behaves as one without warm standby.
    /// </summary>
    [NonSerialized]
    private readonly WarmStandby standby;

    public Channel(string name, IProtocol protocol, object protocolRule, ProtocolManagementService manager)
      : this(name, null, protocol, protocolRule)
    {
      this.manager = manager;
    }

    /// <summary>
    /// A channel the warm standby keeps open on its endpoints: opening starts it, and it reports
    /// each open (ChannelOpened) and each round that opened none (AllEndpointsTriedUnsuccessfully).
    /// </summary>
    public Channel(string name, IProtocol protocol, WarmStandby standby, object protocolRule)
      : this(name, null, protocol, protocolRule)
    {
      this.standby = standby;
      // The endpoint is read when the event fires. These two events are raised without publishing
      // on the state broker.
      standby.ChannelOpened += (sender, e) => Raise(ChannelOpened, new WSOpenedEventArgs(Protocol.Endpoint));
      // The event argument is cast to WSAllTriedUnsuccessfullyEvent to read its retry count.
      standby.AllEndpointsTriedUnsuccessfully += (sender, e) =>
        Raise(AllEndpointsTriedUnsuccessfully, new WSAllTriedUnsuccessfullyEventArgs(((WSAllTriedUnsuccessfullyEvent)e).RetryNumber));
    }

    public Channel(string name, IProtocolConfiguration configuration, IProtocol protocol, object protocolRule)
    {
      Name = name;
      // A fresh GUID for each instance, so two channels with the same Name still differ;
      // ShallowCopy keeps it.
      FQName = Guid.NewGuid().ToString();
      Protocol = protocol;
      rule = protocolRule;
      EnterpriseProtocols = new ProtocolManager();
      Strategy = new SafeICollection<IStrategy>();
      requests = new RequestManager(this);
      broker = new BrokerHost<IEnvelope<IRequest>>(this);
      stateBroker = new BrokerHost<IClientChannel>(this);
      rawBroker = new BrokerHost<IMessage>(this);
      // Raw subscribers register on the raw broker's subscription.
      RawSubscriber = rawBroker.EventSubscription;
      // With no protocol, no events are hooked and State reports Closed.
      if (protocol != null)
      {
        protocol.Opened += OnOpened;
        protocol.Closed += OnClosed;
        protocol.Error += OnError;
        protocol.Received += OnReceived;
      }
    }

    public string FQName { get; private set; }
    public string Name { get; private set; }
    public ChannelState State { get { return Protocol != null ? Protocol.State : ChannelState.Closed; } }
    public ChannelModeType Mode { get { return ChannelModeType.Primary; } }
    public IProtocol Protocol { get; private set; }
    public Uri Endpoint { get { return Protocol != null && Protocol.Endpoint != null ? Protocol.Endpoint.Uri : null; } }

    public event EventHandler Closed;
    public event EventHandler Error;
    public event EventHandler Opened;
    public event EventHandler SwitchedOver;
    public event EventHandler ChannelOpened;
    public event EventHandler AllEndpointsTriedUnsuccessfully;

    public IMessageReceiver Receiver { get; set; }
    public bool IsDisposed { get; private set; }
    public IProtocolManager EnterpriseProtocols { get; private set; }
    public ICollection<IStrategy> Strategy { get; private set; }
    public object GetProtocolRule { get { return rule; } }
    public IRequestManager Requests { get { return requests; } }
    public IServiceSubscriber<IMessage> RawSubscriber { get; private set; }

    /// <summary>
    /// Opens the protocol and waits for it, then lets the warm standby, if any, keep restoring it.
    /// </summary>
    public void Open() { Protocol.Open(); KeepOpen(); }
    /// <summary>
    /// With warm standby, AutoRestore does the opening; without it, BeginOpen opens without
    /// waiting.
    /// </summary>
    public void OpenStraightWay() { if (standby != null) standby.AutoRestore(); else Protocol.BeginOpen(); }
    public void Open(int milliseconds) { Protocol.Open(TimeSpan.FromMilliseconds(milliseconds)); KeepOpen(); }
    /// <summary>
    /// Without warm standby, a protocol that is already closed is left alone.
    /// </summary>
    public void Close() { if (standby != null) standby.Close(); else if (Protocol.State != ChannelState.Closed) Protocol.Close(); }
    public void Close(int milliseconds) { if (standby != null) standby.Close(); else if (Protocol.State != ChannelState.Closed) Protocol.Close(TimeSpan.FromMilliseconds(milliseconds)); }

    private void KeepOpen()
    {
      if (standby != null) standby.AutoRestore();
    }

    public void Stop() { Close(); }

    /// <summary>
    /// Closes the channel, gives its warm standby the endpoints and delays of the configuration
    /// and opens it on them.
    /// </summary>
    public void DoSwitchover(IProtocolConfiguration2 configuration)
    {
      if (standby == null) throw new InvalidOperationException("Channel " + Name + " was not made from endpoints");
      standby.Close();
      // Endpoints are replaced, not merged. Each one is rebuilt from its URI's host and port and
      // its key-value configuration.
      standby.Configuration.Endpoints.Clear();
      foreach (var e in configuration.EndPoints)
        standby.Configuration.Endpoints.Add(new Endpoint(e.Name, e.Uri.Host, e.Uri.Port, e.KeyValueConfiguration));
      // The configuration's single retry delay becomes a one-element array.
      standby.Configuration.RetryDelay = new[] { configuration.RetryDelay };
      standby.Configuration.ReconnectionRandomDelayRange = configuration.ReconnectionRandomDelayRange;
      standby.AutoRestore();
      // Raises SwitchedOver and publishes the channel on the state broker.
      Raise(SwitchedOver);
    }

    /// <summary>
    /// Gives the request its reference, lists it as pending and hands it to the request
    /// strategies; when none of them takes it, sends it on the protocol. Returns the reference.
    /// </summary>
    public int Send(IRequest request)
    {
      if (request == null || request.Msg == null) throw new ArgumentNullException("request");
      var builder = Protocol.ReferenceBuilder;
      // A reference is created only when the message has none, so a reference the caller set is
      // kept.
      if (builder != null && builder.RetrieveReference(request.Msg) == null)
        builder.UpdateReference(request.Msg, builder.CreateReference());
      // Listed before sending, so a reply arriving at once can be paired with it by
      // ProtocolEventStrategy.
      requests.Add(request);
      // Ticks of local time.
      request.TimeStampTx = DateTime.Now.Ticks;
      bool taken = false;
      // A snapshot, so strategies may change the collection during the loop. The first Attach
      // strategy that returns false takes the request; for example,
      // ChannelMultimediaServiceRequestStrategy does so for an interaction server channel.
      foreach (var s in Strategy.ToArray())
        if (s != null && s.Enabled && s.TargetStrategy == StrategyType.Attach && !s.Evaluate(request, this)) { taken = true; break; }
      if (!taken) Protocol.Send(request.Msg);
      return request.RequestId;
    }

    private void OnReceived(object sender, EventArgs e)
    {
      var args = e as MessageEventArgs;
      // Events without a message are ignored.
      var msg = args != null ? args.Message as IMessage : null;
      if (msg == null) return;
      // Raw subscribers see every message, even ones that a strategy later stops.
      rawBroker.Publish(msg);
      foreach (var s in Strategy.ToArray())
      {
        // Attach strategies handle only outgoing requests.
        if (s == null || !s.Enabled || s.TargetStrategy == StrategyType.Attach) continue;
        try
        {
          // False ends the loop. An exception is logged, and the loop goes on with the next
          // strategy.
          if (!s.Evaluate(msg, this)) break;
        }
        catch (Exception ex)
        {
          if (ELogger.esdkLog != null) ELogger.esdkLog.Error("Channel " + Name + " strategy " + s.Name + " failed on " + msg.Name, ex);
        }
      }
    }

    // Raised off the thread that opened the protocol (it reads the server's answers), so a handler may wait for one.
    private void OnOpened(object sender, EventArgs e) { System.Threading.ThreadPool.QueueUserWorkItem(state => Raise(Opened)); }
    /// <summary>
    /// Closed and Error are raised on the protocol's own thread.
    /// </summary>
    private void OnClosed(object sender, EventArgs e) { Raise(Closed); }
    private void OnError(object sender, EventArgs e) { Raise(Error); }

    /// <summary>
    /// After the handler runs, the channel is published on the state broker for its subscribers.
    /// </summary>
    private void Raise(EventHandler handler)
    {
      if (handler != null) handler(this, EventArgs.Empty);
      stateBroker.Publish(this);
    }

    private void Raise(EventHandler handler, EventArgs e)
    {
      if (handler != null) handler(this, e);
    }

    /// <summary>
    /// Members reached through the channel as an envelope broker serve request envelopes; the
    /// explicit IBrokerSubscriber&lt;IClientChannel&gt; members below serve state changes.
    /// </summary>
    public IServiceSubscriber<IEnvelope<IRequest>> EventSubscription { get { return broker.EventSubscription; } }
    public int Count { get { return broker.Count; } }
    public IEnumerable<U> GetList<U>(ItemLocation flag) { return broker.GetList<U>(flag); }
    public IEnumerable GetList(Type targetObject, ItemLocation flag) { return broker.GetList(targetObject, flag); }
    /// <summary>
    /// Returns the broker host, not the channel.
    /// </summary>
    public IPublishable<IEnvelope<IRequest>> Publish(IEnvelope<IRequest> obj) { return broker.Publish(obj); }

    IServiceSubscriber<IClientChannel> IBrokerSubscriber<IClientChannel>.EventSubscription { get { return stateBroker.EventSubscription; } }
    int IBrokerSubscriber<IClientChannel>.Count { get { return stateBroker.Count; } }
    IEnumerable<U> IBrokerSubscriber<IClientChannel>.GetList<U>(ItemLocation flag) { return stateBroker.GetList<U>(flag); }
    IEnumerable IBrokerSubscriber<IClientChannel>.GetList(Type targetObject, ItemLocation flag) { return stateBroker.GetList(targetObject, flag); }

    /// <summary>
    /// MemberwiseClone shares the protocol, brokers, request list and strategies, so the copy and
    /// the original act as one channel. DeepCopy is the same copy.
    /// </summary>
    public IClientChannel ShallowCopy() { return (IClientChannel)MemberwiseClone(); }
    public IClientChannel DeepCopy() { return ShallowCopy(); }

    public void Dispose()
    {
      // A second call does nothing.
      if (IsDisposed) return;
      IsDisposed = true;
      if (Protocol != null)
      {
        Protocol.Opened -= OnOpened;
        Protocol.Closed -= OnClosed;
        Protocol.Error -= OnError;
        Protocol.Received -= OnReceived;
        if (standby != null) standby.Close();
        // The protocol is closed only when the channel was made without a
        // ProtocolManagementService.
        if (manager == null && Protocol.State != ChannelState.Closed) Protocol.Close();
      }
    }

    public override string ToString() { return Name; }
  }
}
