using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using IMessage = Torravan.Platform.Commons.Protocols.IMessage;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>A desktop-side object reduced to the properties a test gives it (others return their default).</summary>
  class Holder : RealProxy
  {
    readonly IDictionary<string, object> values;

    public Holder(Type type, IDictionary<string, object> values) : base(type) { this.values = values; }

    public static T Of<T>(IDictionary<string, object> values) { return (T)new Holder(typeof(T), values).GetTransparentProxy(); }

    public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
    {
      var m = (IMethodCallMessage)msg;
      var method = (System.Reflection.MethodInfo)m.MethodBase;
      object result;
      if (!values.TryGetValue(m.MethodName.StartsWith("get_") ? m.MethodName.Substring(4) : m.MethodName, out result)
          && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
        result = Activator.CreateInstance(method.ReturnType);
      return new ReturnMessage(result, null, 0, m.LogicalCallContext, m);
    }
  }

  /// <summary>
  /// The middle layer connected to an interaction server stand-in, made once for the collection (its
  /// service provider scans the loaded assemblies, which fails under Mono once the WPF-typed modules are
  /// loaded, so it is made before any test loads them).
  /// </summary>
  public sealed class MiddleLayer : IDisposable
  {
    public readonly InteractionServerStandIn Server = new InteractionServerStandIn();
    public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
    public readonly IClientChannel Channel;
    public readonly IDevice Place;
    readonly BlockingCollection<IEnvelope<IOpenMediaInteraction>> created = new BlockingCollection<IEnvelope<IOpenMediaInteraction>>();
    readonly DuplexChannel client;
    int ticket;

    public MiddleLayer()
    {
      var channels = Provider.Resolve<IChannelService>("channelService");
      channels.CreateChannel("media", new InteractionServerProtocol(Server.Endpoint) { ClientName = "agent", ClientType = InteractionClient.AgentApplication });
      Channel = channels.GetChannel("media");
      channels.Connect(Channel, 10000);
      Place = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("Place1", "Resources", DeviceType.Media);
      var media = (OpenMediaService)Provider.Resolve<IOpenMediaService>("openmediaService");
      // As the module's place media join the channel (UtilsMediaOpenMedia.AddESDKProtocol), then bind the place.
      Type.GetType("Torravan.Desktop.Modules.OpenMedia.Model.Agents.UtilsMediaOpenMedia, Torravan.Desktop.Modules.OpenMedia", true)
        .GetMethod("AddESDKProtocol").Invoke(null, new object[] { Channel, new Torravan.Platform.Commons.Logging.NullLogger() });
      channels.BindDevice(Place, Channel);
      Assert.Equal("RequestRegisterClient", Server.Next().Name);
      media.AddChannel(Channel, Place);
      media.EventSubscription.Register(e => { if (e.Header.CurrentContext.ContextState == ContextStateType.Created) created.Add(e); });
      Assert.True(Server.Clients.TryTake(out client, 10000));
    }

    /// <summary>The server offers the place a new interaction of the given media type; returns it as the middle layer made it.</summary>
    public IOpenMediaInteraction Invite(string id, string mediaType, Torravan.Platform.Commons.Collections.KeyValueCollection userData = null)
    {
      EventInvite invite = EventInvite.Create();
      invite.TicketId = ++ticket;
      invite.Interaction = InteractionProperties.Create();
      invite.Interaction.InteractionId = id;
      invite.Interaction.InteractionMediatype = mediaType;
      invite.Interaction.InteractionUserData = userData ?? new Torravan.Platform.Commons.Collections.KeyValueCollection();
      client.Send(invite);
      IEnvelope<IOpenMediaInteraction> offered;
      Assert.True(created.TryTake(out offered, 10000));
      Assert.Equal(id, offered.Body.Id);
      return offered.Body;
    }

    /// <summary>The next request the server got (Drain drops those of earlier tests).</summary>
    public IMessage Next() { return Server.Next(); }

    public void Drain() { IMessage m; while (Server.Requests.TryTake(out m)) { } }

    public void Dispose()
    {
      Provider.Dispose();
      Server.Dispose();
    }
  }

  [CollectionDefinition("OpenMedia")]
  public class OpenMediaCollection : ICollectionFixture<MiddleLayer> { }

  /// <summary>The module's commands on open media interactions, run as its chains run them, against the stand-in.</summary>
  [Collection("OpenMedia")]
  public class OpenMediaCommandTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());

    public OpenMediaCommandTests(MiddleLayer middle)
    {
      this.middle = middle;
      middle.Drain();
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Model.Agents.IAgentMultimedia>(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
    }

    static Type ModuleType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.OpenMedia." + name + ", Torravan.Desktop.Modules.OpenMedia", true);
    }

    bool Run(string commandType, Dictionary<string, object> parameters)
    {
      return ((IElementOfCommand)container.Resolve(ModuleType(commandType))).Execute(parameters, null);
    }

    static object Desktop<T>(IOpenMediaInteraction interaction, string mediaType)
    {
      return Holder.Of<T>(new Dictionary<string, object> { { "EntrepriseOpenMediaInteractionCurrent", interaction }, { "EntrepriseInteractionCurrent", interaction }, { "MediaType", mediaType } });
    }

    [Fact]
    public void WorkItemOfferedByTheServerIsAcceptedThroughTheAcceptChainCommand()
    {
      var offered = middle.Invite("itx-wi", "workitem");
      // As WorkItemModule ("InteractionWorkItemAccept"), EmailModule ("ToasterInteractionEmailAccept") and
      // OpenMediaModule ("InteractionInternalConferenceInviteAccept") register it.
      bool stop = Run("Model.Interactions.InteractionOpenMediaAcceptCommand", new Dictionary<string, object> { { "CommandParameter", Desktop<Model.Interactions.IInteractionOpenMedia>(offered, "workitem") } });
      Assert.False(stop);
      var request = middle.Next();
      Assert.Equal("RequestAccept", request.Name);
      Assert.Equal("itx-wi", request["InteractionId"]);
      Assert.Equal(InteractionStateType.Connected, offered.State);
    }

    [Fact]
    public void PageModeSmsIsAcceptedWithTheAcceptRequestOnly()
    {
      var offered = middle.Invite("itx-sms", "sms");
      bool stop = Run("Model.Interactions.Sms.InteractionSmsAcceptCommand", new Dictionary<string, object> { { "CommandParameter", Desktop<Model.Interactions.Sms.IInteractionSms>(offered, "sms") } });
      Assert.False(stop);
      var request = middle.Next();
      Assert.Equal("RequestAccept", request.Name);
      Assert.Equal("itx-sms", request["InteractionId"]);
    }

    [Fact]
    public void InteractionTakenFromAWorkbinIsPulledToThePlace()
    {
      // As the workbins and contact history open an interaction ("InteractionOpenMediaPull" chains).
      Assert.False(Run("Model.Interactions.PullInteractionOpenMediaCommand", new Dictionary<string, object> { { "CommandParameter", "itx-wb" } }));
      var request = middle.Next();
      Assert.Equal("RequestPull", request.Name);
      Assert.Equal("itx-wb", ((Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestPull)request).PullParameters["InteractionId"]);
    }

    [Fact]
    public void AcceptedChatConferenceInviteJoinsTheAgentAndAutoAnswersTheOwnerChat()
    {
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<ICommandManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Microsoft.Practices.Composite.Events.IEventAggregator>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Alerts.IErrorCodeManager>(new Dictionary<string, object>()));
      // As OpenMediaModule registers them.
      container.RegisterType(typeof(Model.Interactions.Invite.IInteractionInternalConferenceInviteManager), ModuleType("Model.Interactions.Invite.InteractionInternalConferenceInviteManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Model.Interactions.Invite.IItemInvite), ModuleType("Model.Interactions.Invite.ItemInvite"));
      var invites = container.Resolve<Model.Interactions.Invite.IInteractionInternalConferenceInviteManager>();

      var offered = middle.Invite("itx-invite", "chat");
      var invite = Holder.Of<Model.Interactions.Invite.IInteractionInternalConferenceInvite>(new Dictionary<string, object>
      {
        { "EntrepriseOpenMediaInteractionCurrent", offered }, { "EntrepriseInteractionCurrent", offered }, { "MediaType", "chat" }, { "GetOwnerInteractionId", "itx-owner" }
      });
      var parameters = new Dictionary<string, object> { { "CommandParameter", invite }, { "Destination", "agent1" } };
      // The chat extension's final parameters: an invitation for a consultation joins with internal visibility.
      ((Model.Interactions.Invite.IInteractionInternalConferenceInviteExtension)Activator.CreateInstance(ModuleType("Model.Interactions.Chat.ChatInteractionInternalConferenceInviteExtension")))
        .UpdateFinalCommandParameters(parameters, Holder.Of<Model.Interactions.Invite.IInteractionInternalConferenceInvite>(new Dictionary<string, object> { { "GetAttachedData", "InitConsultation" } }));
      Assert.Equal("int", parameters["Visibility"]);
      try
      {
        Assert.False(Run("Model.Interactions.Invite.InteractionInternalConferenceInviteConferenceAgentCommand", parameters));
        var request = middle.Next();
        Assert.Equal("RequestConference", request.Name);
        Assert.Equal("itx-invite", request["InteractionId"]);
        Assert.True(invites.IsAutoAnswerInteraction("itx-owner"));
      }
      finally
      {
        invites.StoppedInvite("itx-invite");
      }
    }

    [Fact]
    public void InternalConferenceInviteFromTheServerCanBeAcceptedAsAConferenceOfItsOwnerChat()
    {
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigAttachedData", new MemoryDictionary(new Dictionary<string, object>()));
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigVolatile", new MemoryDictionary(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedDataManager>(new Dictionary<string, object>()));
      var place = Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>(new Dictionary<string, object> { { "ListOfMedia", new System.Collections.ObjectModel.ObservableCollection<Torravan.Desktop.Modules.Core.Model.Agents.IMedia>() } });
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>(new Dictionary<string, object> { { "Place", place } }));
      var userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
      userData.Add("InternalConferenceInviteOwnerInteractionId", "itx-owner");

      // As OpenMediaModule registers it for IInteractionInternalConferenceInvite.
      var invite = (Model.Interactions.Invite.IInteractionInternalConferenceInvite)container.Resolve(ModuleType("Model.Interactions.Invite.InteractionInternalConferenceInvite"));
      Assert.Equal("InteractionInternalConferenceInvite", invite.Type);
      invite.EntrepriseInteractionCurrent = middle.Invite("itx-conf", "chat", userData);
      Assert.False(invite.IsItPossibleToAccept);
      // The state the module reads for an invitation (the middle layer reports it as PresentedIn: see the report).
      invite.GetType().GetProperty("State").SetValue(invite, InteractionStateType.Inviting);
      Assert.Equal("itx-owner", invite.GetOwnerInteractionId());
      Assert.True(invite.IsItPossibleToAccept);
      Assert.True(invite.IsItPossibleToAcceptConference);
      Assert.False(invite.IsForcedAutoAnswer);
    }

    [Fact]
    public void PlaceInQueueSendsTheInteractionToTheQueueAndAnErrorStopsTheChain()
    {
      var offered = middle.Invite("itx-q", "email");
      Assert.False(Run("Model.Interactions.InteractionOpenMediaPlaceInQueueCommand", new Dictionary<string, object> { { "CommandParameter", offered }, { "Destination", "queue1" } }));
      var request = middle.Next();
      Assert.Equal("RequestPlaceInQueue", request.Name);
      Assert.Equal("queue1", request["Queue"]);

      Assert.True(Run("Model.Interactions.InteractionOpenMediaPlaceInQueueCommand", new Dictionary<string, object> { { "CommandParameter", offered }, { "Destination", "broken" } }));
    }
  }
}
