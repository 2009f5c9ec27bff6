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
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  /// <summary>The desktop's voice interaction, reduced to the middle-layer call it carries.</summary>
  class CallHolder : RealProxy
  {
    readonly Torravan.Enterprise.Model.Interaction.IInteraction call;

    public CallHolder(Torravan.Enterprise.Model.Interaction.IInteraction call) : base(typeof(IInteractionVoice)) { this.call = call; }

    public override IMessage Invoke(IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      object result = null;
      if (m.MethodName == "get_EntrepriseInteractionCurrent") result = call;
      else if (m.MethodName == "get_InteractionId") result = call.Id;
      else if (m.MethodBase is System.Reflection.MethodInfo && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType.IsValueType
               && ((System.Reflection.MethodInfo)m.MethodBase).ReturnType != typeof(void))
        result = Activator.CreateInstance(((System.Reflection.MethodInfo)m.MethodBase).ReturnType);
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }

  /// <summary>
  /// The middle layer connected to the telephony stand-in, made once for the collection: its service
  /// provider scans the loaded assemblies, and under Mono that scan fails once the WPF-typed core
  /// module is loaded, so it is made before any test loads it.
  /// </summary>
  public sealed class MiddleLayer : IDisposable
  {
    public const int Timeout = 10000;
    readonly TServerStandIn server = new TServerStandIn();
    public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
    public readonly IChannelService Channels;
    public readonly IClientChannel Channel;
    public readonly IVoiceService Voice;
    public readonly IAgent Agent;

    public MiddleLayer()
    {
      Channels = Provider.Resolve<IChannelService>("channelService");
      Channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = server.Uri });
      Channel = Channels.GetChannel("voice");
      Channels.Connect(Channel, Timeout);
      Voice = Provider.Resolve<IVoiceService>("voiceService");
      Voice.AddChannel(Channel);
      var dn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
      Channels.BindDevice(dn, Channel);
      var identities = Provider.Resolve<IIdentityService>("identityService");
      Agent = (IAgent)identities.CreateIdentity("agent1");
      identities.SetDevice(Agent, dn);
    }

    public void Dispose()
    {
      Channels.Disconnect(Channel);
      Provider.Dispose();
      server.Dispose();
    }
  }

  [CollectionDefinition("Voice")]
  public class VoiceCollection : ICollectionFixture<MiddleLayer> { }

  [Collection("Voice")]
  public class VoiceCallCommandTests : IDisposable
  {
    const int Timeout = MiddleLayer.Timeout;
    readonly IClientChannel channel;
    readonly IVoiceService voice;
    readonly IAgent agent;
    readonly UnityContainerEx container = new UnityContainerEx();
    Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> handler;

    public VoiceCallCommandTests(MiddleLayer middle)
    {
      channel = middle.Channel;
      voice = middle.Voice;
      agent = middle.Agent;
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
    }

    public void Dispose()
    {
      if (handler != null) voice.UnRegisterEvents(channel, handler);
    }

    /// <summary>
    /// Waits for the first event of the given name whose attribute has the given value on the voice
    /// channel (events reach the handlers asynchronously, so an earlier request's event may come first).
    /// </summary>
    Func<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> Expect(string name, string attribute, string value)
    {
      IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> seen = null;
      var arrived = new System.Threading.ManualResetEventSlim();
      handler = envelope => { if (seen == null && envelope.Header.CurrentContext.msg.Name == name && Convert.ToString(envelope.Header.CurrentContext.msg[attribute]) == value) { seen = envelope; arrived.Set(); } };
      voice.RegisterEvents(channel, handler);
      return () => { Assert.True(arrived.Wait(Timeout)); return seen; };
    }

    static Type VoiceType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.Voice." + name + ", Torravan.Desktop.Modules.Voice", true);
    }

    Torravan.Enterprise.Model.Interaction.IInteraction Call()
    {
      return voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
    }

    [Fact]
    public void CompleteTransferCommandCompletesFromTheConsultationWithTheHeldCall()
    {
      var call = Call();
      var consult = voice.InitiateTransfer(call, "1003", null, null, null, null).Body;
      consult.RelatedId = new[] { call.Id };
      // As VoiceModule registers it in the "InteractionVoiceCompleteTransfer" chain.
      var command = (IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.CompleteTransferCommand"));
      var parameters = new Dictionary<string, object> { { "CommandParameter", new CallHolder(consult).GetTransparentProxy() } };
      var releasedEvent = Expect("EventReleased", "TransferConnID", consult.Id);

      Assert.False(command.Execute(parameters, null));
      var released = releasedEvent();
      Assert.Equal("transfer", parameters["RecentMediaStatus"]);
      // The request went out from the consultation, naming the held call it completes.
      Assert.Equal(call.Id, released.Header.CurrentContext.msg["ConnID"].ToString());
    }

    [Fact]
    public void InitTransferCommandConsultsTheDialPlannedDestination()
    {
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      var configManager = container.Resolve<IConfigManager>();
      configManager.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" } }));
      // The options the core and voice modules create at start-up.
      Type.GetType("Torravan.Desktop.Modules.Core.CoreOptions, Torravan.Desktop.Modules.Core", true).GetMethod("CreateInstance").Invoke(null, new object[] { configManager });
      VoiceType("VoiceOptions").GetMethod("CreateInstance").Invoke(null, new object[] { configManager });
      container.RegisterType(typeof(IDialPlanManager), VoiceType("Model.DialPlan.DialPlanManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), VoiceType("Model.DialPlan.DialPlanRule"));
      container.RegisterType(typeof(IDialNumber), VoiceType("Model.DialPlan.DialNumber"));
      var call = Call();
      // As VoiceModule registers it in the "InteractionVoiceInitTransfer" chain.
      var command = (IElementOfCommand)container.Resolve(VoiceType("Model.Interactions.InitTransferCommand"));
      var parameters = new Dictionary<string, object> { { "CommandParameter", new CallHolder(call).GetTransparentProxy() }, { "Destination", "5123" } };
      var dialingEvent = Expect("EventDialing", "OtherDN", "123");

      Assert.False(command.Execute(parameters, null));
      var dialing = dialingEvent();
      Assert.Equal("consult", parameters["RecentMediaStatus"]);
      Assert.Equal(call.Id, dialing.Header.CurrentContext.msg["PreviousConnID"].ToString());
    }
  }
}