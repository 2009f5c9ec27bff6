using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Tests;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Desktop.Modules.Outbound.Tests;
using Xunit;

namespace Torravan.Desktop.Modules.Callback.Tests
{
  /// <summary>
  /// The middle layer on an interaction server stand-in, its callback service registered on the
  /// multimedia channel as the module's IWCallbackService registers it; made once, before the
  /// tests load the desktop assemblies (the service provider's scan fails under Mono after that).
  /// </summary>
  public sealed class MiddleLayer : IDisposable
  {
    public readonly InteractionServerStandIn Server = new InteractionServerStandIn();
    public readonly EnterpriseServiceProvider Provider = new EnterpriseServiceProvider(null);
    readonly BlockingCollection<ICallbackInteraction> offered = new BlockingCollection<ICallbackInteraction>();
    readonly DuplexChannel client;
    int ticket;

    public MiddleLayer()
    {
      var channels = Provider.Resolve<IChannelService>("channelService");
      channels.CreateChannel("media", new InteractionServerProtocol(Server.Endpoint) { ClientName = "agent", ClientType = InteractionClient.AgentApplication });
      var channel = channels.GetChannel("media");
      channels.Connect(channel, 10000);
      var place = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("Place1", "Resources", DeviceType.Media);
      Provider.Resolve<IOpenMediaService>("openmediaService").AddChannel(channel, place);
      Provider.Resolve<ICallbackService>("callbackService").RegisterEvents(channel, e =>
      {
        if (e.Header.CurrentContext.ContextState == ContextStateType.Created) offered.Add(e.Body);
      });
      Assert.True(Server.Clients.TryTake(out client, 10000));
    }

    /// <summary>The server offers the place a web callback with these "WCB_" data.</summary>
    public ICallbackInteraction Offer(string id, string number, int attempts)
    {
      var data = new KeyValueCollection();
      data.Add("WCB_CUSTOMER_NUMBER", number);
      data.Add("WCB_TYPE", 2);
      data.Add("WCB_ATTEMPTS", attempts);
      data.Add("WCB_TIME_SHIFT", 0);
      data.Add("WCB_START_TIME", "2026-12-14 10:00:00");
      data.Add("WCB_END_TIME", "2026-12-14 11:00:00");
      EventInvite invite = EventInvite.Create();
      invite.TicketId = ++ticket;
      invite.Interaction = InteractionProperties.Create();
      invite.Interaction.InteractionId = id;
      invite.Interaction.InteractionMediatype = "webcallback";
      invite.Interaction.InteractionUserData = data;
      client.Send(invite);
      ICallbackInteraction callback;
      Assert.True(offered.TryTake(out callback, 10000));
      Assert.Equal(id, callback.Id);
      return callback;
    }

    public void Drain() { IMessage m; while (Server.Requests.TryTake(out m)) { } }

    public void Dispose()
    {
      Provider.Dispose();
      Server.Dispose();
    }
  }

  [CollectionDefinition("Callback")]
  public class CallbackCollection : ICollectionFixture<MiddleLayer> { }

  /// <summary>The module's callback commands, run as its chains run them, against the stand-in.</summary>
  [Collection("Callback")]
  public class CallbackJobTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container;
    readonly Dictionary<string, object> options = new Dictionary<string, object>
    {
      { CallbackOptions.CallbackCompleteQueueKey, "cb-done" }, { CallbackOptions.CallbackInformationContentKey, "PhoneNumber,Type" }
    };

    public CallbackJobTests(MiddleLayer middle)
    {
      this.middle = middle;
      middle.Drain();
      container = Fixtures.CreateContainer(options);
      CallbackOptions.CreateInstance(container.Resolve<IConfigManager>());
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Holder.Of<IConfigurationService>(new Dictionary<string, object>()));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
    }

    // Signatures name no desktop type: the test discovery would load the desktop assemblies before the middle layer is made.
    bool Run(string command, object interaction)
    {
      var type = Type.GetType("Torravan.Desktop.Modules.Callback.Model.Interactions." + command + ", Torravan.Desktop.Modules.Callback", true);
      return ((IElementOfCommand)container.Resolve(type)).Execute(new Dictionary<string, object> { { "CommandParameter", interaction } }, null);
    }

    static object Desktop(ICallbackInteraction callback, Dictionary<string, object> values = null)
    {
      values = values ?? new Dictionary<string, object>();
      values["EntrepriseCallbackInteractionCurrent"] = callback;
      return Holder.Of<IInteractionCallback>(values);
    }

    // A callback the server offers is shown with the number, type and window of its web callback
    // (the rows CallbackHelper shows are WPF case data: they are built from these properties).
    [Fact]
    public void OfferedCallbackIsShownWithItsNumberTypeAndWindow()
    {
      var callback = middle.Offer("itx-cb1", "5551234", 1);
      Assert.Equal("5551234", callback.CbPhoneNumber);
      Assert.Equal(CallbackType.Scheduled, callback.CbType);

      // CallbackProperties is internal to the module: reached by name.
      var properties = Type.GetType("Torravan.Desktop.Modules.Callback.Windows.CallbackProperties, Torravan.Desktop.Modules.Callback", true);
      var shown = Activator.CreateInstance(properties, callback.AttachedDataInformation);

      Assert.Equal("5551234", properties.GetProperty("WcbCustomerNumber").GetValue(shown));
      Assert.Equal(CallbackType.Scheduled, properties.GetProperty("WcbType").GetValue(shown));
      Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), properties.GetProperty("WcbStartTime").GetValue(shown));
    }

    // Marking a callback done records the agent's disposition as its result, then places it in the complete queue.
    [Fact]
    public void MarkDoneRecordsTheDispositionAndPlacesTheCallbackInTheCompleteQueue()
    {
      var callback = middle.Offer("itx-cb2", "5551234", 1);
      var answered = Holder.Of<IDispositionCodeValue>(new Dictionary<string, object> { { "Name", "Answered" } });
      var disposition = Holder.Of<IDispositionCode>(new Dictionary<string, object> { { "SelectedDispositionCodeValue", answered } });

      Assert.False(Run("MarkProcessedInteractionCallbackCommand", Desktop(callback, new Dictionary<string, object> { { "DispositionCode", disposition } })));

      var saved = middle.Server.Next();
      Assert.Equal("RequestChangeProperties", saved.Name);
      Assert.Equal("Answered", ((KeyValueCollection)saved["ChangedProperties"])["WCB_RESULT"]);
      var queued = middle.Server.Next();
      Assert.Equal("RequestPlaceInQueue", queued.Name);
      Assert.Equal("cb-done", queued["Queue"]);
    }

    // Without a complete queue in the options a callback is not marked done: the agent is warned of the
    // option that lacks (the code's OptionNotDefined) and nothing reaches the server.
    [Fact]
    public void MarkDoneWithoutACompleteQueueWarnsOfTheOptionAndSendsNothing()
    {
      var callback = middle.Offer("itx-cb5", "5551234", 1);
      options.Remove(CallbackOptions.CallbackCompleteQueueKey);
      var events = new Microsoft.Practices.Composite.Wpf.Events.EventAggregator();
      var alerts = new List<Torravan.Desktop.Infrastructure.Events.Alert>();
      events.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>().Subscribe(a => alerts.Add(a), true);
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(events);

      Assert.True(Run("MarkProcessedInteractionCallbackCommand", Desktop(callback)));

      var alert = Assert.Single(alerts);
      Assert.Equal("Warning.EmailActionAborted.OptionNotDefined", alert.Id);
      Assert.Equal(CallbackOptions.CallbackCompleteQueueKey, alert.Parameters[0]);
      Assert.Equal(0, middle.Server.Requests.Count);
    }

    // A rescheduled callback is not also marked processed: the chain goes on and nothing is sent.
    [Fact]
    public void RescheduledCallbackIsNotMarkedProcessed()
    {
      var callback = middle.Offer("itx-cb3", "5551234", 1);

      Assert.False(Run("MarkProcessedInteractionCallbackCommand", Desktop(callback, new Dictionary<string, object> { { "IsRescheduled", true } })));

      Assert.Equal(0, middle.Server.Requests.Count);
    }

    // The call to the customer starts a customer session, which the server counts as an attempt.
    [Fact]
    public void CustomerSessionStartedFromTheCallbackCountsAnAttempt()
    {
      var callback = middle.Offer("itx-cb4", "5551234", 1);

      Assert.False(Run("ActiveCustomerSessionInteractionCallbackCommand", Desktop(callback)));

      var saved = middle.Server.Next();
      Assert.Equal("RequestChangeProperties", saved.Name);
      Assert.Equal(2, ((KeyValueCollection)saved["ChangedProperties"])["WCB_ATTEMPTS"]);
    }

    // The call a web callback makes learns its callback from its first event: the callback service, told of the
    // new call by the interaction manager, links the call to its callback (which then counts it, so that the
    // callback may be marked done once the call is gone).
    [Fact]
    public void ACallMadeForAWebCallbackIsLinkedToItByItsFirstEvent()
    {
      // The core's interaction manager and what it files interactions in, as the core module registers them.
      Fixtures.RegisterInteractionManager(container);
      // The callback module's service.
      Fixtures.RegisterAsModule<IIWCallbackService>(container, "Torravan.Desktop.Modules.Callback.CallbackModule, Torravan.Desktop.Modules.Callback");
      container.RegisterInstance(Holder.Of<ICommandManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Infrastructure.ViewManager.IViewManager>(new Dictionary<string, object>()));
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      var manager = container.Resolve<IInteractionManager>();
      container.Resolve<IIWCallbackService>();

      // The callback and the call the manager's extensions make (the classes of both call WPF, which Mono lacks):
      // the callback takes the call linked to it; the call's own update takes as its parent the callback its
      // request's correlator names, as the callback's Call button made it.
      var linked = new List<object>();
      var made = new Dictionary<string, object> { { "CreateInteraction", Holder.Of<IInteractionCallback>(new Dictionary<string, object>
        { { "Type", "InteractionCallback" }, { "EntrepriseInteractions", new List<Torravan.Enterprise.Model.Interaction.IInteraction>() }, { "SetVoiceInteraction()", (Action<object[]>)(a => linked.Add(a[0])) } }) } };
      container.RegisterInstance("Made", Holder.Of<IInteractionManagerInteractionExtension>(made));
      var callback = manager.CreateInteraction(null, null);
      var values = new Dictionary<string, object> { { "Type", "InteractionVoice" }, { "EntrepriseInteractions", new List<Torravan.Enterprise.Model.Interaction.IInteraction>() } };
      var call = made["CreateInteraction"] = Holder.Of<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice>(values);
      System.ComponentModel.PropertyChangedEventHandler watchers = null;
      values["add_PropertyChanged()"] = (Action<object[]>)(a => watchers += (System.ComponentModel.PropertyChangedEventHandler)a[0]);
      values["Update()"] = (Action<object[]>)(a =>
      {
        values["ParentIWCallbackId"] = callback.InteractionId;
        values["HasParentCallback"] = true;
        if (watchers != null) watchers(call, new System.ComponentModel.PropertyChangedEventArgs("ParentIWCallbackId"));
      });

      // The call's first event, from the voice channel the agent's voice media registers.
      Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>> events = null;
      manager.RegisterExternalChannel(null, Holder.Of<IEventManager<object, IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>>(new Dictionary<string, object>
        { { "RegisterEvents()", (Action<object[]>)(a => events = (Action<IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>)a[1]) } }));
      events(new Torravan.Enterprise.Core.Envelope.Envelope<Torravan.Enterprise.Model.Interaction.IInteraction>(
        Holder.Of<Torravan.Enterprise.Model.Interaction.IInteraction>(new Dictionary<string, object> { { "Id", "call-6" } }), new Torravan.Enterprise.Core.Envelope.Header(null)));

      Assert.Same(call, Assert.Single(linked));
    }

    // A callback the agent has called back may be closed: its bundle holds the callback and the call made for it.
    // A callback alone in its bundle is not treated: closing it is refused with the treatment warning.
    [Fact]
    public void ACallbackIsClosedOnceItsCallIsInItsBundle()
    {
      var events = new Microsoft.Practices.Composite.Wpf.Events.EventAggregator();
      var alerts = new List<Torravan.Desktop.Infrastructure.Events.Alert>();
      events.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>().Subscribe(a => alerts.Add(a), true);
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(events);
      var callback = Holder.Of<IInteractionCallback>(new Dictionary<string, object> { { "BundleId", "bundle-1" }, { "CaseId", "case-1" } });
      var call = Holder.Of<Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice>(new Dictionary<string, object> { { "HasParentCallback", true } });
      var bundled = new List<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction> { callback, call };
      var bundle = Holder.Of<IInteractionsBundle>(new Dictionary<string, object> { { "Interactions", bundled } });
      container.RegisterInstance(Holder.Of<IInteractionManager>(new Dictionary<string, object> { { "GetBundleById", bundle } }));
      var type = Type.GetType("Torravan.Desktop.Modules.Callback.Model.Interactions.PossibleToCloseCallbackCommand, Torravan.Desktop.Modules.Callback", true);

      var parameters = new Dictionary<string, object> { { "CommandParameter", callback } };
      Assert.False(((IElementOfCommand)container.Resolve(type)).Execute(parameters, null));
      Assert.Equal(true, parameters["Result"]);
      Assert.Empty(alerts);

      bundled.Remove(call);
      parameters = new Dictionary<string, object> { { "CommandParameter", callback } };
      Assert.True(((IElementOfCommand)container.Resolve(type)).Execute(parameters, null));
      Assert.Equal(false, parameters["Result"]);
      Assert.Equal("Callback.Warning.TreatmentBeforeClose", Assert.Single(alerts).Id);
    }

    // The Call button places the call to the number shown even when the interaction no longer holds its web
    // callback (the number was read before): the call goes out with the case and bundle of the callback.
    [Fact]
    public void CallingBackAnInteractionThatLostItsWebCallbackStillPlacesTheCall()
    {
      var made = new List<IDictionary<string, object>>();
      var chain = Holder.Of<IChainOfCommand>(new Dictionary<string, object> { { "Execute()", (Action<object[]>)(a => made.Add((IDictionary<string, object>)a[0])) } });
      container.RegisterInstance(Holder.Of<ICommandManager>(new Dictionary<string, object> { { "GetChainOfCommandByName", chain } }));
      var voice = Holder.Of<Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice>(new Dictionary<string, object> { { "Type", "MediaVoice" }, { "IsMediaCapacity", true } });
      var place = Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>(new Dictionary<string, object>
        { { "ListOfMedia", new System.Collections.ObjectModel.ObservableCollection<Torravan.Desktop.Modules.Core.Model.Agents.IMedia> { voice } } });
      container.RegisterInstance(Holder.Of<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>(new Dictionary<string, object> { { "Place", place } }));
      var callback = Holder.Of<IInteractionCallback>(new Dictionary<string, object>
        { { "InteractionId", "cb-7" }, { "CaseId", "case-7" }, { "BundleId", "bundle-7" }, { "GetAllAttachedData", new KeyValueCollection { { "Origin", "web" } } } });
      var type = Type.GetType("Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar.InteractionCallbackToolbarViewModel, Torravan.Desktop.Modules.Callback", true);
      var toolbar = (Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar.IInteractionCallbackToolbarViewModel)container.Resolve(type);
      toolbar.Interaction = callback;
      toolbar.PhoneNumber = "5551234";

      toolbar.CallCallbackContact();

      var call = Assert.Single(made);
      Assert.Equal("5551234", call["Destination"]);
      var userData = (KeyValueCollection)call["UserData"];
      Assert.Equal("case-7", userData["IW_CaseUid"]);
      Assert.Equal("bundle-7", userData["IW_BundleUid"]);
      Assert.Equal("web", userData["Origin"]);
    }

    // A desktop interaction without its web callback stops the chain instead of sending anything.
    [Fact]
    public void CompletingASessionWithoutItsWebCallbackStopsTheChain()
    {
      Assert.True(Run("CompleteCustomerSessionInteractionCallbackCommand", Holder.Of<IInteractionCallback>(new Dictionary<string, object>())));

      Assert.Equal(0, middle.Server.Requests.Count);
    }
  }
}
