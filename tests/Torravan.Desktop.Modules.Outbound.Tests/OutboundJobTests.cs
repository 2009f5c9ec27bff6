using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using System.Reflection;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.StatServers;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar;
using Torravan.Desktop.Modules.Voice.Tests;
using Torravan.Enterprise.Services.Tests;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>
  /// The outbound jobs through the middle layer's campaign and outbound services, over a voice
  /// channel to the campaign server stand-in: the agent's campaign shows up with its state, a
  /// preview record is fetched and rejected, and a record is marked done with a call result.
  /// </summary>
  [Collection("Outbound")]
  public class OutboundJobTests
  {
    private const int Timeout = 10000;
    private readonly OutboundServerStandIn server;
    private readonly BlockingCollection<IEnvelope<ICampaign>> campaignEvents;
    private readonly BlockingCollection<IEnvelope<IChainRecord>> recordEvents;
    private readonly IDevice dn;
    private readonly ICampaignService campaigns;
    private readonly IOutboundService outbound;
    private readonly EnterpriseServiceProvider provider;
    private readonly MiddleLayer voice;
    private readonly Desktop desktop;

    /// <summary>
    /// The service providers for the test classes: under Mono a provider can be built only before the
    /// desktop core (whose WPF-typed fields do not load there) is in the domain, and scanning this
    /// module's types loads it.
    /// </summary>
    public sealed class Desktop : IDisposable
    {
      /// <summary>The agent's voice channel to the telephony stand-in, on which a preview record is called.</summary>
      public readonly MiddleLayer Voice = new MiddleLayer();
      public readonly OutboundServerStandIn Server = new OutboundServerStandIn();
      public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
      public readonly BlockingCollection<IEnvelope<ICampaign>> CampaignEvents = new BlockingCollection<IEnvelope<ICampaign>>();
      public readonly BlockingCollection<IEnvelope<IChainRecord>> RecordEvents = new BlockingCollection<IEnvelope<IChainRecord>>();
      public readonly IChannelService Channels;
      public readonly IClientChannel Channel;
      public readonly IDevice Dn;
      /// <summary>
      /// The DN of the agent's voice media in the campaign manager's tests, on the same channel (which the
      /// outbound service also holds): the campaign service keeps one handler per device, and the handler
      /// of these tests stays on Dn.
      /// </summary>
      public readonly IDevice CampaignDn;

      public Desktop()
      {
        Channels = Provider.Resolve<IChannelService>("channelService");
        Channels.CreateChannel("voice", new TServerConfiguration("voice") { Uri = Server.Uri });
        Channel = Channels.GetChannel("voice");
        Channels.Connect(Channel, Timeout);
        Provider.Resolve<IVoiceService>("voiceService").AddChannel(Channel);
        Dn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("1001", "Resources", DeviceType.Extension);
        Channels.BindDevice(Dn, Channel);
        CampaignDn = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("1002", "Resources", DeviceType.Extension);
        Channels.BindDevice(CampaignDn, Channel);
        Provider.Resolve<ICampaignService>("campaignService").RegisterEvents(Dn, CampaignEvents.Add);
        IOutboundService outbound = Provider.Resolve<IOutboundService>("outboundService");
        outbound.AddChannel(Channel);
        outbound.RegisterEvents(Channel, RecordEvents.Add);
      }

      public void Dispose()
      {
        Channels.Disconnect(Channel);
        Provider.Dispose();
        Server.Dispose();
        Voice.Dispose();
      }
    }

    public OutboundJobTests(Desktop desktop)
    {
      server = desktop.Server;
      server.NoRecords = false;
      campaignEvents = desktop.CampaignEvents;
      recordEvents = desktop.RecordEvents;
      IEnvelope<ICampaign> campaignLeft;
      while (campaignEvents.TryTake(out campaignLeft)) { }
      IEnvelope<IChainRecord> recordLeft;
      while (recordEvents.TryTake(out recordLeft)) { }
      dn = desktop.Dn;
      provider = desktop.Provider;
      voice = desktop.Voice;
      this.desktop = desktop;
      campaigns = desktop.Provider.Resolve<ICampaignService>("campaignService");
      outbound = desktop.Provider.Resolve<IOutboundService>("outboundService");
    }

    private ICampaign StartedCampaign()
    {
      campaigns.RequestCampaignStatus(dn, null);
      IEnvelope<ICampaign> started;
      Assert.True(campaignEvents.TryTake(out started, Timeout));
      return started.Body;
    }

    private IRecord PreviewRecord()
    {
      // The chain may hold a record an earlier test added to it.
      return PreviewChain().Records.Single(r => r.RecordHandle == OutboundServerStandIn.RecordHandle);
    }

    private IChainRecord PreviewChain()
    {
      campaigns.GetPreviewRecord(StartedCampaign(), null);
      // An acknowledgement of the previous test's request may still come in first.
      IEnvelope<IChainRecord> preview;
      do Assert.True(recordEvents.TryTake(out preview, Timeout));
      while (preview.Header.CurrentContext.ContextState != ContextStateType.Created);
      Assert.Equal(OutboundServerStandIn.ChainId, preview.Body.ChainID);
      return preview.Body;
    }

    /// <summary>
    /// Runs the "other number" command (OutboundModule registers it in "CallOutboundRecordNewNumber")
    /// on a pull preview holding the given chain; the agent has no voice media to dial on here.
    /// </summary>
    private bool AddNumberToChain(IChainRecord chain, object preview, List<Alert> alerts)
    {
      var container = new UnityContainerEx();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterInstance<IEnterpriseServiceProvider>(provider);
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object> { { "Place", Holder.Of<IPlace>(new Dictionary<string, object> { { "ListOfMedia", new ObservableCollection<IMedia>() } }) } }));
      var events = new EventAggregator();
      events.GetEvent<AlertEvent>().Subscribe(alerts.Add);
      container.RegisterInstance<IEventAggregator>(events);
      var command = (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Interactions.AddAndCallNewNumberOutboudRecordCommand, Torravan.Desktop.Modules.Outbound", true));
      return command.Execute(new Dictionary<string, object> { { "CommandParameter", preview }, { "OutboundRecord", chain.Records.Single(r => r.RecordHandle == OutboundServerStandIn.RecordHandle) },
        { "NewPhoneNumber", "5559876" }, { "PhoneNumberSelectedType", PhoneType.MOBILE }, { "AlertSection", "AddOutboundRecordNumberErrorRegion" } }, null);
    }

    /// <summary>
    /// The desktop's command manager with one chain of commands, as the modules register them; the chain
    /// is made without its constructor, which asks the WPF Application (not in Mono) for its dispatcher.
    /// </summary>
    private static void AddChain(IUnityContainer container, string name, List<CommandActivator> commands)
    {
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      Type chainType = Type.GetType("Torravan.Desktop.Infrastructure.Commands.ChainOfCommand, Torravan.Desktop.Infrastructure", true);
      object chain = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(chainType);
      chainType.GetField("log", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chain, new NullLogger());
      chainType.GetField("chainOfcommand", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chain, new List<IElementOfCommand>());
      container.RegisterInstance((IChainOfCommand)chain);
      container.Resolve<ICommandManager>().AddCommandToChainOfCommand(name, commands);
    }

    /// <summary>
    /// The module's outbound service as OutboundModule registers it, over the agent's voice channel to the
    /// campaign server, with the "StartPreviewRecordOutbound" chain; each preview interaction it asks
    /// the interaction manager for is handed to the given action.
    /// </summary>
    private IUnityContainer OutboundDesktop(Action<object[]> previews)
    {
      IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());
      OutboundOptions.CreateInstance(container.Resolve<IConfigManager>());
      AddChain(container, "StartPreviewRecordOutbound", new List<CommandActivator> { new CommandActivator {
        CommandType = Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Interactions.StartPreviewRecordOutboundCommand, Torravan.Desktop.Modules.Outbound", true), Name = "StartPreviewRecord" } });
      container.RegisterInstance<IEnterpriseServiceProvider>(provider);
      container.RegisterInstance<IEventAggregator>(new EventAggregator());
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>(new Dictionary<string, object> { { "CreateInteraction()", previews },
        { "CreateInteraction", Holder.Of<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction>(new Dictionary<string, object>()) } }));
      var media = Holder.Of<Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice>(new Dictionary<string, object> { { "Type", "MediaVoice" }, { "Channel", desktop.Channel } });
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object> { { "Place", Holder.Of<IPlace>(new Dictionary<string, object> { { "ListOfMedia", new ObservableCollection<IMedia> { media } } }) } }));
      container.RegisterInstance(Holder.Of<IConfigurationService>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IOutboundFields>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Infrastructure.ViewManager.IViewManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>(new Dictionary<string, object>()));
      Fixtures.RegisterAsModule<IIWOutboundService>(container, typeof(OutboundModule).AssemblyQualifiedName);
      return container;
    }

    // OutboundModule initializes its outbound service at each login and releases it at each
    // logout: after a log-off and a log-on a preview record starts one preview, not one per login.
    [Fact]
    public void OutboundServiceIsOneAcrossALogOffAndALogOn()
    {
      var previews = new BlockingCollection<object[]>();
      IUnityContainer container = OutboundDesktop(previews.Add);
      container.Resolve<IWOutboundService>().Initialize();
      container.Resolve<IWOutboundService>().Release();
      container.Resolve<IWOutboundService>().Initialize();
      try
      {
        IChainRecord chain = PreviewChain();
        IRecord record = chain.Records.Single(r => r.RecordHandle == OutboundServerStandIn.RecordHandle);
        object[] created;
        Assert.True(previews.TryTake(out created, Timeout));
        // The preview started is that of the record's chain.
        var context = (IDictionary<string, object>)((IDictionary<string, object>)created[1])["MakeOutboundPreviewContext"];
        Assert.Same(chain, context["OutboundChainRecord"]);
        // The acknowledgement of a later request comes after every handler of the preview record ran.
        outbound.RecordProcessed(dn, record, null, "", Timeout);
        Assert.Empty(previews);
      }
      finally { container.Resolve<IWOutboundService>().Release(); }
    }

    /// <summary>
    /// The module's campaign manager as OutboundModule registers it, over the agent's voice media on
    /// the voice channel to the campaign server (with the given state); the alerts it shows go to the given action.
    /// (No desktop core type in its signature: see Desktop.)
    /// </summary>
    private IUnityContainer CampaignDesktop(object state, Action<Alert> alerts)
    {
      IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());
      OutboundOptions.CreateInstance(container.Resolve<IConfigManager>());
      var events = new EventAggregator();
      events.GetEvent<AlertEvent>().Subscribe(alerts, true);
      container.RegisterInstance<IEventAggregator>(events);
      container.RegisterInstance<IEnterpriseServiceProvider>(provider);
      var media = Holder.Of<IMedia>(new Dictionary<string, object> { { "Type", "MediaVoice" }, { "Device", desktop.CampaignDn }, { "IsMediaCapacity", true }, { "MediaState", state } });
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object> { { "EntrepriseService", provider },
        { "Place", Holder.Of<IPlace>(new Dictionary<string, object> { { "ListOfMedia", new ObservableCollection<IMedia> { media } } }) } }));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Infrastructure.ViewManager.IViewManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<ICommandManager>(new Dictionary<string, object>()));
      container.RegisterType(typeof(ICampaignManager), Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Campaign.CampaignManager, Torravan.Desktop.Modules.Outbound", true), new ContainerControlledLifetimeManager());
      return container;
    }

    private void CampaignStatusRequested()
    {
      KeyValueCollection request;
      do Assert.True(server.Requests.TryTake(out request, Timeout));
      while ((string)request["GSW_AGENT_REQ_TYPE"] != "CampaignStatusRequest");
    }

    // The campaign manager asks the campaign status at login, and again when the agent logs the
    // voice media back on: its campaign events are registered once more on the media's channel.
    [Fact]
    public void CampaignStatusIsRequestedAgainAfterALogOffAndALogOn()
    {
      var state = (IMediaState)Activator.CreateInstance(Type.GetType("Torravan.Desktop.Modules.Core.Model.Agents.MediaState, Torravan.Desktop.Modules.Core", true),
        Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      ICampaignManager manager = CampaignDesktop(state, a => { }).Resolve<ICampaignManager>();
      KeyValueCollection left;
      while (server.Requests.TryTake(out left)) { }
      manager.Initialize();
      CampaignStatusRequested();

      state.State = Status.Logout;
      state.State = Status.Ready;
      CampaignStatusRequested();
    }

    // A voice media the place gets only after login (none at login) has its campaign status
    // asked for as well.
    [Fact]
    public void CampaignStatusIsRequestedForAVoiceMediaAddedAfterLogin()
    {
      var state = (IMediaState)Activator.CreateInstance(Type.GetType("Torravan.Desktop.Modules.Core.Model.Agents.MediaState, Torravan.Desktop.Modules.Core", true),
        Holder.Of<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>(new Dictionary<string, object>()));
      IUnityContainer container = CampaignDesktop(state, a => { });
      ObservableCollection<IMedia> medias = container.Resolve<IAgent>().Place.ListOfMedia;
      IMedia media = medias[0];
      medias.Clear();
      ICampaignManager manager = container.Resolve<ICampaignManager>();
      manager.Initialize();
      KeyValueCollection left;
      while (server.Requests.TryTake(out left)) { }

      medias.Add(media);
      CampaignStatusRequested();
    }

    // A campaign error reaches the module's campaign manager: "no record available" is shown to
    // the agent, and a negotiated logout the server refuses ends at once, the logout not deferred.
    // (The manager lists a campaign through a method that reads the WPF Application, which Mono
    // cannot load: the campaign the agent is on is listed here as it would list it.)
    [Fact]
    public void CampaignErrorsAreShownAndEndANegotiatedLogout()
    {
      var alerts = new BlockingCollection<Alert>();
      IUnityContainer container = CampaignDesktop(Holder.Of<IMediaState>(new Dictionary<string, object>()), alerts.Add);
      IMedia media = container.Resolve<IAgent>().Place.ListOfMedia[0];
      // As OutboundModule registers the manager and initializes it at login: it asks the campaign status on the agent's voice media.
      ICampaignManager manager = container.Resolve<ICampaignManager>();
      manager.Initialize();
      ICampaign started = campaigns.GetCampaign("Campaign1");
      for (int i = 0; i < 100 && (started == null || started.device != desktop.CampaignDn); i++)
      {
        System.Threading.Thread.Sleep(100);
        started = campaigns.GetCampaign("Campaign1");
      }
      manager.IWCampaigns.Add(new IWCampaign { Name = started.Name, Media = media, ESdkCampaign = started, State = started.State, Mode = started.Mode, IsItPossibleToRequestLogout = true });

      server.NoRecords = true;
      campaigns.GetPreviewRecord(started, null);
      Alert shown;
      Assert.True(alerts.TryTake(out shown, Timeout));
      Assert.Equal("Outbound.Campaign.MyCampaignsView.Error", shown.Id);

      var logout = (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Campaign.NegociatedLogoutCommand, Torravan.Desktop.Modules.Outbound", true));
      Assert.False(logout.Execute(new Dictionary<string, object> { { "Media", media } }, null));
      IWCampaign campaign = manager.GetIWCampaignByName(started.Name);
      Assert.Equal(0, campaign.LogoutTime);
      Assert.True(campaign.IsItPossibleToRequestLogout);
    }

    // The preview toolbar over the agent's voice media, as VoiceModule and OutboundModule join them;
    // typed object, as a module type in a test class's signatures loads WPF assemblies under Mono.
    private object PreviewToolbar()
    {
      IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());
      container.RegisterInstance<IEnterpriseServiceProvider>(voice.Provider);
      var media = (IMedia)VoiceMedia.Create(container, voice);
      media.MediaState.State = Status.Ready;
      OutboundOptions.CreateInstance(container.Resolve<IConfigManager>());
      // VoiceModule's "MediaVoiceMakeCall" chain (its RegisterCommands names a WPF-typed command Mono cannot load).
      AddChain(container, "MediaVoiceMakeCall", new List<CommandActivator>
      {
        new CommandActivator { CommandType = VoiceMedia.Type("Model.Agents.CheckAgentReservationVoiceMakeCallCommand"), Name = "CheckAgentReservationMakeCall" },
        new CommandActivator { CommandType = VoiceMedia.Type("Windows.Interactions.MediaView.InteractionVoiceView.CleanUpVoiceInteractionCommand"), Name = "CleanUpInteractionCode" },
        new CommandActivator { CommandType = typeof(Torravan.Desktop.Modules.Windows.Interactions.ValidateEditableDataInteractionCommand), Name = "ValidateEditableDataInteraction" },
        new CommandActivator { CommandType = VoiceMedia.Type("Model.Interactions.SetCallMonitoringGlobalCallUUIDCommand"), Name = "GlobalCallUUID" },
        new CommandActivator { CommandType = VoiceMedia.Type("Model.Interactions.MakeCallCommand"), Name = "MakeCall" }
      });
      Fixtures.Register<IRoutingBasedManager>(container, "Model.RoutingBase.RoutingBasedManager", true);
      container.RegisterType<IRoutingBasedTargetObject, RoutingBasedTargetObject>();
      container.RegisterInstance<IEventAggregator>(new EventAggregator());
      container.RegisterInstance(Holder.Of<IConfigurationHelper>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IStatServerService>(new Dictionary<string, object>()));
      container.Resolve(VoiceMedia.Type("Model.RoutingBase.RoutingBasedMediaVoice"));
      var person = (CfgPerson)Activator.CreateInstance(typeof(CfgPerson), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
      typeof(CfgPerson).GetMethod("Set", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(person, new object[] { "E1001", "EmployeeID" });
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object> { { "ConfPerson", person },
        { "Place", Holder.Of<IPlace>(new Dictionary<string, object> { { "ListOfMedia", new ObservableCollection<IMedia> { media } } }) } }));
      container.RegisterInstance(Holder.Of<IOutboundFields>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<ICampaignManager>(new Dictionary<string, object>()));
      return container.Resolve<InteractionPreviewToolbarViewModel>();
    }

    [Fact]
    public void PreviewRecordIsCalledOnTheAgentsVoiceMedia()
    {
      IChainRecord preview = PreviewChain();
      var toolbar = (InteractionPreviewToolbarViewModel)PreviewToolbar();
      // The number and record the toolbar's Initialize selects (its list filling makes a WPF combo box item, which Mono cannot load).
      toolbar.SelectedPhoneNumber = "5551234";
      toolbar.Interaction = Holder.Of<IInteractionPreview>(new Dictionary<string, object> { { "OutboundChainRecord", preview },
        { "GetAllAttachedData", new KeyValueCollection() }, { "CaseId", "case1" }, { "BundleId", "bundle1" } });
      typeof(InteractionPreviewToolbarViewModel).GetProperty("OutboundRecord").SetValue(toolbar, preview.Records.Single(r => r.RecordHandle == OutboundServerStandIn.RecordHandle));

      toolbar.CallOutboundPreviewRecord();
      Torravan.Platform.Commons.Protocols.IMessage request;
      do Assert.True(voice.Server.Requests.TryTake(out request, Timeout));
      while (request.Id != Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestMakeCall.MessageId);
      Assert.Equal("5551234", request["OtherDN"]);
      Assert.Equal("1001", request["ThisDN"]);
    }

    // A number listed twice in the chain is shown with a "_2" suffix; choosing it dials the
    // record's own number, not the text shown.
    [Fact]
    public void NumberShownWithASuffixIsCalledAsTheRecordsNumber()
    {
      IChainRecord preview = PreviewChain();
      var toolbar = (InteractionPreviewToolbarViewModel)PreviewToolbar();
      IRecord record = preview.Records.Single(r => r.RecordHandle == OutboundServerStandIn.RecordHandle);
      // The entry the toolbar's list filling (a WPF combo box item, which Mono cannot load) makes for the duplicate.
      var shown = (IDictionary<string, IRecord>)typeof(InteractionPreviewToolbarViewModel).GetField("outboundRecordsDictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(toolbar);
      shown["5551234_2"] = record;
      toolbar.SelectedPhoneNumber = "5551234_2";
      toolbar.Interaction = Holder.Of<IInteractionPreview>(new Dictionary<string, object> { { "OutboundChainRecord", preview },
        { "GetAllAttachedData", new KeyValueCollection() }, { "CaseId", "case1" }, { "BundleId", "bundle1" } });
      typeof(InteractionPreviewToolbarViewModel).GetProperty("OutboundRecord").SetValue(toolbar, record);

      toolbar.CallOutboundPreviewRecord();
      Torravan.Platform.Commons.Protocols.IMessage request;
      do Assert.True(voice.Server.Requests.TryTake(out request, Timeout));
      while (request.Id != Torravan.Platform.Voice.Protocols.TServer.Requests.Party.RequestMakeCall.MessageId);
      Assert.Equal("5551234", request["OtherDN"]);
    }

    [Fact]
    public void CampaignStatusListsTheAgentsCampaignAsRunning()
    {
      ICampaign campaign = StartedCampaign();
      Assert.Equal("Campaign1", campaign.Name);
      Assert.Equal(CampaignState.RUNNING, campaign.State);
      Assert.Equal(CampaignMode.PREVIEW, campaign.Mode);
      Assert.Same(campaign, campaigns.GetCampaign("Campaign1"));
    }

    [Fact]
    public void PreviewRecordIsFetchedThenRejected()
    {
      IRecord record = PreviewRecord();
      Assert.Equal(OutboundServerStandIn.RecordHandle, record.RecordHandle);
      Assert.Equal("5551234", record.PhoneNumber);

      IEnvelope<IChainRecord> rejected = outbound.RejectRecord(dn, record, null, null, Timeout);
      Assert.Equal(ContextStateType.Complete, rejected.Header.CurrentContext.ContextState);
    }

    // A preview record the campaign server sends without a call result (none yet) still comes
    // whole, under its own handle.
    [Fact]
    public void PreviewRecordWithoutACallResultComesWhole()
    {
      server.NoCallResult = true;
      IChainRecord chain;
      try { chain = PreviewChain(); }
      finally { server.NoCallResult = false; }

      IRecord record = Assert.Single(chain.Records, r => r.RecordHandle == OutboundServerStandIn.RecordHandle);
      Assert.Equal("5551234", record.PhoneNumber);
      Assert.Null(record.CallResult);
      Assert.DoesNotContain(chain.Records, r => r.RecordHandle == 0);
    }

    [Fact]
    public void RecordIsMarkedDoneWithTheChosenCallResult()
    {
      IRecord record = PreviewRecord();
      record.CallResult = OutboundFieldsConversion.OptionStringValueToCallResult("Answered");

      IEnvelope<IChainRecord> processed = outbound.RecordProcessed(dn, record, null, "", Timeout);
      Assert.Equal(ContextStateType.Complete, processed.Header.CurrentContext.ContextState);
      var sent = server.Requests.Last();
      Assert.Equal("RecordProcessed", sent["GSW_AGENT_REQ_TYPE"]);
      Assert.Equal((int)CallResult.ANSWER, sent["GSW_CALL_RESULT"]);
    }

    [Fact]
    public void OtherNumberIsAddedToThePreviewChainAndBecomesThePreviewRecord()
    {
      IChainRecord chain = PreviewChain();
      var values = new Dictionary<string, object> { { "OutboundChainRecord", chain } };
      var alerts = new List<Alert>();

      AddNumberToChain(chain, Holder.Of<IInteractionPreview>(values), alerts);
      var added = server.Requests.Last(r => (string)r["GSW_AGENT_REQ_TYPE"] == "AddRecord");
      Assert.Equal("5559876", added["GSW_PHONE"]);
      Assert.Equal((int)PhoneType.MOBILE, added["GSW_PHONE_TYPE"]);
      Assert.Equal(OutboundServerStandIn.ChainId, added["GSW_CHAIN_ID"]);
      // The chain read back holds the new record: the preview now shows it, to be dialled.
      var record = (IRecord)values["OutboundRecord"];
      Assert.Equal(OutboundServerStandIn.RecordHandle + 1, record.RecordHandle);
      Assert.Equal("5559876", record.PhoneNumber);
      Assert.Empty(alerts);
    }

    [Fact]
    public void CampaignStartedAlertBecomesAnImmediateBroadcastMessageToTheAgent()
    {
      ICampaign campaign = StartedCampaign();
      var container = new UnityContainerEx();
      container.RegisterInstance<IObjectContainer>(new ObjectContainer(container));
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object> { { "UserName", "agent1" } }));
      // As OutboundModule registers the campaign's broadcast message and its extension of the broadcast manager.
      container.RegisterType(typeof(IBroadcastMessageCampaign), Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast.BroadcastMessageCampaign, Torravan.Desktop.Modules.Outbound", true));
      container.RegisterType(typeof(IBroadcastManagerMessageExtension), Type.GetType("Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast.BroadcastManagerMessageCampaignExtension, Torravan.Desktop.Modules.Outbound", true), "BroadcastManagerMessageCampaignExtension");
      var extension = container.Resolve<IBroadcastManagerMessageExtension>("BroadcastManagerMessageCampaignExtension");
      // The alert CampaignManager raises in the public section for a started campaign.
      var alert = new AlertCampaign(AlertSection.Public, campaign, "CampaignStarted") { Id = "Outbound.Campaign.Started", Target = "Text", Parameters = new object[] { campaign.Name } };

      var message = (IBroadcastMessageCampaign)extension.CreateMessage(alert);
      Assert.Same(campaign, message.Campaign);
      Assert.Equal(BroadcastMessagePriority.Immediate, message.Priority);
      Assert.Equal("agent1", message.Topic);
      Assert.Equal("Outbound.Campaign.Started", message.SubjectKey);
      Assert.Null(extension.CreateMessage(new AlertError(AlertSection.Public) { Id = "Other" }));
    }

    // Error path: the campaign server refuses the preview record request; the campaign's event
    // comes back as an error with the server's code and text, which the agent sees as its text.
    [Fact]
    public void RefusedPreviewRecordRequestComesBackAsAnErrorWithTheServerText()
    {
      ICampaign campaign = StartedCampaign();
      server.NoRecords = true;
      campaigns.GetPreviewRecord(campaign, null);

      IEnvelope<ICampaign> refused;
      Assert.True(campaignEvents.TryTake(out refused, Timeout));
      Assert.Equal(ContextStateType.Error, refused.Header.CurrentContext.ContextState);
      Assert.Equal(0x6c, refused.Header.State);
      Assert.Equal("No records available", OCSErrors.GetErrorMessage(refused.Header.State, refused.Header.Message));
      Assert.Equal(0, recordEvents.Count);
    }

    // Error path: a request the campaign server does not answer ends at its time-out with the
    // state the reschedule toolbar reads as a time-out (-9) and a text the agent is shown. The
    // request carries the date as the campaign server's protocol library reads it.
    [Fact]
    public void UnansweredRescheduleEndsAsATimeOut()
    {
      var at = new DateTime(2030, 4, 1, 14, 30, 0, DateTimeKind.Local);
      IEnvelope<IChainRecord> reply = outbound.RescheduledRecord(dn, PreviewRecord(), at, CallBackType.Personal, null, null, 500);
      Assert.Equal(ContextStateType.Error, reply.Header.CurrentContext.ContextState);
      Assert.Equal(-9, reply.Header.State);
      Assert.StartsWith("Request has timed out after", reply.Header.Message);
      KeyValueCollection request;
      do Assert.True(server.Requests.TryTake(out request, Timeout));
      while ((string)request["GSW_AGENT_REQ_TYPE"] != "RecordReschedule");
      var read = (Torravan.Platform.Outbound.Protocols.OutboundDesktop.RecordReschedule)new Torravan.Platform.Outbound.Protocols.OutboundDesktop.OutboundDesktopFactory().Unmarshal(request);
      Assert.Equal(at.ToUniversalTime(), (DateTime)read.DateTime);
    }

    // Error path of every outbound request (add, reject, processed, reschedule, do-not-call,
    // cancel, update): the server's refusal ends the request's wait with its text, here the
    // "other number" command's add-record, which shows it to the agent.
    [Fact]
    public void RefusedAddRecordComesBackWithTheServerText()
    {
      IChainRecord chain = PreviewChain();
      var alerts = new List<Alert>();
      server.RefuseAdd = true;
      try
      {
        Assert.True(AddNumberToChain(chain, Holder.Of<IInteractionPreview>(new Dictionary<string, object> { { "OutboundChainRecord", chain } }), alerts));
      }
      finally { server.RefuseAdd = false; }

      Alert alert = Assert.Single(alerts);
      Assert.Equal("Outbound.NewNumberDialog.Error.AddRecordFails", alert.Id);
      Assert.Equal(new object[] { "Record already exists" }, alert.Parameters);
    }
  }

  [CollectionDefinition("Outbound")]
  public class OutboundCollection : ICollectionFixture<OutboundJobTests.Desktop> { }
}
