using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Identity;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Outbound.Tests;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  /// <summary>The desktop's voice (or IM) interaction, reduced to the middle-layer call it carries.</summary>
  class CallHolder : RealProxy
  {
    /// <summary>
    /// The middle-layer call every proxied interaction answers for.
    /// </summary>
    readonly Torravan.Enterprise.Model.Interaction.IInteraction call;

    /// <summary>
    /// Without a type the proxy poses as IInteractionVoice; the IM test passes the IM interaction
    /// type instead.
    /// </summary>
    public CallHolder(Torravan.Enterprise.Model.Interaction.IInteraction call, Type type = null) : base(type ?? typeof(IInteractionVoice)) { this.call = call; }

    public override IMessage Invoke(IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      object result = null;
      // Only these two getters are answered. Other value-returning members get the type's default,
      // such as false or 0, and all others get null.
      if (m.MethodName == "get_EntrepriseInteractionCurrent") result = call;
      else if (m.MethodName == "get_InteractionId") result = call.Id;
      else if (m.MethodBase is System.Reflection.MethodInfo && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType.IsValueType
               && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType != typeof(void))
        result = Activator.CreateInstance(((System.Reflection.MethodInfo)m.MethodBase).ReturnType);
      // The returned message carries no out arguments.
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }

  /// <summary>
  /// The middle layer connected to the telephony stand-in is made once for the collection: its
  /// service provider scans the loaded assemblies, and under Mono that scan fails once the
  /// WPF-typed core module is loaded, so it is made before any test loads it.
  /// </summary>
  /// <summary>
  /// A data centre of the SIP cluster as the connection check sees it: the channel to it, and the
  /// address the next open goes to.
  /// </summary>
  class DataCenter : RealProxy
  {
    readonly IClientChannel channel;
    /// <summary>
    /// Public so a test can read the URI the connection check last set.
    /// </summary>
    public string CurrentUri;

    /// <summary>
    /// Type.GetType with true throws when the data centre interface cannot be loaded, rather than
    /// building a proxy of a null type.
    /// </summary>
    public DataCenter(IClientChannel channel) : base(Type.GetType("Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDataCenter, Torravan.Desktop.Modules.Voice", true)) { this.channel = channel; }

    public override IMessage Invoke(IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      object result = null;
      if (m.MethodName == "get_Channel") result = channel;
      else if (m.MethodName == "SetCurrentUri") { CurrentUri = (string)m.Args[0]; result = true; }
      else if (m.MethodName == "GetCurrentUri") result = CurrentUri;
      else if (m.MethodName == "GetNextUri") return new ReturnMessage(false, new object[] { null }, 1, m.LogicalCallContext, m);
      else if (m.MethodName.StartsWith("get_") && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType == typeof(string)) result = m.MethodName.Substring(4);
      else if (((System.Reflection.MethodInfo)m.MethodBase).ReturnType.IsValueType && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType != typeof(void))
        result = Activator.CreateInstance(((System.Reflection.MethodInfo)m.MethodBase).ReturnType);
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }

  /// <summary>
  /// Every class marked [Collection("Voice")] shares one MiddleLayer, made before the first of them
  /// runs.
  /// </summary>
  [CollectionDefinition("Voice")]
  public class VoiceCollection : ICollectionFixture<MiddleLayer> { }

  [Collection("Voice")]
  public class VoiceCallCommandTests : IDisposable
  {
    const int Timeout = MiddleLayer.Timeout;
    readonly IClientChannel channel;
    readonly IVoiceService voice;
    readonly IAgent agent;
    readonly IIdentityService identities;
    /// <summary>
    /// Numbers of four digits starting with 5 are dialled without their first digit: "5123" becomes
    /// "123", as InitTransferCommandConsultsTheDialPlannedDestination checks.
    /// </summary>
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" } });
    readonly IChannelService channels;
    readonly MiddleLayer middle;
    /// <summary>
    /// The handler most recently set by Expect; Dispose unregisters it, so only one is tracked at a
    /// time.
    /// </summary>
    Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> handler;

    public VoiceCallCommandTests(MiddleLayer middle)
    {
      this.middle = middle;
      channels = middle.Channels;
      channel = middle.Channel;
      voice = middle.Voice;
      agent = middle.Agent;
      identities = middle.Identities;
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
    }

    public void Dispose()
    {
      // Unregisters the last Expect handler so it does not keep receiving events in later tests.
      if (handler != null) voice.UnRegisterEvents(channel, handler);
    }

    /// <summary>
    /// Waits for the first event of the given name whose attribute has the given value on the voice
    /// channel (events reach the handlers asynchronously, so an earlier request's event may come first).
    /// </summary>
    Func<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> Expect(string name, string attribute, string value)
    {
      // The handler is registered before the test acts, so the event cannot pass unseen. Only the
      // first matching event is kept, and later ones are ignored.
      IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> seen = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      // The attribute is compared as a string, so ids held in other types still match, e.g. a
      // ConnID against consult.Id.
      handler = envelope => { if (seen == null && envelope.Header.CurrentContext.msg.Name == name && Convert.ToString(envelope.Header.CurrentContext.msg[attribute]) == value) { seen = envelope; arrived.Set(); } };
      voice.RegisterEvents(channel, handler);
      // The returned function blocks up to Timeout and fails the test if nothing matching came.
      return () => { Assert.True(arrived.Wait(Timeout)); return seen; };
    }

    static Type VoiceType(string name)
    {
      // Loads a type of the voice module by its name under Torravan.Desktop.Modules.Voice; true
      // throws if it is not there.
      return Type.GetType("Torravan.Desktop.Modules.Voice." + name + ", Torravan.Desktop.Modules.Voice", true);
    }

    Torravan.Enterprise.Model.Interaction.IInteraction Call()
    {
      // A regular call from the agent to 1002 on the voice channel; only the call is kept, not its
      // envelope.
      return voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
    }

    [Fact]
    public void CompleteTransferCommandCompletesFromTheConsultationWithTheHeldCall()
    {
      var call = Call();
      // A consultation to 1003 from that call, which puts the first call on hold.
      var consult = voice.InitiateTransfer(call, "1003", null, null, null, null).Body;
      // As VoiceModule registers it in the "InteractionVoiceCompleteTransfer" chain.
      var command = (IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.CompleteTransferCommand"));
      // The command gets the consultation, not the held call, as its parameter.
      var parameters = new Dictionary<string, object> { { "CommandParameter", new CallHolder(consult).GetTransparentProxy() } };
      var releasedEvent = Expect("EventReleased", "TransferConnID", consult.Id);

      // The command returns false here; the check is on what it sends and what it writes back into
      // the parameters.
      Assert.False(command.Execute(parameters, null));
      var released = releasedEvent();
      Assert.Equal("transfer", parameters["RecentMediaStatus"]);
      // The request went out from the consultation, naming the held call it completes.
      Assert.Equal(call.Id, released.Header.CurrentContext.msg["ConnID"].ToString());
    }

    [Fact]
    public void InitTransferCommandConsultsTheDialPlannedDestination()
    {
      var configManager = container.Resolve<IConfigManager>();
      // The options the voice module creates at start-up (the core's come with the container).
      VoiceType("VoiceOptions").GetMethod("CreateInstance").Invoke(null, new object[] { configManager });
      container.RegisterType(typeof(IDialPlanManager), VoiceType("Model.DialPlan.DialPlanManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), VoiceType("Model.DialPlan.DialPlanRule"));
      container.RegisterType(typeof(IDialNumber), VoiceType("Model.DialPlan.DialNumber"));
      var call = Call();
      // As VoiceModule registers it in the "InteractionVoiceInitTransfer" chain.
      var command = (IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.InitTransferCommand"));
      // "5123" matches the internal dial-plan rule, so the consultation goes to "123".
      var parameters = new Dictionary<string, object> { { "CommandParameter", new CallHolder(call).GetTransparentProxy() }, { "Destination", "5123" } };
      var dialingEvent = Expect("EventDialing", "OtherDN", "123");

      Assert.False(command.Execute(parameters, null));
      var dialing = dialingEvent();
      Assert.Equal("consult", parameters["RecentMediaStatus"]);
      // The dialing event links back to the call being transferred through PreviousConnID.
      Assert.Equal(call.Id, dialing.Header.CurrentContext.msg["PreviousConnID"].ToString());
    }

    [Fact]
    public void ReadyAndNotReadyCommandsChangeTheAgentStateWithTheReasonsGiven()
    {
      // Queue 7000 with auto-in work mode for going ready.
      var parameters = new Dictionary<string, object> { { "EnterpriseAgent", agent }, { "Channel", channel }, { "Queue", "7000" }, { "WorkMode", WorkMode.AutoIn } };
      IEnvelope<IAgent> notReady = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      // Keeps the first EventAgentNotReady for the agent and signals its arrival.
      Action<IEnvelope<IAgent>> seen = e => { if (e.Header.CurrentContext.msg.Name == "EventAgentNotReady") { notReady = e; arrived.Set(); } };
      identities.RegisterEvents(agent, seen);
      // The voice media follows the agent's events as MediaVoiceExtension subscribes it.
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)VoiceMedia.Create(container, middle);
      Fixtures.Register<Torravan.Desktop.Modules.Core.Model.Agents.ActionCode.IActionCodeManager>(container, "Model.Agents.ActionCode.ActionCodeManager");
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>(new Dictionary<string, object> { { "Place", Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>(new Dictionary<string, object>()) } }));
      // Kept in a variable so the same delegate can be unregistered in finally.
      Action<IEnvelope<IAgent>> mediaEvent = media.AgentEvent;
      identities.RegisterEvents(agent, mediaEvent);
      try
      {
        // As VoiceModule registers them in the "MediaVoiceReady" and "MediaVoiceNotReady" chains.
        ((IElementOfCommand)container.Resolve(VoiceType("Model.Agents.ReadyVoiceCommand"))).Execute(parameters, null);
        // The command reports success as the string "True" in ReturnCommandValue.
        Assert.Equal("True", parameters["ReturnCommandValue"]);
        Assert.Equal(AgentStateType.Ready, agent.State(channel));

        // Not ready with aux work and a reason code, which must reach the server in the request's
        // Reasons.
        parameters["WorkMode"] = WorkMode.AuxWork;
        parameters["Reasons"] = new KeyValueCollection { { "ReasonCode", "Break" } };
        ((IElementOfCommand)container.Resolve(VoiceType("Model.Agents.NotReadyVoiceCommand"))).Execute(parameters, null);
        Assert.True(arrived.Wait(Timeout));
        // The media state follows the agent's events on another thread, so it is polled until not
        // ready or Timeout.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => media.MediaState.State == Torravan.Desktop.Modules.Core.Model.Agents.Status.NotReady, Timeout));
      }
      finally
      {
        identities.UnRegisterEvents(agent, seen);
        identities.UnRegisterEvents(agent, mediaEvent);
      }
      Assert.Equal("True", parameters["ReturnCommandValue"]);
      Assert.Equal(AgentStateType.NotReady, notReady.Body.State(channel));
      Assert.Equal("Break", ((KeyValueCollection)notReady.Header.CurrentContext.msg["Reasons"]).GetAsString("ReasonCode"));
    }

    [Fact]
    public void IMCommandsSendTheMessageOnTheSessionsCallAndReleaseIt()
    {
      // An IM session over a new call and the agent's devices; its id is the call's ConnID, as the
      // expectations below use it.
      var session = new Torravan.Enterprise.Interaction.IMInteraction(Call(), agent.Devices.Values);
      var im = new CallHolder(session, VoiceType("Model.Interactions.IInteractionIM")).GetTransparentProxy();
      var messageEvent = Expect("EventUserEvent", "ConnID", session.Id);

      // As VoiceModule registers them in the "InteractionIMSendMessage" and "InteractionIMReleaseIM" chains.
      Assert.False(((IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.SendMessageCommand"))).Execute(
        new Dictionary<string, object> { { "CommandParameter", im }, { "Message", "hello" } }, null));
      // The message text and a plain-text content type travel in the user event's user data.
      var userData = (KeyValueCollection)messageEvent().Header.CurrentContext.msg["UserData"];
      Assert.Equal("hello", userData.GetAsString("Message"));
      Assert.Equal("PlainText", userData.GetAsString("ContentType"));

      // The earlier Expect handler is unregistered first, because the next Expect replaces the
      // field Dispose uses.
      voice.UnRegisterEvents(channel, handler);
      var releasedEvent = Expect("EventReleased", "ConnID", session.Id);
      // A handler registered now gets the message once (registering replays the call's last event); the release must not replay it again.
      var messages = 0;
      Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> count = e => { if (e.Header.CurrentContext.msg.Name == "EventUserEvent" && e.Body.Id == session.Id) System.Threading.Interlocked.Increment(ref messages); };
      voice.RegisterEvents(channel, count);
      // Waits for that replay before releasing, so a later second delivery can be told apart.
      Assert.True(System.Threading.SpinWait.SpinUntil(() => messages == 1, Timeout));
      Assert.False(((IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.ReleaseIMCommand"))).Execute(
        new Dictionary<string, object> { { "CommandParameter", im } }, null));
      releasedEvent();
      voice.UnRegisterEvents(channel, count);
      // Releasing the session must not deliver the message event again.
      Assert.Equal(1, messages);
    }

    [Fact]
    public void DisasterRecoveryMovesTheLineToTheNodeTheClusterNames()
    {
      using (var node1 = new TServerStandIn())
      using (var node2 = new TServerStandIn())
      {
        // The cluster line starts out connected to node 1.
        channels.CreateChannel("sip-cluster", new TServerConfiguration("sip-cluster") { Uri = node1.Uri });
        var line = channels.GetChannel("sip-cluster");
        channels.Connect(line, Timeout);
        object check = null;
        try
        {
          // As VoiceModule registers the connection check and the HA pair it reads.
          container.RegisterType(VoiceType("DisasterRecovery.ISIPClusterNodeHA"), VoiceType("DisasterRecovery.SIPClusterNodeHA"));
          // The connection check is resolved from the container with the HA pair registered first,
          // since it reads the pair.
          check = container.Resolve(VoiceType("DisasterRecovery.SIPClusterCheckConnection"));
          var dataCenter = new DataCenter(line);
          // The DataCenter proxy gives the check the line and records where the check says to
          // connect next.
          check.GetType().GetMethod("Initialize").Invoke(check, new[] { dataCenter.GetTransparentProxy() });
          // The cluster's answer to the node moving subscription: node 2 is the primary now.
          var notice = Torravan.Platform.Voice.Protocols.TServer.Events.EventPrivateInfo.Create();
          notice.PrivateMsgID = 8201;
          notice.ReferenceID = 1;
          // The notice names node 2 as host-0 and port-0, the layout SIPClusterNodeHA reads.
          notice.Extensions = new KeyValueCollection { { "host-0", "127.0.0.1" }, { "port-0", node2.Uri.Port.ToString() } };
          check.GetType().GetMethod("PrivateInfo").Invoke(check, new object[] { line.Protocol, new Torravan.Platform.Commons.Protocols.MessageEventArgs(notice) });
          // Comparing through Uri removes differences of form between the address the check builds
          // and node 2's URI.
          Assert.Equal(node2.Uri.ToString(), new Uri(dataCenter.CurrentUri).ToString());

          // Starting the check must reopen the line on node 2, shown by the open state and the
          // protocol endpoint's port.
          check.GetType().GetMethod("Start").Invoke(check, null);
          var opened = System.Threading.SpinWait.SpinUntil(() => line.State == Torravan.Platform.Commons.Protocols.ChannelState.Opened, Timeout);
          Assert.True(opened);
          Assert.Equal(node2.Uri.Port, ((Torravan.Platform.Commons.Protocols.IEndpointSupport)line.Protocol).Endpoint.Port);
        }
        finally
        {
          // Releases the check only if it was resolved, then disconnects and deletes the channel
          // so the name "sip-cluster" is free for later tests.
          if (check != null) check.GetType().GetMethod("Release").Invoke(check, null);
          channels.Disconnect(line);
          channels.DeleteChannel("sip-cluster");
        }
      }
    }

    [Fact]
    public void TheClusterPairNamesTheBackupNodeWhenThePrimarysHostNameDoesNotResolve()
    {
      // As the cluster's node moving notice lays out the HA pair (SIPClusterCheckConnection.PrivateInfo).
      var pair = container.Resolve(VoiceType("DisasterRecovery.SIPClusterNodeHA"));
      pair.GetType().GetMethod("Initialize").Invoke(pair, new object[] { new KeyValueCollection { { "host-0", "sip-primary.invalid" }, { "port-0", "5060" }, { "host-1", "127.0.0.1" }, { "port-1", "5061" } } });
      Assert.True((bool)pair.GetType().GetMethod("IsInsideHA").Invoke(pair, new object[] { "127.0.0.1", "5061" }));
      Assert.True((bool)pair.GetType().GetMethod("IsBackup").Invoke(pair, new object[] { "127.0.0.1", "5061" }));
    }

    /// <summary>
    /// The SIP cluster's disaster recovery as VoiceModule registers its parts, over the given data centre locations: each has its own
    /// channel, and the cluster's TServer has a SIP Server location (127.0.0.1:5060) for each but "north".
    /// </summary>
    Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDisasterRecovery Cluster(string locations, out Dictionary<string, Torravan.Enterprise.Model.Channel.IClientChannel> channels)
    {
      // A container of its own, configured with the comma-separated locations, so the recovery
      // parts resolve against fakes only.
      var cluster = Fixtures.CreateContainer(new Dictionary<string, object> { { "sip-cluster.data-center-locations", locations } });
      Fixtures.Register<Torravan.Desktop.Modules.Core.Model.Agents.IMediaState>(cluster, "Model.Agents.MediaState");
      cluster.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      cluster.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>(new Dictionary<string, object>()));
      var helper = new Dictionary<string, object>();
      helper["GetLocationInformation()"] = (Action<object[]>)(args => helper["GetLocationInformation"] = args[1]);
      helper["GetEndPoint()"] = (Action<object[]>)(args => helper["GetEndPoint"] = (string)args[0] == "north" ? null
        : Holder.Of<Torravan.Desktop.Modules.Core.Utils.DataCenter.IDataCenterEndPoint>(new Dictionary<string, object> { { "HostName", "127.0.0.1" }, { "Port", 5060 } }));
      cluster.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Utils.DataCenter.IDataCenterHelper>(helper));
      // Each location gets its own channel from the channel manager.
      var made = channels = new Dictionary<string, Torravan.Enterprise.Model.Channel.IClientChannel>();
      var manager = new Dictionary<string, object>();
      // Every location registered gets a new fake channel, kept in the out dictionary under the
      // location's name so tests can pass it back.
      manager["RegisterLocation()"] = (Action<object[]>)(args => manager["RegisterLocation"] = made[(string)args[1]] = Holder.Of<Torravan.Enterprise.Model.Channel.IClientChannel>(
        new Dictionary<string, object> { { "Protocol", Holder.Of<Torravan.Platform.Commons.Protocols.IProtocol>(new Dictionary<string, object>()) } }));
      cluster.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>(manager));
      // As VoiceModule registers the cluster's parts.
      cluster.RegisterType(VoiceType("DisasterRecovery.ISIPClusterNodeHA"), VoiceType("DisasterRecovery.SIPClusterNodeHA"));
      cluster.RegisterType(VoiceType("DisasterRecovery.ISIPClusterCheckConnection"), VoiceType("DisasterRecovery.SIPClusterCheckConnection"));
      cluster.RegisterType(VoiceType("DisasterRecovery.ISIPClusterDataCenter"), VoiceType("DisasterRecovery.SIPClusterDataCenter"));
      var ns = Torravan.Platform.Configuration.Protocols.Metadata.CfgMetadata.Ns;
      // The cluster's TServer application is built through its non-public constructor from XML
      // giving only its name and the TServer type.
      var tserver = (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication)typeof(Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication)
        .GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)[0].Invoke(new object[] { null, new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("CfgApplication", ns),
          new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("name", ns), new System.Xml.Linq.XAttribute("value", "SIP_Cluster")),
          new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("type", ns), new System.Xml.Linq.XAttribute("value", ((int)Torravan.Platform.Configuration.Protocols.Types.CfgAppType.CFGTServer).ToString()))) });
      // An empty interaction-workspace section on the TServer.
      tserver.Options.Add("interaction-workspace", new KeyValueCollection());
      var media = Holder.Of<Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice>(new Dictionary<string, object> { { "TServer", tserver } });
      var recovery = (Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDisasterRecovery)cluster.Resolve(VoiceType("DisasterRecovery.SIPClusterDisasterRecovery"));
      // The recovery is initialised for DN 7001 and the fake voice media that carries the TServer.
      recovery.Initialize("7001", media);
      return recovery;
    }

    [Fact]
    public void ClusterFailoverSkipsALocationWithoutSipServerAndGoesOnInListOrder()
    {
      // Three data centre locations; the middle one has no SIP Server location on the cluster's TServer.
      Dictionary<string, Torravan.Enterprise.Model.Channel.IClientChannel> channels;
      var recovery = Cluster("east,north,west", out channels);

      // East fails: the next location that has a data centre is west; west fails: back to east.
      Assert.Equal("west", recovery.GetNextDataCenter(channels["east"]).GeoLocation);
      // From west the list wraps to east.
      Assert.Equal("east", recovery.GetNextDataCenter(channels["west"]).GeoLocation);
    }

    [Fact]
    public void ADataCentresOwnNodeReplacesTheOutsideAddressTheClusterNamedBefore()
    {
      Dictionary<string, Torravan.Enterprise.Model.Channel.IClientChannel> channels;
      var east = Cluster("east", out channels).GetCurrentDataCenter(channels["east"]);
      // As the cluster's node moving notices name the node to move to (SIPClusterCheckConnection.PrivateInfo):
      // first one outside the data centre, then one of its own.
      Assert.True(east.SetCurrentUri("tcp://10.0.0.9:5070"));
      Assert.Equal("tcp://10.0.0.9:5070", east.GetCurrentUri());
      // A node of the data centre's own then replaces it.
      Assert.True(east.SetCurrentUri("tcp://127.0.0.1:5061"));
      Assert.Equal("tcp://127.0.0.1:5061", east.GetCurrentUri());
    }
  }
}
