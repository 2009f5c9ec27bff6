using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Outbound.Tests;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services.Tests;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  /// <summary>
  /// Calls and IM sessions reaching the core's interaction manager through the voice module's
  /// extensions, registered as VoiceModule registers them, against the telephony stand-in.
  /// </summary>
  [Collection("Voice")]
  public class VoiceInteractionTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object> { { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" } });

    public VoiceInteractionTests(MiddleLayer middle)
    {
      this.middle = middle;
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
    }

    object Manager(object media)
    {
      Fixtures.Register<IInteractionManager>(container, "Model.Interactions.InteractionManager", true);
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
      Fixtures.Register<IIdTranslator>(container, "Model.Interactions.IdTranslator", true);
      Fixtures.Register<ICase>(container, "Model.Interactions.Case");
      Fixtures.Register<IInteractionsBundle>(container, "Model.Interactions.InteractionsBundle");
      // The agent as the core module registers it; its place offers the voice media, as the core's place loading fills it.
      container.RegisterType(typeof(IAgent), Type.GetType("Torravan.Desktop.Modules.Core.Model.Agents.Agent, Torravan.Desktop.Modules.Core", true), new ContainerControlledLifetimeManager());
      Fixtures.Register<IMyAgentState>(container, "Model.Agents.MyAgentState");
      container.RegisterInstance(Holder.Of<IStateDurationHelper>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Sounds.IJukebox>(new Dictionary<string, object>()));
      ((IMedia)media).IsSelected = true;
      var place = Holder.Of<IPlace>(new Dictionary<string, object> { { "ListOfPossibleMedia", new ObservableCollection<IMedia> { (IMedia)media } }, { "ListOfMedia", new ObservableCollection<IMedia>() } });
      container.RegisterInstance<Torravan.Desktop.Infrastructure.DependencyInjection.IObjectContainer>(new Torravan.Desktop.Infrastructure.DependencyInjection.ObjectContainer(container));
      // What an interaction resolves, as the core module registers it.
      container.RegisterType(typeof(IConfigDictionary), Type.GetType("Torravan.Desktop.Modules.Core.Configuration.ConfigAttachedData, Torravan.Desktop.Modules.Core", true), "ConfigAttachedData");
      container.RegisterType(typeof(IConfigDictionary), Type.GetType("Torravan.Desktop.Modules.Core.Configurations.ConfigVolatile, Torravan.Desktop.Modules.Core", true), "ConfigVolatile");
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedDataManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.SDK.StatServers.IStatServerService>(new Dictionary<string, object>()));
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedCase>(container, "DisplayFormat.FormattedCase");
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedBundle>(container, "DisplayFormat.FormattedBundle");
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedBundleParty>(container, "DisplayFormat.FormattedBundleParty");
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedParty>(container, "DisplayFormat.FormattedParty");
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedInteractionVoice>(container, "DisplayFormat.FormattedInteractionVoice");
      Fixtures.Register<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedInteractionIM>(container, "DisplayFormat.FormattedInteractionIM");
      container.RegisterType(typeof(IInteractionManagerMediaExtension), VoiceMedia.Type("Model.Agents.InteractionManagerMediaVoiceExtension"), "InteractionManagerMediaVoiceExtension", new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IInteractionManagerInteractionExtension), VoiceMedia.Type("Model.Interactions.InteractionManagerInteractionVoiceExtension"), "InteractionManagerInteractionVoiceExtension", new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IInteractionManagerInteractionExtension), VoiceMedia.Type("Model.Interactions.InteractionManagerInteractionIMExtension"), "InteractionManagerInteractionIMExtension", new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice), VoiceMedia.Type("Model.Interactions.InteractionVoice"));
      container.RegisterType(typeof(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM), VoiceMedia.Type("Model.Interactions.InteractionIM"));
      // The stand-in gives every call the same connection id: calls earlier tests left are dropped first.
      ((Torravan.Enterprise.Services.IInteractionDomain)middle.Voice).DeleteInteractions();
      var manager = container.Resolve<IInteractionManager>();
      manager.Initialize(middle.Provider);
      // The login hands the agent the place's selected medias.
      var agent = container.Resolve<IAgent>();
      agent.Place = place;
      agent.Login();
      return manager;
    }

    /// <summary>The log out releases the agent's medias.</summary>
    void Logout()
    {
      container.Resolve<IAgent>().Release();
    }

    static Torravan.Platform.Voice.Protocols.TServer.Events.EventRinging Ringing(int connId, string from)
    {
      var ringing = Torravan.Platform.Voice.Protocols.TServer.Events.EventRinging.Create();
      ringing.ConnID = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(connId);
      ringing.ThisDN = "1001";
      ringing.OtherDN = from;
      return ringing;
    }

    [Fact]
    public void MadeAndIncomingCallsAndIMSessionsBecomeInteractionsOfTheirKind()
    {
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)VoiceMedia.Create(container, middle);
      media.MediaCapacities.Add("im");
      // The media's start adds the enterprise protocols of its capacities to its channel.
      VoiceMedia.Type("Model.Agents.MediaVoiceHelper").GetMethod("AddESDKProtocol").Invoke(null, new object[] { middle.Channel, media, new Torravan.Platform.Commons.Logging.NullLogger() });
      var manager = (IInteractionManager)Manager(media);
      Func<string, Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction> interaction = id =>
        System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(id) != null, MiddleLayer.Timeout) ? manager.GetInteractionByEntrepriseId(id) : null;

      try
      {
        // The "MediaVoiceMakeCall" chain's command, from the voice media.
        Assert.False(((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.MakeCallCommand"))).Execute(
          new Dictionary<string, object> { { "CommandParameter", media }, { "Destination", "1002" }, { "MakeCallType", MakeCallType.Regular } }, null));
        var madeInteraction = interaction(TServerStandIn.Call.ToString());
        Assert.IsAssignableFrom<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice>(madeInteraction);
        // A consultation from the call is filed in the call's case.
        var consult = middle.Voice.InitiateTransfer(madeInteraction.EntrepriseInteractionCurrent, "1003", null, null, null, null).Body;
        Assert.Equal(madeInteraction.CaseId, interaction(consult.Id).CaseId);

        // A call rung in from another DN of the switch (internal) with attached data (an integer among it) is typed
        // internal, as the interaction bar reads it, and shows its data, as the case data reads it.
        var ringing = Ringing(0x2001, "1005");
        ringing.CallType = Torravan.Platform.Voice.Protocols.TServer.CallType.Internal;
        ringing.UserData = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "CustomerName", "Ann Lee" }, { "GSW_CHAIN_ID", 7 } };
        middle.Server.Send(ringing);
        var incoming = interaction(new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2001).ToString());
        Assert.IsAssignableFrom<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice>(incoming);
        Assert.Equal(Torravan.Enterprise.Model.Protocol.MediaDirectionType.In, incoming.EntrepriseInteractionCurrent.IdType.Direction);
        Assert.Equal(true, incoming.EntrepriseInteractionCurrent.IdType.Internal);
        // Its customer, as the interaction and the interaction bar read it, is its other party, identified by its number.
        Assert.Equal("1005", incoming.EntrepriseInteractionCurrent.Customer?.Name);
        Assert.True(incoming.EntrepriseInteractionCurrent.Customer.IsIdentified);
        Assert.Equal("Ann Lee", incoming.GetAllAttachedData().GetAsString("CustomerName"));
        Assert.Equal("EventRinging", incoming.EntrepriseLastInteractionEvent.Name);
        // A call whose data names a held case (as a call made for a preview record names the record's) joins it.
        var named = Ringing(0x2003, "1009");
        named.UserData = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "IW_CaseUid", incoming.CaseId } };
        middle.Server.Send(named);
        Assert.Equal(incoming.CaseId, interaction(new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2003).ToString()).CaseId);
        // The toaster's and toolbar's chains act on the call the interaction holds (release waits for the
        // interaction's own update, which needs WPF's dispatcher).
        foreach (var command in new[] { "AnswerCallCommand", "HoldCallCommand", "RetrieveCallCommand" })
          ((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions." + command))).Execute(new Dictionary<string, object> { { "CommandParameter", incoming } }, null);
        var sent = new List<string>();
        Torravan.Platform.Commons.Protocols.IMessage request;
        while (sent.Count < 3 && middle.Server.Requests.TryTake(out request, MiddleLayer.Timeout))
          if (Convert.ToString(request["ConnID"]) == incoming.EntrepriseInteractionCurrent.Id) sent.Add(request.Name);
        Assert.Equal(new[] { "RequestAnswerCall", "RequestHoldCall", "RequestRetrieveCall" }, sent);

        var offered = Ringing(0x2002, "1007");
        offered.MediaType = Torravan.Platform.Voice.Protocols.TServer.MediaType.MediaChat;
        middle.Server.Send(offered);
        var session = interaction(new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2002).ToString());
        Assert.IsAssignableFrom<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM>(session);

        // A message the other party sends on the session reaches the IM interaction.
        var message = Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent.Create();
        message.ThisDN = "1001";
        message.ConnID = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2002);
        message.UserData = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Message", "hello" }, { "ContentType", "PlainText" } };
        middle.Server.Send(message);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => ((IIMInteraction)session.EntrepriseInteractionCurrent).IMEvent.OfType<IIMMessage>().Any(m => m.Content == "hello" && m.Party.Nickname == "1007"), MiddleLayer.Timeout));
      }
      finally
      {
        Logout();
      }
    }

    [Fact]
    public void AHeldCallOffersRetrieveAndReleaseAndNotMarkDone()
    {
      // The agent's roles grant hold/retrieve and release.
      container.Resolve<IConfigManager>().DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "InteractionWorkspace.Voice.canHoldRetrieveCall", "true" }, { "InteractionWorkspace.Voice.canReleaseCall", "true" } }));
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)VoiceMedia.Create(container, middle);
      // The agent's DN on a switch with a policy, as the voice media's extension makes its device.
      var devices = middle.Provider.Resolve<Torravan.Enterprise.Services.IDeviceService>("deviceService");
      var dn = devices.CreateDevice("1031", "Resources", Torravan.Enterprise.Model.Device.DeviceType.Extension);
      middle.Channels.BindDevice(dn, middle.Channel);
      var config = new Torravan.Enterprise.SwitchAbstraction.SwitchConfig(new[] { Torravan.Enterprise.Model.Device.DeviceType.Extension });
      var virtualDevice = devices.CreateDevice("SIPSwitch", "Resources", "SIPSwitch::8.0.4", config, new[] { dn })[0];
      var agent = (Torravan.Enterprise.Agent.IAgent)middle.Identities.CreateIdentity("agent31");
      middle.Identities.SetDevice(agent, virtualDevice);
      media.EntrepriseAgent = agent;
      var manager = (IInteractionManager)Manager(media);
      try
      {
        var ringing = Ringing(0x2004, "1005");
        ringing.ThisDN = "1031";
        middle.Server.Send(ringing);
        var id = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2004).ToString();
        Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(id) != null, MiddleLayer.Timeout));
        var call = (Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice)manager.GetInteractionByEntrepriseId(id);
        ((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.AnswerCallCommand"))).Execute(new Dictionary<string, object> { { "CommandParameter", call } }, null);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => call.EntrepriseInteractionCurrent.State == InteractionStateType.Connected, MiddleLayer.Timeout));
        ((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.HoldCallCommand"))).Execute(new Dictionary<string, object> { { "CommandParameter", call } }, null);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => call.EntrepriseInteractionCurrent.State == InteractionStateType.Held, MiddleLayer.Timeout));

        // The rights the interaction's own update computes after each event (that update runs on
        // WPF's dispatcher), which the toolbar's buttons read.
        call.UpdateActionPossibles(false);
        Assert.True(call.IsItPossibleToRetrieveCall);
        Assert.True(call.IsItPossibleToReleaseCall);
        Assert.False(call.IsItPossibleToMarkDone);
      }
      finally
      {
        Logout();
        middle.Channels.UnbindDevice(dn, middle.Channel);
      }
    }

    [Fact]
    public void ACallTheSupervisorsDNObservesReachesTheDesktopAsMonitoredInTheEventsMode()
    {
      var manager = (IInteractionManager)Manager(VoiceMedia.Create(container, middle));
      try
      {
        // The switch brings the supervisor's DN into the monitored DN's call: ringing, then established, as observer in the request's mode.
        foreach (var observed in new Torravan.Platform.Voice.Protocols.TServer.Events.EventRinging[] { Ringing(0x2005, "1006"), null })
        {
          var e = observed ?? (Torravan.Platform.Commons.Protocols.IMessage)Torravan.Platform.Voice.Protocols.TServer.Events.EventEstablished.Create();
          e["ConnID"] = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2005);
          e["ThisDN"] = "1001";
          e["OtherDN"] = "1006";
          e["ThirdPartyDN"] = "1008";
          e["ThisDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleObserver;
          e["Extensions"] = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "MonitorMode", "coach" }, { "MonitorScope", "agent" } };
          middle.Server.Send(e);
        }
        var id = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2005).ToString();
        Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(id) != null
          && manager.GetInteractionByEntrepriseId(id).EntrepriseInteractionCurrent.State == InteractionStateType.Connected, MiddleLayer.Timeout));
        // What the voice interaction's update (run on WPF's dispatcher, not under Mono) reads for its monitoring mode:
        // its own party a supervisor whose role's visibility is the mode's (coach: Coaching), beside the monitored DN and the call's other party.
        var call = manager.GetInteractionByEntrepriseId(id).EntrepriseInteractionCurrent;
        Assert.Equal(new[] { "1001", "1006", "1008" }, call.Parties.Select(p => p.Name));
        var owner = call.Owner;
        Assert.Equal(PartyInfoType.Supervisor, owner.PartyType);
        Assert.Equal(Torravan.Enterprise.Model.ComponentModel.PartyType.Supervisor, owner.Role.RoleProfile);
        Assert.Equal(Torravan.Enterprise.Model.ComponentModel.Visibility.CoachingOnly, owner.Role.Visibility);
      }
      finally
      {
        Logout();
      }
    }

    [Fact]
    public void ARecordingPartyAddedToTheCallAndDeletedLeavesItsPartiesAsBefore()
    {
      var manager = (IInteractionManager)Manager(VoiceMedia.Create(container, middle));
      try
      {
        var id = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2006);
        // The switch's events on the agent's DN: a call rung in and established, the recorder added to it by the
        // agent's single-step conference (Record), then deleted (Stop); and so again.
        var established = Torravan.Platform.Voice.Protocols.TServer.Events.EventEstablished.Create();
        var added = Torravan.Platform.Voice.Protocols.TServer.Events.EventPartyAdded.Create();
        added["OtherDN"] = "gcti::record";
        added["OtherDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleNewParty;
        added["ThirdPartyDN"] = "1001";
        added["ThirdPartyDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleAddedBy;
        var deleted = Torravan.Platform.Voice.Protocols.TServer.Events.EventPartyDeleted.Create();
        deleted["ThirdPartyDN"] = "gcti::record";
        Func<string[], bool> parties = names => System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(id.ToString()) != null
          && manager.GetInteractionByEntrepriseId(id.ToString()).EntrepriseInteractionCurrent.Parties.Select(p => p.Name).SequenceEqual(names), MiddleLayer.Timeout);
        middle.Server.Send(Ringing(0x2006, "1005"));
        foreach (var e in new Torravan.Platform.Commons.Protocols.IMessage[] { established, added, deleted, added, deleted })
        {
          e["ConnID"] = id;
          e["ThisDN"] = "1001";
          if (!e.Contains("OtherDN")) e["OtherDN"] = "1005";
          middle.Server.Send(e);
          // What the voice interaction's update reads for the recording (its gcti::record party).
          Assert.True(parties(e == added ? new[] { "1001", "1005", "gcti::record" } : new[] { "1001", "1005" }));
          // And the call stays rung in (the interaction bar's type of it).
          Assert.Equal(Torravan.Enterprise.Model.Protocol.MediaDirectionType.In, manager.GetInteractionByEntrepriseId(id.ToString()).EntrepriseInteractionCurrent.IdType.Direction);
        }
      }
      finally
      {
        Logout();
      }
    }

    [Fact]
    public void APartyTheSwitchChangesReplacesTheCallsCustomer()
    {
      var manager = (IInteractionManager)Manager(VoiceMedia.Create(container, middle));
      try
      {
        var id = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2007);
        // A call rung in from 1005 and established; 1005 then single-step transfers it to 1009 (the call keeps its id).
        var established = Torravan.Platform.Voice.Protocols.TServer.Events.EventEstablished.Create();
        var changed = Torravan.Platform.Voice.Protocols.TServer.Events.EventPartyChanged.Create();
        changed["OtherDN"] = "1009";
        changed["ThirdPartyDN"] = "1005";
        changed["PreviousConnID"] = id;
        changed["ThisDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleDestination;
        changed["ThirdPartyDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleTransferredBy;
        changed["CallState"] = (int)Torravan.Platform.Voice.Protocols.TServer.CallState.Transferred;
        middle.Server.Send(Ringing(0x2007, "1005"));
        foreach (var e in new Torravan.Platform.Commons.Protocols.IMessage[] { established, changed })
        {
          e["ConnID"] = id;
          e["ThisDN"] = "1001";
          if (!e.Contains("OtherDN")) e["OtherDN"] = "1005";
          middle.Server.Send(e);
        }
        // What the interaction bar and the case read: the party the call is now with.
        Func<Torravan.Enterprise.Model.Interaction.IInteraction> call = () => manager.GetInteractionByEntrepriseId(id.ToString())?.EntrepriseInteractionCurrent;
        Assert.True(System.Threading.SpinWait.SpinUntil(() => call() != null && call().Parties.Select(p => p.Name).SequenceEqual(new[] { "1001", "1009" }), MiddleLayer.Timeout));
        Assert.Equal("1009", call().Customer?.Name);
        Assert.Equal("1009", call().Target?.Name);
      }
      finally
      {
        Logout();
      }
    }

    [Fact]
    public void ACallTheSwitchRenamesByAPartyChangeGoesOnUnderItsNewId()
    {
      var manager = (IInteractionManager)Manager(VoiceMedia.Create(container, middle));
      try
      {
        var consultation = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2008);
        var transferred = new Torravan.Platform.Voice.Protocols.TServer.ConnectionId(0x2009);
        // 1006 consults the agent (rung in and answered), then completes its transfer of 1005's call: the switch
        // tells the agent's DN the call's own id, the consultation's as the previous one.
        var established = Torravan.Platform.Voice.Protocols.TServer.Events.EventEstablished.Create();
        established["ConnID"] = consultation;
        established["ThisDN"] = "1001";
        established["OtherDN"] = "1006";
        var changed = Torravan.Platform.Voice.Protocols.TServer.Events.EventPartyChanged.Create();
        changed["ConnID"] = transferred;
        changed["PreviousConnID"] = consultation;
        changed["ThisDN"] = "1001";
        changed["OtherDN"] = "1005";
        changed["ThirdPartyDN"] = "1006";
        changed["ThisDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleDestination;
        changed["ThirdPartyDNRole"] = Torravan.Platform.Voice.Protocols.TServer.DNRole.RoleTransferredBy;
        // A consultation rings naming the call it was made from.
        var ringing = Ringing(0x2008, "1006");
        ringing["PreviousConnID"] = transferred;
        middle.Server.Send(ringing);
        middle.Server.Send(established);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(consultation.ToString()) != null
          && manager.GetInteractionByEntrepriseId(consultation.ToString()).EntrepriseInteractionCurrent.State == InteractionStateType.Connected, MiddleLayer.Timeout));
        var call = (Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice)manager.GetInteractionByEntrepriseId(consultation.ToString());
        Assert.True(call.EntrepriseInteractionCurrent.IsConsultCall());
        middle.Server.Send(changed);
        // The same interaction of the desktop goes on under the call's id, no longer a consultation (which its release would close by itself).
        Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(transferred.ToString()) != null, MiddleLayer.Timeout));
        Assert.Same(call, manager.GetInteractionByEntrepriseId(transferred.ToString()));
        Assert.Single(manager.Interactions);
        Assert.False(call.EntrepriseInteractionCurrent.IsConsultCall());

        // The agent's release goes out on the call's id (what the "InteractionVoiceReleaseCall" chain's command sends, its guard
        // reading the interaction's own update, which needs WPF's dispatcher), and its EventReleased ends the interaction.
        Torravan.Platform.Commons.Protocols.IMessage request;
        while (middle.Server.Requests.TryTake(out request)) { }
        middle.Voice.ReleaseCall(call.EntrepriseInteractionCurrent, null, null);
        while (middle.Server.Requests.TryTake(out request, MiddleLayer.Timeout) && request.Name != "RequestReleaseCall") { }
        Assert.Equal(transferred.ToString(), Convert.ToString(request?["ConnID"]));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => call.EntrepriseLastInteractionEvent.Name == "EventReleased"
          && call.EntrepriseInteractionCurrent.State == InteractionStateType.Ended, MiddleLayer.Timeout));
        // The rights the interaction's own update computes (the toolbar's Mark Done).
        call.UpdateActionPossibles(false);
        Assert.True(call.IsItPossibleToMarkDone);
      }
      finally
      {
        Logout();
      }
    }

    [Fact]
    public void ACompletedTwoStepTransfersConsultationReachesTheDesktopReleasedAsTheDeleteItClosesOn()
    {
      var manager = (IInteractionManager)Manager(VoiceMedia.Create(container, middle));
      // The contexts of the consultation's releases the voice service publishes (to the interaction manager as to this handler).
      var states = new System.Collections.Concurrent.ConcurrentQueue<ContextStateType>();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> handler = e =>
      {
        if (e.Header.CurrentContext.msg.Name == "EventReleased" && e.Body.Id == TServerStandIn.Consult.ToString()) states.Enqueue(e.Header.CurrentContext.ContextState);
      };
      middle.Voice.RegisterEvents(middle.Channel, handler);
      try
      {
        // The agent's established call consults 1003 (a two-step transfer).
        var call = middle.Voice.MakeCall(middle.Agent, middle.Channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
        var established = Torravan.Platform.Voice.Protocols.TServer.Events.EventEstablished.Create();
        established["ConnID"] = TServerStandIn.Call;
        established["ThisDN"] = "1001";
        established["OtherDN"] = "1002";
        middle.Server.Send(established);
        Func<Torravan.Enterprise.Model.Interaction.IInteraction> current = () => manager.GetInteractionByEntrepriseId(call.Id)?.EntrepriseInteractionCurrent;
        Assert.True(System.Threading.SpinWait.SpinUntil(() => current()?.State == InteractionStateType.Connected, MiddleLayer.Timeout));
        var consult = middle.Voice.InitiateTransfer(current(), "1003", null, null, null, null).Body;
        Assert.True(System.Threading.SpinWait.SpinUntil(() => manager.GetInteractionByEntrepriseId(consult.Id) != null, MiddleLayer.Timeout));
        var consultation = manager.GetInteractionByEntrepriseId(consult.Id);
        // The toolbar's "InteractionVoiceCompleteTransfer" chain on the consultation; the switch releases the held call, then the consultation.
        Assert.False(((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.CompleteTransferCommand"))).Execute(
          new Dictionary<string, object> { { "CommandParameter", consultation } }, null));
        var released = Torravan.Platform.Voice.Protocols.TServer.Events.EventReleased.Create();
        released["ConnID"] = TServerStandIn.Consult;
        released["ThisDN"] = "1001";
        released["OtherDN"] = "1003";
        released["CallType"] = Torravan.Platform.Voice.Protocols.TServer.CallType.Consult;
        released["CallState"] = (int)Torravan.Platform.Voice.Protocols.TServer.CallState.Transferred;
        middle.Server.Send(released);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => consultation.EntrepriseLastInteractionEvent?.Name == "EventReleased", MiddleLayer.Timeout));
        // What the voice interaction's update (run on WPF's dispatcher, not under Mono) closes a consultation on by itself,
        // through the "InteractionVoiceAutoCloseConsult" chain and no Mark Done: a consult call's release published as Deleted.
        Assert.True(consultation.EntrepriseInteractionCurrent.IsConsultCall());
        Assert.True(System.Threading.SpinWait.SpinUntil(() => states.Contains(ContextStateType.Deleted), MiddleLayer.Timeout), string.Join(",", states));
      }
      finally
      {
        middle.Voice.UnRegisterEvents(middle.Channel, handler);
        Logout();
      }
    }

    [Fact]
    public void ASecondDNOfThePlaceRegistersAndEachDNPublishesItsOwnEventsOnly()
    {
      var devices = middle.Provider.Resolve<Torravan.Enterprise.Services.IDeviceService>("deviceService");
      var dn = middle.Agent.Devices.Values.First(d => d.Name == "1001");
      var other = devices.CreateDevice("1002", "Resources", Torravan.Enterprise.Model.Device.DeviceType.Extension);
      middle.Channels.BindDevice(other, middle.Channel);
      var seen = new System.Collections.Concurrent.BlockingCollection<string>();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>> handler = e => seen.Add(e.Header.CurrentContext.msg.Name + " " + e.Header.CurrentContext.msg["ThisDN"]);
      devices.RegisterEvents(dn, handler);
      try
      {
        // The second DN's registration reaches its status (the first DN registered before it).
        Assert.True(System.Threading.SpinWait.SpinUntil(() => "registered".Equals(((Torravan.Enterprise.Model.ComponentModel.IController)other.Controller).State.ToString(), StringComparison.OrdinalIgnoreCase), MiddleLayer.Timeout));
        foreach (var number in new[] { "1002", "1001" })
        {
          var dnd = Torravan.Platform.Voice.Protocols.TServer.Events.EventDNDOn.Create();
          dnd.ThisDN = number;
          middle.Server.Send(dnd);
        }
        string first;
        Assert.True(seen.TryTake(out first, MiddleLayer.Timeout));
        Assert.Equal("EventDNDOn 1001", first);
      }
      finally
      {
        devices.UnRegisterEvents(dn, handler);
        middle.Channels.UnbindDevice(other, middle.Channel);
      }
    }

    [Fact]
    public void ARequestOfTheSwitchPolicysVirtualDeviceGoesOutOnItsMemberDNWhoseEventsReachIt()
    {
      var devices = middle.Provider.Resolve<Torravan.Enterprise.Services.IDeviceService>("deviceService");
      var dn = devices.CreateDevice("1011", "Resources", Torravan.Enterprise.Model.Device.DeviceType.Extension);
      middle.Channels.BindDevice(dn, middle.Channel);
      // As the voice media's extension makes the device of a DN on a switch with a policy.
      var config = new Torravan.Enterprise.SwitchAbstraction.SwitchConfig(new[] { Torravan.Enterprise.Model.Device.DeviceType.Extension });
      var virtualDevice = devices.CreateDevice("SIPSwitch", "Resources", "SIPSwitch::8.0.4", config, new[] { dn })[0];
      var agent = (Torravan.Enterprise.Agent.IAgent)middle.Identities.CreateIdentity("agent11");
      middle.Identities.SetDevice(agent, virtualDevice);
      var seen = new System.Collections.Concurrent.BlockingCollection<string>();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>> handler = e => { if (e.Header.CurrentContext.msg.Name == "EventDNDOn") seen.Add(e.Header.CurrentContext.msg["ThisDN"] as string); };
      devices.RegisterEvents(virtualDevice, handler);
      try
      {
        Torravan.Platform.Commons.Protocols.IMessage request;
        // Requests of earlier tests are dropped.
        while (middle.Server.Requests.TryTake(out request)) { }
        var call = middle.Voice.MakeCall(agent, middle.Channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
        while (middle.Server.Requests.TryTake(out request, MiddleLayer.Timeout) && request.Name != "RequestMakeCall") { }
        Assert.Equal("1011", request["ThisDN"]);
        // The switch's policy allows releasing the dialling call (the toolbar's flags, indexed by action).
        Assert.True(System.Threading.SpinWait.SpinUntil(() => call.ActionsTransitions != null && call.ActionsTransitions[(int)Torravan.Enterprise.SwitchAbstraction.ProtocolAction.ReleaseCall], MiddleLayer.Timeout));

        var dnd = Torravan.Platform.Voice.Protocols.TServer.Events.EventDNDOn.Create();
        dnd.ThisDN = "1011";
        middle.Server.Send(dnd);
        string first;
        Assert.True(seen.TryTake(out first, MiddleLayer.Timeout));
        Assert.Equal("1011", first);

        // The agent's state on the channel is the one its member DN's events give (the media's Ready/Not Ready rest on it).
        var login = Torravan.Platform.Voice.Protocols.TServer.Events.EventAgentLogin.Create();
        login["ThisDN"] = "1011";
        middle.Server.Send(login);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => agent.State(middle.Channel) == Torravan.Enterprise.Agent.AgentStateType.LoggedOn, MiddleLayer.Timeout));
      }
      finally
      {
        devices.UnRegisterEvents(virtualDevice, handler);
        middle.Channels.UnbindDevice(dn, middle.Channel);
      }
    }

    [Fact]
    public void ACallOfTheVirtualDeviceTheVoiceMediaBindsIsOwnedByItsMemberDNAndKeptAcrossItsEvents()
    {
      var devices = middle.Provider.Resolve<Torravan.Enterprise.Services.IDeviceService>("deviceService");
      middle.Channels.CreateChannel("voice21", new Torravan.Platform.ApplicationBlocks.Commons.Protocols.TServerConfiguration("voice21") { Uri = middle.Server.Uri });
      var channel = middle.Channels.GetChannel("voice21");
      middle.Channels.Connect(channel, MiddleLayer.Timeout);
      middle.Voice.AddChannel(channel);
      // As the voice media's extension makes the device of its DN and the media binds it to its channel.
      var dn = devices.CreateDevice("1021", "Resources", Torravan.Enterprise.Model.Device.DeviceType.Extension);
      var config = new Torravan.Enterprise.SwitchAbstraction.SwitchConfig(new[] { Torravan.Enterprise.Model.Device.DeviceType.Extension });
      var virtualDevice = devices.CreateDevice("SIPSwitch", "Resources", "SIPSwitch::8.0.4", config, new[] { dn })[0];
      middle.Channels.BindDevice(virtualDevice, channel);
      var agent = (Torravan.Enterprise.Agent.IAgent)middle.Identities.CreateIdentity("agent21");
      middle.Identities.SetDevice(agent, virtualDevice);
      try
      {
        var call = middle.Voice.MakeCall(agent, channel, "1002", MakeCallType.Regular, null, null, null, null, null).Body;
        var held = middle.Voice.HoldCall(call, null, null).Body;
        Assert.Equal("1021", held.Owner.Device[0].Name);
        Assert.Equal(ProfileType.IClientInboundAgentPlacing, held.Profile);
        Assert.Equal(InteractionStateType.Held, held.State);
      }
      finally
      {
        middle.Channels.UnbindDevice(virtualDevice, channel);
        middle.Channels.Disconnect(channel);
      }
    }

    [Fact]
    public void TheIMWindowStartedBeforeItsSessionGetsTheChatSessionAndItsMessagesBothWays()
    {
      var media = (Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice)VoiceMedia.Create(container, middle);
      media.MediaCapacities.Add("im");
      media.GetType().GetProperty("IMService").SetValue(media, middle.Provider.Resolve<Torravan.Enterprise.Services.IIMService>("IMService"));
      // The media's start adds the enterprise protocols of its capacities to its channel.
      VoiceMedia.Type("Model.Agents.MediaVoiceHelper").GetMethod("AddESDKProtocol").Invoke(null, new object[] { middle.Channel, media, new Torravan.Platform.Commons.Logging.NullLogger() });
      var manager = (IInteractionManager)Manager(media);
      try
      {
        // The team communicator's "InteractionIMStart" chain: the window's interaction first, then the session.
        var parameters = new Dictionary<string, object> { { "CommandParameter", media }, { "Destination", "1008" }, { "MakeCallType", MakeCallType.Regular } };
        Assert.False(((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.StartIMCommand"))).Execute(parameters, null));
        var window = manager.GetInteractionById((string)parameters["CreatedInteraction"]);
        Assert.IsAssignableFrom<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM>(window);
        Assert.False(((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.MakeIMCommand"))).Execute(parameters, null));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => window.EntrepriseInteractionCurrent != null, MiddleLayer.Timeout));
        Assert.Same(window, manager.GetInteractionByEntrepriseId(window.EntrepriseInteractionCurrent.Id));
        Assert.Single(manager.Interactions);
        // The session is a chat session: its call names the chat media, as the telephony server tells it back.
        var session = Assert.IsAssignableFrom<IIMInteraction>(window.EntrepriseInteractionCurrent);

        // The "InteractionIMSendMessage" chain: the message goes out as a user event on the session's call.
        Assert.False(((Torravan.Desktop.Infrastructure.Commands.IElementOfCommand)container.Resolve(VoiceMedia.Type("Model.Interactions.SendMessageCommand"))).Execute(
          new Dictionary<string, object> { { "CommandParameter", window }, { "Message", "hi" } }, null));
        Torravan.Platform.Commons.Protocols.IMessage request;
        Torravan.Platform.Voice.Protocols.TServer.CommonProperties sent = null;
        while (sent == null && middle.Server.Requests.TryTake(out request, MiddleLayer.Timeout))
          if (request.Name == "RequestDistributeUserEvent") sent = (Torravan.Platform.Voice.Protocols.TServer.CommonProperties)request["UserEvent"];
        Assert.Equal(session.Id, sent.ConnID.ToString());
        Assert.Equal("hi", sent.UserData.GetAsString("Message"));
        // The server tells it back on the session (the agent's own message); the answer is sent once it is taken, as each event's messages replace the last.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => ((IIMInteraction)window.EntrepriseInteractionCurrent).IMEvent.OfType<IIMMessage>().Any(m => m.Content == "hi" && m.Party.Nickname == "1001"), MiddleLayer.Timeout));

        // The other party's answer on the session reaches it.
        var answer = Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent.Create();
        answer.ThisDN = "1001";
        answer.OtherDN = "1008";
        answer.ConnID = sent.ConnID;
        answer.UserData = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Message", "hello" }, { "ContentType", "PlainText" } };
        middle.Server.Send(answer);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => ((IIMInteraction)window.EntrepriseInteractionCurrent).IMEvent.OfType<IIMMessage>().Any(m => m.Content == "hello" && m.Party.Nickname == "1008"), MiddleLayer.Timeout));
      }
      finally
      {
        Logout();
      }
    }
  }
}
