using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.SwitchAbstraction;

namespace Torravan.Enterprise.Core.Device
{
  /// <summary>
  /// A device of a tenant (a multimedia place unless a subclass says otherwise). The channel
  /// events it is bound to go through its strategies, in the order they were set; a strategy
  /// answering false with ExitOnError ends the chain.
  /// </summary>
  [Serializable]
  public class Device : IDevice, IContextable, IBrokerSubscriber<IEnvelope<IDevice>>, IPublishable<IEnvelope<IDevice>>, ISubscribeable<IEnvelope<IRequest>>
  {
    private readonly BrokerHost<IEnvelope<IDevice>> broker;
    private bool[] actionsTransitions;

    public Device(string name, string tenant, object controller) : this(name, tenant, controller, 0) { }

    public Device(string name, string tenant, object controller, int tenantId)
    {
      Name = name;
      Tenant = tenant;
      TenantID = tenantId;
      Controller = controller;
      FQName = Guid.NewGuid().ToString();
      Strategy = new SafeICollection<IStrategy>();
      Identity = new SafeIDictionary<string, IIdentity>();
      Group = new SafeIDictionary<string, IDevice>();
      Capabilities = new SafeIDictionary<string, ICapability>();
      Attributes = new DataBag(this);
      broker = new BrokerHost<IEnvelope<IDevice>>(this);
    }

    public string FQName { get; private set; }
    public string Name { get; private set; }
    public string Tenant { get; private set; }
    public int TenantID { get; private set; }
    public DeviceStateType State { get; set; }
    public object Controller { get; private set; }
    public Uri[] ActiveChannels { get { return new Uri[0]; } }
    public ICollection<IStrategy> Strategy { get; private set; }
    public IDictionary<string, IIdentity> Identity { get; private set; }
    public IDataBag<IAttributeDataManager<IDynamicAttribute>> Attributes { get; private set; }
    public IDictionary<string, IDevice> Group { get; private set; }
    public IDictionary<string, ICapability> Capabilities { get; private set; }
    public bool[] ActionsTransitions { get { return actionsTransitions; } }
    public void SetActionsTransitions(bool[] transitions) { actionsTransitions = transitions; }

    public int ClientId { get; set; } = -1;
    public int SupervisorClientId { get; set; }
    public IContext Context { get; set; }

    public virtual DeviceType DeviceProfileType { get { return DeviceType.Place; } }

    public IServiceSubscriber<IEnvelope<IDevice>> EventSubscription { get { return broker.EventSubscription; } }
    public int Count { get { return broker.Count; } }
    public IEnumerable<U> GetList<U>(ItemLocation flag) { return broker.GetList<U>(flag); }
    public System.Collections.IEnumerable GetList(Type targetObject, ItemLocation flag) { return broker.GetList(targetObject, flag); }
    public IPublishable<IEnvelope<IDevice>> Publish(IEnvelope<IDevice> obj) { return broker.Publish(obj); }

    public IPredicatable<IEnvelope<IRequest>> Filter { get { return null; } }

    public void Handle(IEnvelope<IRequest> obj)
    {
      if (obj != null) Process(obj);
    }

    /// <summary>
    /// Runs the strategies on the event; true when none of them ended the chain. A strategy
    /// ends it when it answers false while set to exit on error (as it was before the event),
    /// unless the chain is to run through (every strategy then takes the event).
    /// Filter strategies serve subscriptions and are not run here.
    /// </summary>
    protected bool RunStrategies(IEnvelope<IRequest> envelope, out ReasonTypes reasons, bool throughout = false)
    {
      reasons = ReasonTypes.None;
      foreach (var s in Strategy.ToArray())
      {
        if (s == null || !s.Enabled || s.TargetStrategy == StrategyType.Filter) continue;
        bool exitOnError = s.ExitOnError;
        bool goOn = s.Evaluate(envelope, this);
        reasons |= s.Reasons;
        if (!goOn && exitOnError && !throughout) return false;
      }
      return true;
    }

    protected virtual void Process(IEnvelope<IRequest> envelope)
    {
      ReasonTypes reasons;
      RunStrategies(envelope, out reasons);
    }

    public override string ToString() { return Name; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("Name", Name);
      info.AddValue("Tenant", Tenant);
      info.AddValue("FQName", FQName);
    }
  }
}

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// A telephony device (directory number) of a switch. The events of its channel, once its
  /// strategies have run, are published to its subscribers as DN envelopes.
  /// </summary>
  [Serializable]
  public class DN : Device.Device, IDN, IBrokerSubscriber<IEnvelope<IDN>>, IPublishable<IEnvelope<IDN>>, ISubscribeable<IEnvelope<IDN>>
  {
    private readonly BrokerHost<IEnvelope<IDN>> dnBroker;

    public DN(string name, string tenant, object controller, IProtocolRule protocolRule) : base(name, tenant, controller)
    {
      ProtocolRule = protocolRule;
      dnBroker = new BrokerHost<IEnvelope<IDN>>(this);
    }

    public IProtocolRule ProtocolRule { get; private set; }
    /// <summary>The address type the DN registers with (1, a plain DN, unless set).</summary>
    public int DnAdress { get; set; } = 1;

    public override DeviceType DeviceProfileType
    {
      get
      {
        var type = Attributes["DeviceProfile"].GetElementAsString("DeviceType");
        DeviceType result;
        return type != null && Enum.TryParse(type, true, out result) ? result : DeviceType.Extension;
      }
    }

    IServiceSubscriber<IEnvelope<IDN>> IBrokerSubscriber<IEnvelope<IDN>>.EventSubscription { get { return dnBroker.EventSubscription; } }
    int IBrokerSubscriber<IEnvelope<IDN>>.Count { get { return dnBroker.Count; } }
    IEnumerable<U> IBrokerSubscriber<IEnvelope<IDN>>.GetList<U>(ItemLocation flag) { return dnBroker.GetList<U>(flag); }
    System.Collections.IEnumerable IBrokerSubscriber<IEnvelope<IDN>>.GetList(Type targetObject, ItemLocation flag) { return dnBroker.GetList(targetObject, flag); }
    public IPublishable<IEnvelope<IDN>> Publish(IEnvelope<IDN> obj) { return dnBroker.Publish(obj); }

    IPredicatable<IEnvelope<IDN>> ISubscribeable<IEnvelope<IDN>>.Filter { get { return null; } }

    /// <summary>A member's event, when this DN is a virtual device: handed on to its own subscribers.</summary>
    public void Handle(IEnvelope<IDN> obj) { if (obj != null) Publish(obj); }

    protected override void Process(IEnvelope<IRequest> envelope)
    {
      ReasonTypes reasons;
      var context = envelope.Header != null ? envelope.Header.CurrentContext : null;
      // The DN's own registration runs through the chain: the sync strategy (one for all DNs)
      // ends the chain on it for good once a DN registered, and the status strategy after it must
      // still take it. Any other event a strategy ends (another DN's, by the filter) is not published.
      var msg = context != null ? context.msg : null;
      bool registered = msg != null && msg.Name == "EventRegistered" && Name.Equals(msg["ThisDN"] as string);
      if (!RunStrategies(envelope, out reasons, registered)) return;
      var header = new Envelope.Header(new PayLoadContext(context != null ? context.msg : null, context != null ? context.RawRequest : null,
        ContextStateType.Updated, reasons), Name, FQName, envelope.Header != null ? envelope.Header.CorrelatorData : null);
      Publish(new Envelope.Envelope<IDN>(envelope.Body, this, header));
    }
  }
}
