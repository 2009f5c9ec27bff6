using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Framework.Controller;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Core;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// A named identity with its controller, its devices and its data.
  /// </summary>
  [Serializable]
  public class Identity : IIdentity
  {
    private readonly object controller;
    private readonly Dictionary<string, object> deviceControllers = new Dictionary<string, object>();

    public Identity(string name, object controller)
    {
      Name = name;
      this.controller = controller;
      FQName = Guid.NewGuid().ToString();
      Strategy = new SafeICollection<IStrategy>();
      Group = new SafeIDictionary<string, IIdentity>();
      Devices = new SafeIDictionary<string, IDevice>();
      Attributes = new DataBag(this);
    }

    public string FQName { get; private set; }
    public string Name { get; private set; }
    public ICollection<IStrategy> Strategy { get; private set; }
    public IDictionary<string, IIdentity> Group { get; private set; }
    public IDataBag<IAttributeDataManager<IDynamicAttribute>> Attributes { get; private set; }
    public IIdentity IdentityBase { get { return this; } }
    public IDictionary<string, IDevice> Devices { get; private set; }
    public IRole Role { get; set; }

    public object Controller() { return controller; }

    /// <summary>
    /// The controller of this identity on one device, made on first use like the main one.
    /// </summary>
    public object Controller(string deviceName)
    {
      if (deviceName == null) return null;
      lock (deviceControllers)
      {
        object c;
        if (!deviceControllers.TryGetValue(deviceName, out c))
          deviceControllers[deviceName] = c = controller != null ? Activator.CreateInstance(controller.GetType()) : null;
        return c;
      }
    }

    public bool HasAgentInfo(IDevice device) { return device != null && Devices.ContainsKey(device.Name); }

    public override string ToString() { return Name; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("Name", Name);
      info.AddValue("FQName", FQName);
    }
  }
}

namespace Torravan.Enterprise.Agent
{
  /// <summary>
  /// An agent. The envelopes of its devices go through its strategies; those that pass are
  /// published to its subscribers as agent envelopes.
  /// </summary>
  [Serializable]
  public class Agent : Identity, IAgent, IBrokerSubscriber<IEnvelope<IAgent>>, IPublishable<IEnvelope<IAgent>>,
    ISubscribeable<IEnvelope<IDevice>>, ISubscribeable<IEnvelope<IDN>>
  {
    private static readonly string kVoice = Model.Protocol.MediaType.VoiceCall.ToString();
    private readonly BrokerHost<IEnvelope<IAgent>> broker;

    public Agent(string name, object controller) : base(name, controller)
    {
      broker = new BrokerHost<IEnvelope<IAgent>>(this);
    }

    /// <summary>
    /// The state the agent has on the channel (a multimedia channel keeps it in the agent's
    /// attributes of the channel), else the state of the controller of the agent's first
    /// device (a virtual device's member DN, whose events the controller takes; the agent's own
    /// controller when it has none).
    /// </summary>
    public AgentStateType State(IClientChannel channel)
    {
      AgentStateType state;
      if (channel != null && Enum.TryParse(Attributes[channel.Name].GetElementAsString("State"), out state)) return state;
      var device = Devices.Values.FirstOrDefault();
      device = device != null ? device.Group.Values.OfType<Core.IDN>().FirstOrDefault() ?? device : null;
      var controller = (device != null ? Controller(device.Name) : Controller()) as IController;
      return controller != null && Enum.TryParse(controller.State.ToString(), out state) ? state : AgentStateType.Unknown;
    }

    /// <summary>The state the interaction server gave the agent on the media (kept in the agent's attributes of the media).</summary>
    public AgentStateType State(IDevice media)
    {
      AgentStateType state;
      return Enum.TryParse(Attributes["Media:" + media.Name].GetElementAsString("State"), out state) ? state : AgentStateType.Unknown;
    }

    public string ReasonState(IDevice media) { return Attributes["Media:" + media.Name].GetElementAsString("Reason"); }
    public bool DndState(IDevice media) { return "On".Equals(Attributes["Media:" + media.Name].GetElementAsString("DndState")); }

    public bool DndState(IClientChannel channel) { return "On".Equals(Attributes[kVoice].GetElementAsString("DndState")); }
    public string ForwardNumber(IClientChannel channel) { return Attributes[kVoice].GetElementAsString("ForwardNumber"); }
    public string LastUpdateQueue(IClientChannel channel) { return Attributes[kVoice].GetElementAsString("Queue"); }

    public IServiceSubscriber<IEnvelope<IAgent>> EventSubscription { get { return broker.EventSubscription; } }
    public int Count { get { return broker.Count; } }
    public IEnumerable<U> GetList<U>(ItemLocation flag) { return broker.GetList<U>(flag); }
    public System.Collections.IEnumerable GetList(Type targetObject, ItemLocation flag) { return broker.GetList(targetObject, flag); }
    public IPublishable<IEnvelope<IAgent>> Publish(IEnvelope<IAgent> obj) { return broker.Publish(obj); }

    IPredicatable<IEnvelope<IDevice>> ISubscribeable<IEnvelope<IDevice>>.Filter { get { return null; } }
    IPredicatable<IEnvelope<IDN>> ISubscribeable<IEnvelope<IDN>>.Filter { get { return null; } }

    public void Handle(IEnvelope<IDevice> obj) { Process(obj, obj != null ? obj.Header : null); }
    public void Handle(IEnvelope<IDN> obj) { Process(obj, obj != null ? obj.Header : null); }

    /// <summary>
    /// Runs the strategies on a device envelope, until one ends the evaluation (answers false), and
    /// publishes the agent when one of them allowed the event (the sync on a DN's registration
    /// both ends the evaluation and allows it).
    /// </summary>
    private void Process(object envelope, IHeader header)
    {
      if (envelope == null) return;
      bool taken = false;
      var reasons = ReasonTypes.None;
      var before = State((IClientChannel)null);
      foreach (var s in Strategy.ToArray())
      {
        if (s == null || !s.Enabled || s.TargetStrategy == StrategyType.Filter) continue;
        bool goOn = s.Evaluate(envelope, this);
        if (s.EventAllowed) { taken = true; reasons |= s.Reasons; }
        if (!goOn) break;
      }
      // A change of the agent's state is the status change its subscribers follow.
      if (State((IClientChannel)null) != before) reasons |= ReasonTypes.State;
      if (!taken) return;
      var context = header != null ? header.CurrentContext : null;
      Publish(new Core.Envelope.Envelope<IAgent>(this, new Core.Envelope.Header(new PayLoadContext(context != null ? context.msg : null,
        context != null ? context.RawRequest : null, ContextStateType.Updated, reasons), Name, FQName, header != null ? header.CorrelatorData : null)));
    }
  }
}
