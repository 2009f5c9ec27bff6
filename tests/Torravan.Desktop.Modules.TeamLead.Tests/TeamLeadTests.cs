using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Xunit;
using IMessage = Torravan.Platform.Commons.Protocols.IMessage;

namespace Torravan.Desktop.Modules.TeamLead.Tests
{
  /// <summary>
  /// An interaction server on 127.0.0.1 (the project's server channel) that acknowledges each request
  /// (and refuses to report on the place "PlaceBad"), and a SIP server stand-in, with the middle layer
  /// connected to both for the supervisor's place and DN 7001. Made once for the collection, before the WPF-typed modules load (the service
  /// provider scans the loaded assemblies).
  /// </summary>
  public sealed class MiddleLayer : IDisposable
  {
    /// <summary>
    /// Milliseconds, used for every blocking wait here: queue takes, channel connects and the 50 ms
    /// polling loops (at most 200 polls).
    /// </summary>
    public const int Timeout = 10000;
    /// <summary>
    /// Port 0 lets the system pick a free port; the constructor reads the real one back from
    /// LocalEndPoint once the server is open.
    /// </summary>
    readonly ServerChannel server = new ServerChannel(new Endpoint("127.0.0.1", 0), new InteractionServerProtocolFactory());
    /// <summary>
    /// Receives the server side of the first client that registers; the constructor takes it out
    /// once, and it becomes the channel events are pushed on.
    /// </summary>
    readonly BlockingCollection<DuplexChannel> clients = new BlockingCollection<DuplexChannel>();
    /// <summary>
    /// Every request except that first registration, in arrival order. It is shared by all tests of
    /// the collection, which is why each test constructor empties it.
    /// </summary>
    public readonly BlockingCollection<IMessage> Requests = new BlockingCollection<IMessage>();
    public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
    public readonly IClientChannel Channel;
    public readonly IDevice Place;
    readonly DuplexChannel client;
    readonly Torravan.Enterprise.Services.Tests.TServerStandIn sip = new Torravan.Enterprise.Services.Tests.TServerStandIn();
    public readonly IClientChannel VoiceChannel;
    public readonly IDevice Dn;

    public MiddleLayer()
    {
      // The answer is sent before the request is recorded, so a client blocked on its request is
      // released even when no test reads the queue.
      server.Received += (sender, e) =>
      {
        var request = (IMessage)((MessageEventArgs)e).Message;
        IMessage answer = EventAck.Create();
        // Only a reporting request for "PlaceBad" is refused;
        // RefusedPlaceReportingAlertsAndMonitorsNothing relies on this EventError reaching the
        // service.
        if (request.Name == "RequestStartPlaceAgentStateReporting" && (string)request["PlaceId"] == "PlaceBad")
        {
          EventError error = EventError.Create();
          error.ErrorCode = 31;
          error.ErrorDescription = "Unknown place";
          answer = error;
        }
        // Copying ReferenceId lets the client match this answer to its pending request; an answer
        // without it would leave the request waiting.
        answer["ReferenceId"] = request["ReferenceId"];
        ((DuplexChannel)sender).Send(answer);
        // The first RequestRegisterClient is kept as the supervisor's connection and is never
        // queued; any later registration lands in Requests like other requests.
        if (request.Name == "RequestRegisterClient" && clients.Count == 0) clients.Add((DuplexChannel)sender);
        else Requests.Add(request);
      };
      // The server must be open before the channel is created, because the client's endpoint takes
      // its port from LocalEndPoint.
      server.Open();
      var channels = Provider.Resolve<IChannelService>("channelService");
      channels.CreateChannel("media", new InteractionServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port))
      {
        ClientName = "supervisor", ClientType = InteractionClient.AgentApplication
      });
      Channel = channels.GetChannel("media");
      // The registration this connection makes goes through the handler above and puts its
      // server-side channel into clients, which is waited for below.
      channels.Connect(Channel, Timeout);
      // The supervisor's media place, bound to the media channel through the open media service,
      // so services resolved later find it on that channel.
      Place = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("PlaceSup", "Resources", DeviceType.Media);
      ((OpenMediaService)Provider.Resolve<IOpenMediaService>("openmediaService")).AddChannel(Channel, Place);
      // Fails construction of the fixture if no client registered within Timeout; otherwise client
      // is set for ChatOffered and AgentLoggedOut.
      Assert.True(clients.TryTake(out client, Timeout));
      channels.CreateChannel("sip", new Torravan.Platform.ApplicationBlocks.Commons.Protocols.TServerConfiguration("sip") { Uri = sip.Uri });
      VoiceChannel = channels.GetChannel("sip");
      channels.Connect(VoiceChannel, Timeout);
      Provider.Resolve<IVoiceService>("voiceService").AddChannel(VoiceChannel);
      // DN 7001 is bound to the SIP channel; the call monitoring tests expect it as ThisDN when
      // the voice media's device is this DN.
      Dn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("7001", "Resources", DeviceType.Extension);
      channels.BindDevice(Dn, VoiceChannel);
    }

    /// <summary>The next request the SIP server got.</summary>
    public IMessage NextCallRequest()
    {
      IMessage request;
      // A missing request throws rather than returning null, so the test fails with a message
      // naming what did not come.
      if (!sip.Requests.TryTake(out request, Timeout)) throw new TimeoutException("no call request");
      return request;
    }

    /// <summary>The next request of that name the server got (others are passed over).</summary>
    public IMessage Next(string name)
    {
      IMessage request;
      // Requests of other names are taken and dropped, not put back. Each take waits up to Timeout
      // afresh, so a stream of other requests can stretch the total wait.
      do if (!Requests.TryTake(out request, Timeout)) throw new TimeoutException("no " + name);
      while (request.Name != name);
      return request;
    }

    /// <summary>The server tells the supervisor that an agent of a reported place joined a chat.</summary>
    public void ChatOffered(string interactionId, string placeId, string contactId)
    {
      // An EventPartyAdded for a chat at the given place, with the contact in user data under
      // ContactId, sent on the supervisor's connection as if the server had pushed it.
      EventPartyAdded added = EventPartyAdded.Create();
      added.Interaction = InteractionProperties.Create();
      added.Interaction.InteractionId = interactionId;
      added.Interaction.InteractionMediatype = "chat";
      added.Interaction.InteractionPlaceId = placeId;
      added.Interaction.InteractionUserData = new KeyValueCollection();
      added.Interaction.InteractionUserData.Add("ContactId", contactId);
      client.Send(added);
    }

    public void AgentLoggedOut(string agentId, string placeId)
    {
      // An agent logout for the agent at the place, stamped now;
      // AgentLogoutForgetsTheAgentsPlaceAndChats waits for the service to drop the agent
      // afterwards.
      client.Send(EventAgentLogout.Create(DateTime.Now, AgentDescription.Create(1, placeId, agentId), null));
    }

    public void Dispose()
    {
      // The provider is disposed before the servers it is connected to are closed.
      Provider.Dispose();
      server.Close();
      server.Dispose();
      sip.Dispose();
    }
  }

  /// <summary>
  /// Every class marked [Collection("TeamLead")] shares one MiddleLayer, made before the first of
  /// them runs, and xUnit runs those classes one at a time.
  /// </summary>
  [CollectionDefinition("TeamLead")]
  public class TeamLeadCollection : ICollectionFixture<MiddleLayer> { }

  /// <summary>The team lead service as the module registers it, supervising an agent's chats on the stand-in.</summary>
  [Collection("TeamLead")]
  public class TeamLeadTests
  {
    const int Timeout = MiddleLayer.Timeout;
    readonly MiddleLayer middle;
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own container and its own
    /// TeamLeadService singleton.
    /// </summary>
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());
    /// <summary>
    /// A fresh aggregator per test keeps alert subscriptions from one test out of another.
    /// </summary>
    readonly Microsoft.Practices.Composite.Wpf.Events.EventAggregator events = new Microsoft.Practices.Composite.Wpf.Events.EventAggregator();
    readonly object media;

    public TeamLeadTests(MiddleLayer middle)
    {
      this.middle = middle;
      IMessage earlier;
      // Drops requests left over from earlier tests so Next only sees requests this test causes.
      while (middle.Requests.TryTake(out earlier)) { }
      // The fake open media carries the fixture's media channel and is also the agent's only
      // available media, registered below.
      media = Fake<OpenMedia.Model.Agents.IMediaOpenMedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel } });
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance<IEventAggregator>(events);
      container.RegisterInstance(Fake<Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>
      {
        { "GetAvailableMedia", new List<Core.Model.Agents.IMedia> { (Core.Model.Agents.IMedia)media } }
      }));
      container.RegisterInstance(Fake<OpenMedia.Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "DevicePlace", middle.Place } }));
      container.RegisterInstance(Fake<Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object>
      {
        { "WorkingTenantName", "Resources" }, { "WorkingTenant", 1 }
      }));
    }

    /// <summary>
    /// The place given is what the statistics fake answers for the agent, so it becomes the PlaceId
    /// of the service's reporting request. Example: Service("PlaceA") leads to a
    /// RequestStartPlaceAgentStateReporting with PlaceId "PlaceA".
    /// </summary>
    ITeamLeadService Service(string agentPlace)
    {
      container.RegisterInstance(Fake<Core.SDK.StatServers.IStatServerService>.Create(new Dictionary<string, object> { { "GetPlaceFromAgent", agentPlace } }));
      // Container-controlled lifetime makes every later resolve in this container return the same
      // service.
      container.RegisterType<ITeamLeadService, TeamLeadService>(new ContainerControlledLifetimeManager());
      return container.Resolve<ITeamLeadService>();
    }

    /// <summary>
    /// Polls every 50 ms for up to Timeout until the agent's active interactions contain the id,
    /// then returns that dictionary; it throws TimeoutException otherwise.
    /// </summary>
    static IDictionary<string, Enterprise.Model.Interaction.IMonitoredInteraction> Tracked(ITeamLeadService service, string agent, string interactionId)
    {
      for (var waited = 0; waited < Timeout; waited += 50)
      {
        try
        {
          var chats = service.GetActiveInteractionsForAgent(agent);
          // A null dictionary means the service does not know the agent yet, and the loop keeps
          // polling.
          if (chats != null && chats.ContainsKey(interactionId)) return chats;
        }
        // The service's event thread may be changing the list while it is read: look again.
        catch (InvalidOperationException) { }
        Thread.Sleep(50);
      }
      throw new TimeoutException(interactionId + " not tracked");
    }

    [Fact]
    public void MonitorsTheAgentsChatsAndStopsMonitoring()
    {
      var service = Service("PlaceA");
      var chatMedia = (OpenMedia.Model.Agents.IMediaOpenMedia)media;
      // With Coach visibility and Agent scope, starting to monitor first asks the server to report
      // on the agent's place.
      Assert.True(service.StartMonitoring(chatMedia, "agent7", SupervisionMode.All, SupervisionVisibility.Coach, SupervisionScope.Agent));
      Assert.Equal("PlaceA", middle.Next("RequestStartPlaceAgentStateReporting")["PlaceId"]);

      // A chat of the agent's place: the supervisor joins it as coach.
      middle.ChatOffered("chat-1", "PlaceA", "c-1");
      // Once the place is reported, a chat offered there makes the service intrude with the
      // visibility asked for.
      var intrude = middle.Next("RequestIntrude");
      Assert.Equal("chat-1", intrude["InteractionId"]);
      Assert.Equal(VisibilityMode.Coach, intrude["VisibilityMode"]);

      // Once monitoring stops, a new chat is only tracked (and offered for manual monitoring).
      Assert.True(service.StopMonitoring(chatMedia, "agent7"));
      middle.ChatOffered("chat-2", "PlaceA", "c-2");
      // chat-2 is only tracked, so the test waits until the service lists it and then checks the
      // media type and contact taken from the offer.
      var chats = Tracked(service, "agent7", "chat-2");
      Assert.Equal("chat", chats["chat-2"].MediaType);
      Assert.Equal("c-2", chats["chat-2"].ContactId);
      Assert.False(chats.ContainsKey("chat-1"));
      // Requests still holds whatever Next did not consume, so an intrude for chat-2 would show up
      // here.
      Assert.DoesNotContain(middle.Requests, r => r.Name == "RequestIntrude");
    }

    [Fact]
    public void MonitorsTheAgentsCallsAndStopsMonitoring()
    {
      var service = Service("PlaceA");
      // The voice media's device is the fixture's DN 7001 on the SIP channel, and its switch is
      // SW1.
      var voice = Fake<Voice.Model.Agents.IMediaVoice>.Create(new Dictionary<string, object>
      {
        { "Channel", middle.VoiceChannel }, { "Device", middle.Dn }, { "SwitchName", "SW1" }
      });
      // The agent's DN is on the supervisor's switch: no location is sent.
      Assert.True(service.StartMonitoring(voice, "5002", "SW1", SupervisionMode.All, SupervisionVisibility.Coach, SupervisionScope.Agent));
      var start = middle.NextCallRequest();
      Assert.Equal("RequestMonitorNextCall", start.Name);
      Assert.Equal("7001", start["ThisDN"]);
      Assert.Equal("5002", start["OtherDN"]);
      // SupervisionMode.All maps to AllCalls; the third voice test shows Single mapping to
      // OneCall.
      Assert.Equal(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType.AllCalls, start["MonitorNextCallType"]);
      var data = (KeyValueCollection)start["Extensions"];
      // Coach visibility and Agent scope reach the switch in lower case in the request's
      // extensions.
      Assert.Equal("coach", data["MonitorMode"]);
      Assert.Equal("agent", data["MonitorScope"]);
      Assert.False(data.ContainsKey("Location"));

      // Stopping for a switch other than the media's own (SW2 against SW1) sends that switch as
      // Location.
      Assert.True(service.StopMonitoring(voice, "5002", "SW2"));
      var stop = middle.NextCallRequest();
      Assert.Equal("RequestCancelMonitoring", stop.Name);
      Assert.Equal("5002", stop["OtherDN"]);
      Assert.Equal("SW2", ((KeyValueCollection)stop["Extensions"])["Location"]);
    }

    [Fact]
    public void MonitorsFromTheMemberDnOfTheSupervisorsSwitchDevice()
    {
      var service = Service("PlaceA");
      // The voice media's device is a switch device grouping the agent's DN, as the desktop's is.
      var devices = middle.Provider.Resolve<IDeviceService>("deviceService");
      // A device named SW1 grouping extension 7002 is made the media's device, so the monitoring
      // request must name 7002 and not the fixture's 7001.
      var device = devices.CreateDevice("SW1", "Resources", DeviceType.Extension);
      devices.AddDevice(devices.CreateDevice("7002", "Resources", DeviceType.Extension), device, false);
      var voice = Fake<Voice.Model.Agents.IMediaVoice>.Create(new Dictionary<string, object>
      {
        { "Channel", middle.VoiceChannel }, { "Device", device }, { "SwitchName", "SW1" }
      });
      // An empty switch name with Single, Mute and Call; only ThisDN and the monitoring type are
      // checked.
      Assert.True(service.StartMonitoring(voice, "5002", "", SupervisionMode.Single, SupervisionVisibility.Mute, SupervisionScope.Call));
      var start = middle.NextCallRequest();
      Assert.Equal("7002", start["ThisDN"]);
      Assert.Equal(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType.OneCall, start["MonitorNextCallType"]);
    }

    [Fact]
    public void AnAgentsCallShowsInItsPresenceUnderTheKeyTheMenuLooksUp()
    {
      using (var statServer = new TeamCommunicator.Tests.StatServerStandIn())
      {
        statServer.Dns[0] = Tuple.Create("5002", 1, new[] { Torravan.Platform.Reporting.Protocols.StatServer.DnActions.NotReadyForNextCall,
          Torravan.Platform.Reporting.Protocols.StatServer.DnActions.CallInternal });
        // The desktop's presence service, with no presence sections of queues or routing points, on the statistics channel.
        var desktop = Fixtures.CreateContainer(new Dictionary<string, object>
        {
          { "teamcommunicator.queue-presence-metrics", "" }, { "teamcommunicator.interaction-queue-presence-metrics", "" }, { "teamcommunicator.routing-point-presence-metrics", "" }
        });
        // The presence options are created from the container's configuration before
        // PresenceService is resolved, which reads them.
        Core.SDK.Presence.PresenceOptions.CreateInstance(desktop.Resolve<Infrastructure.Configuration.IConfigManager>());
        desktop.RegisterInstance(Fake<Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "EntrepriseService", middle.Provider } }));
        desktop.RegisterInstance(Fake<Core.SDK.Configurations.IConfigurationService>.Create());
        desktop.RegisterInstance(Fake<Core.SDK.StatServers.IStatServerService>.Create(new Dictionary<string, object>
        {
          { "StatServerName", "StatServer" }, { "StatServerChannel", new Enterprise.Core.Channel("statistics", (IProtocolConfiguration)null, statServer.Client, null) }
        }));
        var presence = desktop.Resolve<Core.SDK.Presence.PresenceService>();
        presence.SubscribeAgentStatus("E-102", "Resources", "", null);
        // As TeamLeadControlExtension.IsPossibleToMonitor looks up the agent's call number on its switch.
        var voice = presence.GetAgentStatus("E-102", "Resources", "").MediaStatuses["5002" + "@" + "switch1"];
        Assert.Equal(Enterprise.Services.Model.MediaStatus.Held, voice.Status);
      }
    }

    [Fact]
    public void RefusedPlaceReportingAlertsAndMonitorsNothing()
    {
      var service = Service("PlaceBad");
      var alerts = new List<Alert>();
      // The second argument keeps the lambda subscribed even though nothing else holds it.
      events.GetEvent<AlertEvent>().Subscribe(a => alerts.Add(a), true);
      // The fixture answers this place's reporting request with EventError, so StartMonitoring
      // returns false.
      Assert.False(service.StartMonitoring((OpenMedia.Model.Agents.IMediaOpenMedia)media, "agent8", SupervisionMode.All, SupervisionVisibility.Mute, SupervisionScope.Agent));
      // Exactly one alert must be raised, with this id.
      Assert.Equal("TeamLead.StartMonitoringError", Assert.Single(alerts).Id);
      // The agent is left unknown: null, not an empty dictionary.
      Assert.Null(service.GetActiveInteractionsForAgent("agent8"));
    }

    [Fact]
    public void AgentLogoutForgetsTheAgentsPlaceAndChats()
    {
      var service = Service("PlaceC");
      Assert.True(service.StartMonitoring((OpenMedia.Model.Agents.IMediaOpenMedia)media, "agent9", SupervisionMode.All, SupervisionVisibility.Mute, SupervisionScope.Agent));
      // Monitoring is stopped before the chat is offered, so the chat is only tracked and the
      // service sends no intrude.
      Assert.True(service.StopMonitoring((OpenMedia.Model.Agents.IMediaOpenMedia)media, "agent9"));
      middle.ChatOffered("chat-3", "PlaceC", "c-3");
      Tracked(service, "agent9", "chat-3");

      middle.AgentLoggedOut("agent9", "PlaceC");
      // Polls every 50 ms until the service forgets the agent, failing once Timeout has passed.
      for (var waited = 0; service.GetActiveInteractionsForAgent("agent9") != null; waited += 50)
      {
        Assert.True(waited < Timeout, "agent9 still monitored");
        Thread.Sleep(50);
      }
    }
  }

  /// <summary>
  /// The supervisor's interaction toolbar, following the bundle of the interactions it shows. In the
  /// collection, so that the middle layer is made before the toolbar's WPF-typed modules load.
  /// </summary>
  [Collection("TeamLead")]
  public class TeamLeadToolbarTests
  {
    [Fact]
    public void AMonitoredInteractionThatLeavesLeavesNoMonitoringButtons()
    {
      // Builds a bundle whose only interaction is the one given.
      Func<Core.Model.Interactions.IInteraction, Core.Model.Interactions.IInteractionsBundle> Bundle = monitored =>
        Fake<Core.Model.Interactions.IInteractionsBundle>.Create(new Dictionary<string, object>
        {
          { "Interactions", new System.Collections.ObjectModel.ObservableCollection<Core.Model.Interactions.IInteraction> { monitored } }
        });
      var container = Fixtures.CreateContainer(new Dictionary<string, object>());
      var toolbar = new Views.Interactions.Toolbar.TeamLeadToolbarViewModel(Fake<Infrastructure.Commands.ICommandManager>.Create(), new Torravan.Platform.Commons.Logging.NullLogger(),
        Fake<ITeamLeadService>.Create(), container);
      var call = Fake<Voice.Model.Interactions.IInteractionVoice>.Create(new Dictionary<string, object>
      {
        { "IsMonitoredByMe", true }, { "IsItPossibleToReleaseCall", true }
      });
      var chat = Fake<OpenMedia.Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object>
      {
        { "IsMonitoredByMe", true }, { "IsItPossibleToReleaseChat", true }
      });

      // After a monitored call is shown, clearing the bundle must reset both the general flag and
      // the voice stop flag.
      toolbar.Bundle = Bundle(call);
      Assert.True(toolbar.AreThereMonitoredInteractions);
      toolbar.Bundle = null;
      Assert.False(toolbar.AreThereMonitoredInteractions);
      Assert.False(toolbar.IsItPossibleToStopMonitoringVoice);

      // The same for a monitored chat and the chat stop flag.
      toolbar.Bundle = Bundle(chat);
      Assert.True(toolbar.AreThereMonitoredInteractions);
      toolbar.Bundle = null;
      Assert.False(toolbar.AreThereMonitoredInteractions);
      Assert.False(toolbar.IsItPossibleToStopMonitoringChat);
    }
  }
}
