using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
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
    /// <summary>The envelope of the last interaction offered.</summary>
    public IEnvelope<IOpenMediaInteraction> Offered;

    public MiddleLayer()
    {
      var channels = Provider.Resolve<IChannelService>("channelService");
      channels.CreateChannel("media", new InteractionServerProtocol(Server.Endpoint) { ClientName = "agent", ClientType = InteractionClient.AgentApplication });
      Channel = channels.GetChannel("media");
      channels.Connect(Channel, 10000);
      // The agent's place as the open medias' log-on makes it (MediaOpenMedia.LogOnEx).
      Place = Provider.Resolve<IDeviceService>("deviceService").CreateDevice("Place1", "TenantName", 101, DeviceType.Place);
      var media = (OpenMediaService)Provider.Resolve<IOpenMediaService>("openmediaService");
      // As the login's open media initialization joins the channel (UtilsMediaOpenMedia.AddESDKProtocol, then the open
      // media service takes it) and the agent's place binds to it (AgentMultimedia.RegisterDevicePlace).
      Type.GetType("Torravan.Desktop.Modules.OpenMedia.Model.Agents.UtilsMediaOpenMedia, Torravan.Desktop.Modules.OpenMedia", true)
        .GetMethod("AddESDKProtocol").Invoke(null, new object[] { Channel, new Torravan.Platform.Commons.Logging.NullLogger() });
      media.AddChannel(Channel);
      channels.BindDevice(Place, Channel);
      Assert.Equal("RequestRegisterClient", Server.Next().Name);
      media.EventSubscription.Register(e => { if (e.Header.CurrentContext.ContextState == ContextStateType.Created) created.Add(e); });
      Assert.True(Server.Clients.TryTake(out client, 10000));
    }

    /// <summary>The server offers the place a new interaction of the given media type; returns it as the middle layer made it.</summary>
    public IOpenMediaInteraction Invite(string id, string mediaType, Torravan.Platform.Commons.Collections.KeyValueCollection userData = null, string queue = null, string type = null, bool online = false,
      Torravan.Platform.Commons.Collections.KeyValueCollection inQueues = null, Torravan.Platform.Commons.Collections.KeyValueCollection outQueues = null)
    {
      EventInvite invite = EventInvite.Create();
      invite.TicketId = ++ticket;
      invite.Interaction = InteractionProperties.Create();
      invite.Interaction.InteractionId = id;
      invite.Interaction.InteractionMediatype = mediaType;
      invite.Interaction.InteractionQueue = queue;
      invite.Interaction.InteractionType = type;
      invite.Interaction.InteractionIsOnline = online;
      invite.Interaction.InteractionUserData = userData ?? new Torravan.Platform.Commons.Collections.KeyValueCollection();
      if (inQueues != null) invite.InQueues = inQueues;
      if (outQueues != null) invite.OutQueues = outQueues;
      client.Send(invite);
      return Made(id);
    }

    /// <summary>The interaction of that id as the middle layer published it created (offered or submitted).</summary>
    public IOpenMediaInteraction Made(string id)
    {
      IEnvelope<IOpenMediaInteraction> offered;
      // Interactions other tests submitted were published as created too.
      do Assert.True(created.TryTake(out offered, 10000)); while (offered.Body.Id != id);
      Offered = offered;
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
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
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
      return Fake<T>.Create(new Dictionary<string, object> { { "EntrepriseOpenMediaInteractionCurrent", interaction }, { "EntrepriseInteractionCurrent", interaction }, { "MediaType", mediaType } });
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
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Microsoft.Practices.Composite.Events.IEventAggregator>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Alerts.IErrorCodeManager>.Create(new Dictionary<string, object>()));
      // As OpenMediaModule registers them.
      container.RegisterType(typeof(Model.Interactions.Invite.IInteractionInternalConferenceInviteManager), ModuleType("Model.Interactions.Invite.InteractionInternalConferenceInviteManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Model.Interactions.Invite.IItemInvite), ModuleType("Model.Interactions.Invite.ItemInvite"));
      var invites = container.Resolve<Model.Interactions.Invite.IInteractionInternalConferenceInviteManager>();

      var offered = middle.Invite("itx-invite", "chat");
      var invite = Fake<Model.Interactions.Invite.IInteractionInternalConferenceInvite>.Create(new Dictionary<string, object>
      {
        { "EntrepriseOpenMediaInteractionCurrent", offered }, { "EntrepriseInteractionCurrent", offered }, { "MediaType", "chat" }, { "GetOwnerInteractionId", "itx-owner" }
      });
      var parameters = new Dictionary<string, object> { { "CommandParameter", invite }, { "Destination", "agent1" } };
      // The chat extension's final parameters: an invitation for a consultation joins with internal visibility.
      ((Model.Interactions.Invite.IInteractionInternalConferenceInviteExtension)Activator.CreateInstance(ModuleType("Model.Interactions.Chat.ChatInteractionInternalConferenceInviteExtension")))
        .UpdateFinalCommandParameters(parameters, Fake<Model.Interactions.Invite.IInteractionInternalConferenceInvite>.Create(new Dictionary<string, object> { { "GetAttachedData", "InitConsultation" } }));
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
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedDataManager>.Create(new Dictionary<string, object>()));
      var place = Fake<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>.Create(new Dictionary<string, object> { { "ListOfMedia", new System.Collections.ObjectModel.ObservableCollection<Torravan.Desktop.Modules.Core.Model.Agents.IMedia>() } });
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "Place", place } }));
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

    /// <summary>The options and desktop services the email commands read, as the desktop core registers them.</summary>
    void EmailSetUp()
    {
      var config = container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      config.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "email.outbound-queue", "email-out" }, { "email.default-queue", "email-draft" } }));
      OpenMediaOptions.CreateInstance(config);
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
    }

    /// <summary>
    /// A contact server on 127.0.0.1 answering each call with the parameters the test gives (none: a fault), reached
    /// through the channel the core's channel manager gives the email commands; it keeps the calls it got.
    /// </summary>
    sealed class ContactServer : IDisposable
    {
      public readonly BlockingCollection<Torravan.Platform.Commons.Collections.KeyValueCollection> Requests = new BlockingCollection<Torravan.Platform.Commons.Collections.KeyValueCollection>();
      readonly Torravan.Platform.OpenMedia.Protocols.ExternalServiceProtocolListener ucs = new Torravan.Platform.OpenMedia.Protocols.ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
      readonly IChannelService channels;
      readonly IClientChannel channel;
      readonly MiddleLayer middle;

      public ContactServer(MiddleLayer middle, IUnityContainer container, Func<Torravan.Platform.Commons.Collections.KeyValueCollection, Torravan.Platform.Commons.Collections.KeyValueCollection> answer)
      {
        this.middle = middle;
        ucs.Received += (sender, e) =>
        {
          var request = (Torravan.Platform.OpenMedia.Protocols.ExternalService.Request.Request3rdServer)((MessageEventArgs)e).Message;
          Requests.Add(request.Request);
          var reply = new Torravan.Platform.Commons.Collections.KeyValueCollection(request.Request);
          reply.Remove("Parameters");
          var parameters = answer(request.Request);
          reply.Add("Parameters", parameters ?? new Torravan.Platform.Commons.Collections.KeyValueCollection { { "FaultCode", "InvalidParameter" }, { "FaultString", "not held" } });
          IMessage message = parameters != null ? (IMessage)Torravan.Platform.OpenMedia.Protocols.ExternalService.Event.Event3rdServerResponse.Create(reply)
            : Torravan.Platform.OpenMedia.Protocols.ExternalService.Event.Event3rdServerFault.Create(reply);
          message["ReferenceId"] = request.ReferenceId;
          ((DuplexChannel)sender).Send(message);
        };
        ucs.Open();
        channels = middle.Provider.Resolve<IChannelService>("channelService");
        var name = "ucs" + Guid.NewGuid();
        channels.CreateChannel(name, new Torravan.Platform.Contacts.Protocols.UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((System.Net.IPEndPoint)ucs.LocalEndPoint).Port)) { ClientName = "desktop" });
        channel = channels.GetChannel(name);
        channels.Connect(channel, 10000);
        container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object> { { "Register", channel } }));
      }

      /// <summary>The parameters of the next call of the method.</summary>
      public Torravan.Platform.Commons.Collections.KeyValueCollection Next(string method)
      {
        Torravan.Platform.Commons.Collections.KeyValueCollection request;
        do Assert.True(Requests.TryTake(out request, 10000)); while (request.GetAsString("Method") != method);
        return (Torravan.Platform.Commons.Collections.KeyValueCollection)request["Parameters"];
      }

      public void Dispose()
      {
        // The email service is shared by the collection: other tests' commands hand it no contact server.
        middle.Provider.Resolve<IEmailService>("emailService").SetContactServerChannel(null);
        channels.Disconnect(channel);
        ucs.Dispose();
      }
    }

    static string IdOf(Torravan.Platform.Commons.Collections.KeyValueCollection parameters)
    {
      return ((Torravan.Platform.Commons.Collections.KeyValueCollection)parameters["InteractionAttributes"]).GetAsString("Id");
    }

    [Fact]
    public void InboundEmailOpensWithItsTextAndIsSavedWithIt()
    {
      EmailSetUp();
      // The contact server keeps the email's text.
      using (var ucs = new ContactServer(middle, container, request => request.GetAsString("Method") == "UpdateInteraction" ? new Torravan.Platform.Commons.Collections.KeyValueCollection()
        : new Torravan.Platform.Commons.Collections.KeyValueCollection {
          { "InteractionAttributes", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Id", "itx-text" }, { "MediaTypeId", "email" }, { "EntityTypeId", 0 } } },
          { "InteractionContent", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Text", "Please send it" } } } }))
      {
        var person = (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson)Activator.CreateInstance(typeof(Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson),
          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { null, null }, null);
        person.DBID = 101;
        container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "ConfPerson", person } }));
        var inbound = (IEmailInteraction)middle.Invite("itx-text", "email", null, null, "Inbound");
        var email = Fake<Model.Interactions.Email.IInteractionInboundEmail>.Create(new Dictionary<string, object>
        {
          { "EntrepriseEmailInteractionCurrent", inbound }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }
        });
        // EmailModule's load step, as the inbound email opens: the text comes from the contact server (its record has no subject).
        Run("Model.Interactions.Email.LoadEmailCommand", new Dictionary<string, object> { { "CommandParameter", email } });
        Assert.Equal("Please send it", inbound.MessageText);
        // The agent takes the email over: it is saved with its text.
        var saved = ucs.Next("UpdateInteraction");
        Assert.Equal("itx-text", IdOf(saved));
        Assert.Equal("Please send it", ((Torravan.Platform.Commons.Collections.KeyValueCollection)saved["InteractionContent"]).GetAsString("Text"));
      }
    }

    [Fact]
    public void ReplyIsSentBySavingItAndPlacingItInTheOutboundQueue()
    {
      EmailSetUp();
      // The owner is not saved on send (the email commands keep the first agent they were given, an earlier test's).
      container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>().DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "email.set-ownerid-on-send", "false" } }));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "FirstMediaEmail", EmailMedia() } }));
      // The contact server updates only the interactions it was given.
      var held = new HashSet<string>();
      using (var ucs = new ContactServer(middle, container, request =>
      {
        var id = IdOf((Torravan.Platform.Commons.Collections.KeyValueCollection)request["Parameters"]);
        if (request.GetAsString("Method") == "InsertInteraction" && held.Add(id)) return new Torravan.Platform.Commons.Collections.KeyValueCollection { { "InteractionId", id } };
        return request.GetAsString("Method") == "UpdateInteraction" && held.Contains(id) ? new Torravan.Platform.Commons.Collections.KeyValueCollection() : null;
      }))
      {
        var inbound = middle.Invite("itx-answered", "email");
        var email = Fake<Model.Interactions.Email.IInteractionInboundEmail>.Create(new Dictionary<string, object>
        {
          { "EntrepriseEmailInteractionCurrent", inbound }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }
        });
        // EmailModule's "InteractionEmailReply" step makes the reply; its "InteractionEmailSend" chain saves it, then sends it.
        Assert.False(Run("Model.Interactions.Email.ReplyEmailCommand", new Dictionary<string, object> { { "CommandParameter", email } }));
        var reply = (IEmailInteraction)middle.Made("itx-answered-reply");
        var outbound = Fake<Model.Interactions.Email.IInteractionOutboundEmail>.Create(new Dictionary<string, object>
        {
          { "EntrepriseEmailInteractionCurrent", reply }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }, { "Type", "InteractionOutboundEmail" }
        });
        middle.Drain();
        // The chain's Save step (whose UI-thread read keeps it from running here) stops the chain unless the contact server took the reply's save.
        Assert.True(middle.Provider.Resolve<IEmailService>("emailService").GetLastContactServiceUpdateSuccessful(reply.Id));
        Assert.False(Run("Model.Interactions.Email.SendEmailCommand", new Dictionary<string, object> { { "CommandParameter", outbound } }));

        IMessage request;
        do request = middle.Next(); while (request.Name == "RequestChangeProperties");
        Assert.Equal("RequestPlaceInQueue", request.Name);
        Assert.Equal("itx-answered-reply", request["InteractionId"]);
        Assert.Equal("email-out", request["Queue"]);
      }
    }

    /// <summary>The agent's email media on the place the middle layer bound.</summary>
    object EmailMedia()
    {
      return Fake<Model.Agents.IMediaOpenMedia>.Create(new Dictionary<string, object> { { "AgentMultimedia", container.Resolve<Model.Agents.IAgentMultimedia>() } });
    }

    [Fact]
    public void ReplyToAnInboundEmailIsSubmittedAsItsOutboundReply()
    {
      EmailSetUp();
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "FirstMediaEmail", EmailMedia() } }));
      var inbound = middle.Invite("itx-in", "email");
      var email = Fake<Model.Interactions.Email.IInteractionInboundEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", inbound }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }
      });
      // The step of EmailModule's "InteractionEmailReply" chain that makes the reply.
      Assert.False(Run("Model.Interactions.Email.ReplyEmailCommand", new Dictionary<string, object> { { "CommandParameter", email } }));
      var request = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestSubmit)middle.Next();
      Assert.Equal("itx-in", request.ParentInteractionId);
      Assert.Equal("OutboundReply", request.InteractionSubtype);
      Assert.Equal("email-draft", request.Queue);
    }

    [Fact]
    public void ReplyToAnInboundEmailWithoutSubjectGetsTheReplyPrefixAlone()
    {
      EmailSetUp();
      var inbound = (IEmailInteraction)middle.Invite("itx-nosubject", "email", null, null, "Inbound");
      Assert.Null(inbound.Subject);
      // The subject the reply's context is given (EmailUtils.GetReplyEmailContext, which needs WPF's assemblies besides).
      Assert.Equal("Re: ", Model.Interactions.Email.EmailUtils.GetReplySubject(inbound.Subject, "Re: ", new Torravan.Platform.Commons.Logging.NullLogger()));
    }

    [Fact]
    public void NewOutboundEmailIsSubmittedAndGivenToTheAgent()
    {
      EmailSetUp();
      var person = (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson)Activator.CreateInstance(typeof(Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson),
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { null, null }, null);
      person.DBID = 101;
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "ConfPerson", person } }));
      // The last step of EmailModule's "MediaEmailCreateNewOutboundEmail" chain.
      Assert.False(Run("Model.Interactions.Email.CreateNewOutboundEmailCommand", new Dictionary<string, object> { { "CommandParameter", EmailMedia() } }));
      var request = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestSubmit)middle.Next();
      Assert.Equal("email", request.MediaType);
      Assert.Equal("Outbound", request.InteractionType);
      Assert.Equal("OutboundNew", request.InteractionSubtype);
      var owner = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestChangeProperties)middle.Next();
      Assert.Equal("itx-new", owner.InteractionId);
    }

    [Fact]
    public void PageModeSmsIsSentWithItsTextAndPlacedInTheOutboundQueue()
    {
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      var draft = middle.Invite("itx-sms-out", "sms");
      var sms = Fake<Model.Interactions.Sms.IInteractionSms>.Create(new Dictionary<string, object> { { "EntrepriseSmsInteractionCurrent", draft }, { "MediaType", "sms" } });
      // The last step of SmsModule's "InteractionSmsSendNewMessage" chain.
      Assert.False(Run("Model.Interactions.Sms.InteractionSmsPageModeSend", new Dictionary<string, object> { { "CommandParameter", sms }, { "Message", "See you at 5" }, { "OutboundQueue", "sms-out" } }));
      var text = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestChangeProperties)middle.Next();
      Assert.Equal("See you at 5", text.AddedProperties["_smsText"]);
      var request = middle.Next();
      Assert.Equal("RequestPlaceInQueue", request.Name);
      Assert.Equal("sms-out", request["Queue"]);
    }

    /// <summary>What the chat interaction class resolves, beside the interaction setup.</summary>
    void ChatInteractionSetUp()
    {
      InteractionSetUp();
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionChat>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Interactions.Invite.IInteractionInternalConferenceInviteManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Windows.Views.Common.Emoticons.IEmoticonManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Interactions.Email.IUcsConnectionState>.Create(new Dictionary<string, object>()));
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
    }

    /// <summary>What the module's interaction classes take from the desktop core when they are made.</summary>
    void InteractionSetUp()
    {
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigAttachedData", new MemoryDictionary(new Dictionary<string, object>()));
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigVolatile", new MemoryDictionary(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Utils.ISecondTimer>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedDataManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedParty>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Sounds.IJukebox>.Create(new Dictionary<string, object>()));
      var place = Fake<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>.Create(new Dictionary<string, object> { { "ListOfMedia", new System.Collections.ObjectModel.ObservableCollection<Torravan.Desktop.Modules.Core.Model.Agents.IMedia>() } });
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "Place", place }, { "EntrepriseService", middle.Provider } }));
    }

    [Fact]
    public void InboundSmsTextIsTheFirstMessageOfItsTranscript()
    {
      InteractionSetUp();
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionSms>.Create(new Dictionary<string, object>()));
      var userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
      userData.Add("_smsText", "Is my order shipped?");
      userData.Add("_smsSrcNumber", "+15550100");

      // As SmsModule registers it for IInteractionSms, typed by the interaction manager's open media extension.
      var sms = (Model.Interactions.Sms.IInteractionSms)container.Resolve(ModuleType("Model.Interactions.Sms.InteractionSms"));
      sms.MediaType = "sms";
      sms.EntrepriseInteractionCurrent = middle.Invite("itx-sms-in", "sms", userData);
      sms.Update(new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(middle.Offered.Body, middle.Offered.Header));
      var message = Assert.IsAssignableFrom<Model.Interactions.Sms.ISmsMessageEvent>(Assert.Single(sms.Transcript));
      Assert.Equal("Is my order shipped?", message.MessageText);
      Assert.Equal("+15550100", ((Model.Interactions.Sms.ISmsEvent)message).UserId);
    }

    [Fact]
    public void SentSmsDefersItsCloseUntilTheServerAcknowledgesIt()
    {
      InteractionSetUp();
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionSms>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object> { { "GetChainOfCommandByName", Fake<IChainOfCommand>.Create() } }));
      var sms = (Model.Interactions.Sms.IInteractionSms)container.Resolve(ModuleType("Model.Interactions.Sms.InteractionSms"));
      sms.MediaType = "sms";
      sms.InteractionId = "sms-1";
      sms.EntrepriseInteractionCurrent = middle.Invite("itx-sms-close", "sms");
      var openMedia = (OpenMediaService)middle.Provider.Resolve<IOpenMediaService>("openmediaService");
      var answers = new BlockingCollection<IEnvelope<IOpenMediaInteraction>>();
      Action<IEnvelope<IOpenMediaInteraction>> seen = e => { if (e.Header.CurrentContext.RawRequest != null && e.Header.CurrentContext.RawRequest.Name == "RequestPlaceInQueue") answers.Add(e); };
      openMedia.EventSubscription.Register(seen);
      try
      {
        // The last step of SmsModule's "InteractionSmsSendNewMessage" chain; the interaction manager hands the interaction the server's answer.
        Assert.False(Run("Model.Interactions.Sms.InteractionSmsPageModeSend", new Dictionary<string, object> { { "CommandParameter", sms }, { "Message", "On my way" }, { "OutboundQueue", "sms-out" } }));
        IEnvelope<IOpenMediaInteraction> acknowledged;
        Assert.True(answers.TryTake(out acknowledged, 10000));
        sms.Update(new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(acknowledged.Body, acknowledged.Header));
      }
      finally
      {
        openMedia.EventSubscription.Unregister(seen);
      }
      // The close the interaction manager runs after the event.
      Assert.IsAssignableFrom<Action>(container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext("sms-1", "PostAction"));
    }

    /// <summary>The agent's channel to the chat server stand-in, registered and (unless not asked) connected as the chat accept step makes it.</summary>
    IClientChannel ChatChannel(ChatServerStandIn server, bool connected = true)
    {
      var channels = middle.Provider.Resolve<IChannelService>("channelService");
      string name = "ChatChannel" + Guid.NewGuid();
      channels.CreateChannel(name, new Torravan.Platform.WebMedia.Protocols.BasicChatProtocol(server.Endpoint) { UserNickname = "agent" });
      var channel = channels.GetChannel(name);
      if (!connected) return channel;
      var connect = System.Threading.Tasks.Task.Run(() => channels.Connect(channel, 10000));
      server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventRegistered.Create("2024-01-01T00:00:00Z", "u-agent"));
      Assert.True(connect.Wait(10000));
      return channel;
    }

    static IMessage SessionAlive()
    {
      return Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventSessionInfo.Create(Torravan.Platform.WebMedia.Protocols.BasicChat.SessionStatus.Alive, "2024-01-01T00:00:01Z", null);
    }

    [Fact]
    public void AcceptedChatJoinsItsSessionOnTheChatServer()
    {
      using (var server = new ChatServerStandIn())
      {
        var chat = Fake<Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object>
        {
          { "EntrepriseInteractionCurrent", middle.Invite("itx-chat", "chat") }, { "ChatChannel", ChatChannel(server) }
        });
        // ChatModule's "InteractionChatJoin" chain, which follows the accept.
        var join = System.Threading.Tasks.Task.Run(() => Run("Model.Interactions.Chat.InteractionChatJoinCommand", new Dictionary<string, object> { { "CommandParameter", chat } }));
        var request = (Torravan.Platform.WebMedia.Protocols.BasicChat.Requests.RequestJoin)server.Answer(SessionAlive());
        Assert.Equal("itx-chat", request.SessionId);
        Assert.True(join.Wait(10000));
        Assert.False(join.Result);
      }
    }

    [Fact]
    public void AgentChatMessageIsSentToTheSession()
    {
      using (var server = new ChatServerStandIn())
      {
        var channel = ChatChannel(server);
        var join = System.Threading.Tasks.Task.Run(() => middle.Provider.Resolve<IChatService>("chatService").Join("itx-chat-msg", channel, Torravan.Enterprise.Model.ComponentModel.Visibility.All, "", "", 10000));
        server.Answer(SessionAlive());
        Assert.True(join.Wait(10000));
        var chat = Fake<Model.Interactions.Chat.IInteractionChatCommon>.Create(new Dictionary<string, object> { { "EntrepriseChatInteractionCurrent", join.Result.Body } });
        // ChatModule's "InteractionChatSendMessage" chain.
        var send = System.Threading.Tasks.Task.Run(() => Run("Model.Interactions.Chat.InteractionChatSendMessageCommand", new Dictionary<string, object> { { "CommandParameter", chat }, { "Message", "How can I help?" } }));
        var request = (Torravan.Platform.WebMedia.Protocols.BasicChat.Requests.RequestMessage)server.Answer(SessionAlive());
        Assert.Equal("itx-chat-msg", request.SessionId);
        Assert.Equal("How can I help?", request.MessageText.Text);
        Assert.True(send.Wait(10000));
        Assert.False(send.Result);
      }
    }

    [Fact]
    public void EndedChatReleasesTheAgentFromTheSession()
    {
      using (var server = new ChatServerStandIn())
      {
        var chat = Fake<Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object>
        {
          { "EntrepriseInteractionCurrent", middle.Invite("itx-chat-end", "chat") }, { "ChatChannel", ChatChannel(server) }, { "MyUserId", "u-agent" }
        });
        // The step of ChatModule's "InteractionChatDisconnectChat" chain after the end prompt.
        var end = System.Threading.Tasks.Task.Run(() => Run("Model.Interactions.Chat.InteractionChatDisconnectCommand", new Dictionary<string, object> { { "CommandParameter", chat } }));
        var request = (Torravan.Platform.WebMedia.Protocols.BasicChat.Requests.RequestReleaseParty)server.Answer(SessionAlive());
        Assert.Equal("itx-chat-end", request.SessionId);
        Assert.Equal("u-agent", request.UserId);
        Assert.True(end.Wait(10000));
        Assert.False(end.Result);
      }
    }

    [Fact]
    public void JoinedChatIsLiveUntilTheAgentEndsItAndTakesEachMessageOnceInTheViewsVisibility()
    {
      ChatInteractionSetUp();
      using (var server = new ChatServerStandIn())
      using (var confServer = new ConfigurationServer())
      {
        confServer.Enumerator(301, "MediaType", "Media type");
        // The configuration protocol as the desktop's configuration service opens it and the service it reads through.
        var confProtocol = new Torravan.Platform.Configuration.Protocols.ConfServerProtocol(new Endpoint("127.0.0.1", confServer.Port)) { UserName = "jdoe", UserPassword = "secret" };
        confProtocol.Open(TimeSpan.FromSeconds(10));
        var configuration = Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.ConfServiceFactory.CreateConfService(confProtocol);
        var channel = ChatChannel(server);
        var chats = middle.Provider.Resolve<IChatService>("chatService");
        var received = new BlockingCollection<IEnvelope<IInteraction>>();
        var reads = new BlockingCollection<string>();
        // Each event of the chat channel waits for the UI thread (Interaction.OnInteractionEvent), which meanwhile reads
        // the media's display name from the configuration: the read is answered while the chat's handler waits.
        chats.RegisterEvents(channel, e =>
        {
          var read = System.Threading.Tasks.Task.Run(() => configuration.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator>(
            new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery { Name = "MediaType" }));
          reads.Add(read.Wait(10000) ? read.Result.DisplayName : "no answer");
          received.Add(e);
        });
        // As ChatModule registers it for IInteractionChat, typed by the interaction manager's open media extension.
        var chat = (Model.Interactions.Chat.IInteractionChat)container.Resolve(ModuleType("Model.Interactions.Chat.InteractionChat"));
        chat.MediaType = "chat";
        chat.ChatChannel = channel;
        // What the interaction manager does with each envelope of the chat channel.
        Action next = () =>
        {
          string read;
          Assert.True(reads.TryTake(out read, 20000));
          Assert.Equal("Media type", read);
          IEnvelope<IInteraction> e;
          Assert.True(received.TryTake(out e, 10000));
          chat.EntrepriseInteractionCurrent = e.Body;
          chat.Update(e);
        };
        var join = System.Threading.Tasks.Task.Run(() => chats.Join("itx-chat-in", channel, Torravan.Enterprise.Model.ComponentModel.Visibility.All, "", "", 10000));
        server.Answer(SessionAlive());
        Assert.True(join.Wait(10000));
        next();
        // Joined, the chat is live: its view is made (no longer pending) and it cannot be marked done yet.
        Assert.Equal(InteractionStateType.Held, chat.State);
        Assert.False(chat.IsPending);
        Assert.False(chat.IsItPossibleToMarkDone);

        server.Transcript("itx-chat-in", "u-customer", "Where is my parcel?");
        next();
        server.Transcript("itx-chat-in", "u-customer", "It was due Monday.");
        next();
        // Each batch holds the events new to it; the customer's messages are in the visibility the agent's view shows.
        Assert.Equal(new[] { "Where is my parcel?", "It was due Monday." }, chat.ChatEvents.Select(b => Assert.IsAssignableFrom<Torravan.Enterprise.Model.Chat.IChatMessage>(Assert.Single(b)).MessageText));
        Assert.Equal(Torravan.Enterprise.Model.ComponentModel.Visibility.Int, chat.ChatEvents[0].Single().Visibility);

        // The agent ends the chat (the step of ChatModule's "InteractionChatDisconnectChat" chain): it stays held, now to be marked done.
        var end = System.Threading.Tasks.Task.Run(() => Run("Model.Interactions.Chat.InteractionChatDisconnectCommand", new Dictionary<string, object> { { "CommandParameter", chat } }));
        server.Answer(SessionAlive());
        Assert.True(end.Wait(10000));
        next();
        Assert.Equal(InteractionStateType.Held, chat.State);
        Assert.True(chat.IsItPossibleToMarkDone);
        Assert.Equal(2, chat.ChatEvents.Count);
        confProtocol.Close();
      }
    }

    [Fact]
    public void JoinedSmsSessionIsLiveSoItsViewIsMade()
    {
      ChatInteractionSetUp();
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionSms>.Create(new Dictionary<string, object>()));
      using (var server = new ChatServerStandIn())
      {
        var channel = ChatChannel(server);
        var chats = middle.Provider.Resolve<IChatService>("chatService");
        var received = new BlockingCollection<IEnvelope<IInteraction>>();
        chats.RegisterEvents(channel, received.Add);
        // As SmsModule registers it for IInteractionSms, typed by the interaction manager's open media extension.
        var sms = (Model.Interactions.Sms.IInteractionSms)container.Resolve(ModuleType("Model.Interactions.Sms.InteractionSms"));
        sms.MediaType = "smssession";
        sms.SmsSessionChannel = channel;
        sms.EntrepriseInteractionCurrent = middle.Invite("itx-sms-session", "smssession");
        // The join of SmsModule's accept; the interaction manager hands the interaction the chat server's answer.
        var join = System.Threading.Tasks.Task.Run(() => chats.Join("itx-sms-session", channel, Torravan.Enterprise.Model.ComponentModel.Visibility.All, "", "", 10000));
        server.Answer(SessionAlive());
        Assert.True(join.Wait(10000));
        IEnvelope<IInteraction> e;
        Assert.True(received.TryTake(out e, 10000));
        sms.EntrepriseInteractionCurrent = e.Body;
        sms.Update(e);
        // Joined, the session is live: no longer pending, so its view is made (InteractionSmsControlExtension).
        Assert.Equal(InteractionStateType.Suspended, sms.State);
        Assert.False(sms.IsPending);
      }
    }

    [Fact]
    public void AcceptedInboundSmsAndWorkItemAreLiveSoTheirViewsAreMade()
    {
      InteractionSetUp();
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionSms>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionWorkItem>.Create(new Dictionary<string, object>()));
      // As SmsModule and WorkItemModule register them for IInteractionSms and IInteractionWorkItem, typed by the interaction manager's open media extension.
      var sms = (Model.Interactions.Sms.IInteractionSms)container.Resolve(ModuleType("Model.Interactions.Sms.InteractionSms"));
      sms.MediaType = "sms";
      sms.EntrepriseInteractionCurrent = middle.Invite("itx-sms-accept", "sms", null, "Inbound SMS", "Inbound");
      var workItem = (Model.Interactions.WorkItem.IInteractionWorkItem)container.Resolve(ModuleType("Model.Interactions.WorkItem.InteractionWorkItem"));
      workItem.MediaType = "workitem";
      workItem.EntrepriseInteractionCurrent = middle.Invite("itx-wi-accept", "workitem", null, "Inbound WorkItem", "Inbound");
      // Their modules' accept chains; the interaction manager hands each interaction the server's answer.
      sms.Update(Answer("RequestAccept", () => Run("Model.Interactions.Sms.InteractionSmsAcceptCommand", new Dictionary<string, object> { { "CommandParameter", sms } })));
      workItem.Update(Answer("RequestAccept", () => Run("Model.Interactions.InteractionOpenMediaAcceptCommand", new Dictionary<string, object> { { "CommandParameter", workItem } })));
      // Accepted, each is live: no longer pending, so its view is made (InteractionSmsControlExtension, InteractionWorkItemControlExtension).
      Assert.False(sms.IsPending);
      Assert.False(workItem.IsPending);
    }

    [Fact]
    public void AcceptedChatJoinsItsSessionOnceTheServerAcknowledgesTheAccept()
    {
      ChatInteractionSetUp();
      AddChain(container, "InteractionChatJoinChat", "Model.Interactions.Chat.InteractionChatJoinCommand", "Join");
      using (var server = new ChatServerStandIn())
      {
        // As ChatModule registers it for IInteractionChat, typed by the interaction manager's open media extension.
        var chat = (Model.Interactions.Chat.IInteractionChat)container.Resolve(ModuleType("Model.Interactions.Chat.InteractionChat"));
        chat.MediaType = "chat";
        chat.InteractionId = "chat-1";
        chat.EntrepriseInteractionCurrent = middle.Invite("itx-chat-acc", "chat", null, null, "Inbound", true);
        chat.ChatChannel = ChatChannel(server, false);
        var openMedia = (OpenMediaService)middle.Provider.Resolve<IOpenMediaService>("openmediaService");
        var answers = new BlockingCollection<IEnvelope<IOpenMediaInteraction>>();
        Action<IEnvelope<IOpenMediaInteraction>> seen = e => { if (e.Header.CurrentContext.RawRequest != null && e.Header.CurrentContext.RawRequest.Name == "RequestAccept") answers.Add(e); };
        openMedia.EventSubscription.Register(seen);
        try
        {
          // ChatModule's "InteractionChatAccept" chain; the interaction manager hands the chat the server's answer.
          Assert.False(Run("Model.Interactions.Chat.InteractionChatAcceptCommand", new Dictionary<string, object> { { "CommandParameter", chat } }));
          IEnvelope<IOpenMediaInteraction> accepted;
          Assert.True(answers.TryTake(out accepted, 10000));
          chat.Update(new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(accepted.Body, accepted.Header));
        }
        finally
        {
          openMedia.EventSubscription.Unregister(seen);
        }
        // The join the interaction manager runs after the event: it connects the chat channel and, once it is open, joins.
        ((Action)container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext("chat-1", "PostAction"))();
        server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventRegistered.Create("2024-01-01T00:00:00Z", "u-agent"));
        var join = (Torravan.Platform.WebMedia.Protocols.BasicChat.Requests.RequestJoin)server.Answer(SessionAlive());
        Assert.Equal("itx-chat-acc", join.SessionId);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => chat.StatusActionJoin == Model.Interactions.Chat.StateActionJoin.Succes, 10000));
      }
    }

    [Fact]
    public void AnAcceptedChatWhoseJoinIsRefusedCanBeMarkedDone()
    {
      ChatInteractionSetUp();
      AddChain(container, "InteractionChatJoinChat", "Model.Interactions.Chat.InteractionChatJoinCommand", "Join");
      using (var server = new ChatServerStandIn())
      {
        // As ChatModule registers it for IInteractionChat, typed by the interaction manager's open media extension.
        var chat = (Model.Interactions.Chat.IInteractionChat)container.Resolve(ModuleType("Model.Interactions.Chat.InteractionChat"));
        chat.MediaType = "chat";
        chat.InteractionId = "chat-refused";
        chat.EntrepriseInteractionCurrent = middle.Invite("itx-chat-refused", "chat", null, null, "Inbound", true);
        chat.ChatChannel = ChatChannel(server, false);
        // ChatModule's "InteractionChatAccept" chain; the interaction manager hands the chat the server's answer.
        chat.Update(Answer("RequestAccept", () => Run("Model.Interactions.Chat.InteractionChatAcceptCommand", new Dictionary<string, object> { { "CommandParameter", chat } })));
        // The join the interaction manager runs after the event; the chat server refuses it.
        ((Action)container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext("chat-refused", "PostAction"))();
        server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventRegistered.Create("2024-01-01T00:00:00Z", "u-agent"));
        server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventError.Create("2024-01-01T00:00:01Z", "2", Torravan.Platform.WebMedia.Protocols.BasicChat.Description.Create("Refused")));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => chat.StatusActionJoin == Model.Interactions.Chat.StateActionJoin.NoConnectionEstablished, 10000));
        // The bundle's Mark Done is offered, which runs the chat's close chain (InteractionChatExit).
        Assert.True(chat.IsItPossibleToMarkDone);
      }
    }

    [Fact]
    public void AChatLeftAfterItsJoinFailedIsInTheStateItsCloseWaitsFor()
    {
      var offered = (IChatInteraction)middle.Invite("itx-chat-unjoined", "chat", null, null, "Inbound", true);
      // An online chat whose join established no connection, as ChatModule's Mark Done ("InteractionChatExit" step) leaves it.
      var chat = Fake<Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object>
        { { "IsOnline", true }, { "IsIdle", false }, { "StatusActionJoin", Model.Interactions.Chat.StateActionJoin.NoConnectionEstablished }, { "EntrepriseChatInteractionCurrent", offered } });
      Assert.True(Run("Model.Interactions.Chat.InteractionChatExit", new Dictionary<string, object> { { "CommandParameter", chat } }));
      // The state of the close context the step files (InteractionOpenMediaClose runs on it).
      Assert.Equal(InteractionStateType.Closed, offered.State);
    }

    /// <summary>
    /// A chat the server offers (online or not) whose attached data names its chat server, 127.0.0.1 at the port, as
    /// ChatModule makes it for IInteractionChat, with the core's server information the accept and reopen steps read
    /// (an object: a signature naming the chat's type loads the core before the middle layer scans the loaded assemblies).
    /// </summary>
    object ChatOfServer(string id, int port, bool online)
    {
      ChatInteractionSetUp();
      AddChain(container, "InteractionChatJoinChat", "Model.Interactions.Chat.InteractionChatJoinCommand", "Join");
      AddChain(container, "InteractionChatReopenChannel", "Model.Interactions.Chat.InteractionChatReopenChannel", "Reopen");
      Fixtures.Register<Torravan.Desktop.Modules.Core.SDK.Protocol.IServerHost>(container, "SDK.Protocol.ServerHost");
      Fixtures.Register<Torravan.Desktop.Modules.Core.SDK.Protocol.IServerInformation>(container, "SDK.Protocol.ServerInformation");
      Fixtures.Register<Torravan.Desktop.Modules.Core.SDK.Protocol.IServerInformationManager>(container, "SDK.Protocol.ServerInformationManager", true);
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create());
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Trace.ILoggerManager>.Create(new Dictionary<string, object> { { "GetLogger", new Torravan.Platform.Commons.Logging.NullLogger() } }));
      var chat = (Model.Interactions.Chat.IInteractionChat)container.Resolve(ModuleType("Model.Interactions.Chat.InteractionChat"));
      chat.MediaType = "chat";
      chat.InteractionId = id;
      var userData = new Torravan.Platform.Commons.Collections.KeyValueCollection { { "ChatServerHost", "127.0.0.1" }, { "ChatServerPort", port.ToString() } };
      chat.EntrepriseInteractionCurrent = middle.Invite("itx-" + id, "chat", userData, null, "Inbound", online);
      // The agent the accept step names the chat's party after.
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>
        { { "ConfPerson", Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>("employeeID", "emp1") } }));
      return chat;
    }

    /// <summary>The alerts the desktop publishes from now on.</summary>
    BlockingCollection<Torravan.Desktop.Infrastructure.Events.Alert> Alerts()
    {
      var alerts = new BlockingCollection<Torravan.Desktop.Infrastructure.Events.Alert>();
      container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>().Subscribe(a => alerts.Add(a), true);
      return alerts;
    }

    [Fact]
    public void AnAcceptedChatWhoseServerCannotBeReachedGivesUpAfterItsAttemptsAndCanBeMarkedDone()
    {
      // One reconnect attempt, a second apart.
      container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>().DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "chat.reconnect-timeout", "1" }, { "chat.reconnect-attempts", "1" } }));
      // Nobody listens on the port its chat server is named at.
      var chat = (Model.Interactions.Chat.IInteractionChat)ChatOfServer("chat-unreached", 7301, true);
      var alerts = Alerts();
      // ChatModule's "InteractionChatAccept" chain (it builds the chat channel); the interaction manager hands the chat the server's answer.
      chat.Update(Answer("RequestAccept", () => Run("Model.Interactions.Chat.InteractionChatAcceptCommand", new Dictionary<string, object> { { "CommandParameter", chat } })));
      // The join the interaction manager runs after the event: the connect fails and the reconnect timer reopens the channel until its attempts are spent.
      ((Action)container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext("chat-unreached", "PostAction"))();
      Assert.True(System.Threading.SpinWait.SpinUntil(() => alerts.Any(a => a.Id == "Windows.ChatView.ErrorMessageJoin"), 30000));
      Assert.True(System.Threading.SpinWait.SpinUntil(() => chat.IsItPossibleToMarkDone, 10000));
    }

    [Fact]
    public void AnOfflineChatAcceptedIsShownOfflineAndCanBeMarkedDone()
    {
      var chat = (Model.Interactions.Chat.IInteractionChat)ChatOfServer("chat-offline", 7302, false);
      var alerts = Alerts();
      var openMedia = (OpenMediaService)middle.Provider.Resolve<IOpenMediaService>("openmediaService");
      var answers = new BlockingCollection<IEnvelope<IInteraction>>();
      // As the interaction manager takes the envelopes of the agent's open media channel (InteractionManagerMediaBundleOpenMediaExtension).
      Action<IEnvelope<IInteraction>> taken = e => { if (e.Header.CurrentContext.RawRequest != null && e.Header.CurrentContext.RawRequest.Name == "RequestAccept") answers.Add(e); };
      openMedia.RegisterEvents(middle.Channel, taken);
      try
      {
        // ChatModule's "InteractionChatAccept" chain; the interaction manager hands the chat the server's answer.
        Assert.False(Run("Model.Interactions.Chat.InteractionChatAcceptCommand", new Dictionary<string, object> { { "CommandParameter", chat } }));
        IEnvelope<IInteraction> accepted;
        Assert.True(answers.TryTake(out accepted, 10000));
        chat.Update(accepted);
      }
      finally
      {
        openMedia.UnRegisterEvents(middle.Channel, taken);
      }
      Assert.Contains(alerts, a => a.Id == "Windows.ChatView.ErrorMessageIsOffLine");
      Assert.True(chat.IsItPossibleToMarkDone);
    }

    /// <summary>
    /// The desktop's command manager with a module's chain of one command, as the module adds it (the modules'
    /// RegisterCommands name WPF-typed commands Mono cannot load); the chain is made without its constructor,
    /// which asks the WPF Application (not in Mono) for its dispatcher.
    /// </summary>
    internal static void AddChain(IUnityContainer container, string chain, string command, string name)
    {
      AddChain(container, chain, ModuleType(command), name);
    }

    /// <summary>The same with a command of any type (the container makes it, as the command manager has it made).</summary>
    internal static void AddChain(IUnityContainer container, string chain, Type command, string name)
    {
      var commands = container.Resolve<ICommandManager>();
      commands.AddCommandToChainOfCommand(chain, new List<CommandActivator> { new CommandActivator { CommandType = command, Name = name } });
      Type chainType = Type.GetType("Torravan.Desktop.Infrastructure.Commands.ChainOfCommand, Torravan.Desktop.Infrastructure", true);
      object made = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(chainType);
      chainType.GetField("log", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(made, new Torravan.Platform.Commons.Logging.NullLogger());
      chainType.GetField("chainOfcommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(made, new List<IElementOfCommand>());
      container.RegisterInstance((IChainOfCommand)made);
      commands.GetChainOfCommandByName(chain);
    }

    [Fact]
    public void CaseDataEditedForAnInteractionIsSavedOnTheServer()
    {
      var offered = middle.Invite("itx-cd", "workitem");
      var edited = new Torravan.Platform.Commons.Collections.KeyValueCollection();
      edited.Add("Subject", "Edited");
      // The first step of OpenMediaModule's "SetAttachedDataAndPutBack" chain.
      Assert.False(Run("Model.Interactions.InteractionEsdkSetAttachedDataCommand", new Dictionary<string, object> { { "CommandParameter", offered }, { "UserData", edited } }));
      var request = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestChangeProperties)middle.Next();
      Assert.Equal("itx-cd", request.InteractionId);
      Assert.Equal("Edited", request.AddedProperties["Subject"]);
    }

    [Fact]
    public void WorkItemMarkedDoneStopsProcessingRatherThanGoingBackToItsQueue()
    {
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      var pulled = middle.Invite("itx-done", "workitem", null, "workitems");
      // As WorkItemModule's "InteractionWorkitemWorkflowFromInteractionESDK" chain runs it once a work item
      // marked done in a workbin ("InteractionWorkitemMarkDoneById") is pulled.
      Assert.False(Run("Model.Interactions.InteractionOpenMediaEskdWorkflowCommand", new Dictionary<string, object> { { "CommandParameter", pulled } }));
      var request = middle.Next();
      Assert.Equal("RequestStopProcessing", request.Name);
      Assert.Equal("itx-done", request["InteractionId"]);
    }

    /// <summary>A configuration object of the given type holding the given elements.</summary>
    internal static T Cfg<T>(params object[] elements) where T : Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObject
    {
      var cfg = (T)Activator.CreateInstance(typeof(T), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { null, null }, null);
      var ns = cfg.ToXml().Name.Namespace;
      for (int i = 0; i < elements.Length; i += 2)
        cfg.ToXml().Add(new System.Xml.Linq.XElement(ns + (string)elements[i], elements[i + 1] == null ? null : new System.Xml.Linq.XAttribute("value", elements[i + 1])));
      return cfg;
    }

    /// <summary>
    /// The workbins collection and operation as WorkbinsModule registers them, for an agent whose
    /// option "workbin.email.in-progress" names the server's workbin type; the configuration service
    /// gives its CfgScript. Notifications are off unless asked, so nothing is loaded in the background.
    /// </summary>
    Model.Workbins.IWorkbinsCollection Workbins(bool notify = false)
    {
      var configManager = container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      configManager.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "workbin.email.in-progress", InteractionServerStandIn.WorkbinTypeId }, { "workbins.auto-update", notify ? "true" : "false" } }));
      var configuration = Fake<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object>
      {
        { "MyApplication", Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication>("options", null) },
        { "RetrieveObject", Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgScript>("userProperties", null) }
      });
      container.RegisterInstance(configuration);
      WorkbinsOptions.CreateInstance(configManager, new Torravan.Platform.Commons.Logging.NullLogger(), configuration);
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>
      {
        { "ConfPerson", Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>("employeeID", "emp1") },
        { "MonitoredCfgPersonAgents", new List<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>() },
        { "EntrepriseService", middle.Provider }
      }));
      container.RegisterType(typeof(Model.Workbins.IWorkbinsCollection), ModuleType("Model.Workbins.WorkbinsCollection"), "WorkbinsCollection", new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Model.Workbins.IWorkbinOperation), ModuleType("Model.Workbins.WorkbinOperation"));
      return container.Resolve<Model.Workbins.IWorkbinsCollection>("WorkbinsCollection");
    }

    [Fact]
    public void WorkbinsConfiguredForTheAgentAndKnownToTheServerAreListed()
    {
      // As the workbins views list them (WorkbinsModule initializes the collection when the place logs on).
      Assert.Equal(new[] { InteractionServerStandIn.WorkbinTypeId }, Workbins().GetValidWorkbinsNames());
      Assert.Equal("RequestWorkbinTypesInfo", middle.Next().Name);
    }

    [Fact]
    public void EmailMovedToAWorkbinIsPlacedInTheAgentsWorkbin()
    {
      Workbins().Initialize();
      Assert.Equal("RequestWorkbinTypesInfo", middle.Next().Name);
      var email = Fake<Model.Interactions.Email.IInteractionEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", middle.Invite("itx-move", "email") }, { "IsUcsConnectionOpened", true }
      });
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>.Create(new Dictionary<string, object>()));
      // The move step of EmailModule's "InteractionEmailMoveToWorkbin" chain.
      Assert.False(Run("Model.Interactions.Email.MoveToWorkbinEmailCommand", new Dictionary<string, object> { { "CommandParameter", email }, { "WorkbinId", InteractionServerStandIn.WorkbinTypeId } }));
      var request = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestPlaceInWorkbin)middle.Next();
      Assert.Equal("itx-move", request.InteractionId);
      Assert.Equal(InteractionServerStandIn.WorkbinTypeId, request.Workbin.WorkbinTypeId);
      Assert.Equal("emp1", request.Workbin.WorkbinAgentId);
    }

    // The e-mail, work item, workbin and SMS jobs of the open media module as its commands run them.

    /// <summary>
    /// The desktop's e-mail interaction of the class, as EmailModule registers it and the interaction manager's
    /// open media extension types it, for the middle layer's e-mail; the agent's tasks grant the e-mail actions.
    /// </summary>
    T Email<T>(string type, IOpenMediaInteraction current)
    {
      InteractionSetUp();
      var config = container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      config.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "InteractionWorkspace.Email.canReply", "true" }, { "InteractionWorkspace.Email.canSend", "true" }, { "InteractionWorkspace.Email.canSave", "true" } }));
      OpenMediaOptions.CreateInstance(config);
      container.RegisterInstance(Fake<DisplayFormat.IFormattedInteractionEmail>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Interactions.Email.IUcsConnectionState>.Create(new Dictionary<string, object> { { "IsUcsConnectionOpened", true } }));
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object> { { "GetChainOfCommandByName", Fake<IChainOfCommand>.Create() } }));
      var email = (Model.Interactions.Email.IInteractionEmail)container.Resolve(ModuleType("Model.Interactions.Email." + type));
      email.MediaType = "email";
      email.InteractionId = current.Id;
      email.EntrepriseInteractionCurrent = current;
      return (T)email;
    }

    /// <summary>The server's answer to the request the command sends, as the interaction manager hands it to the interaction.</summary>
    IEnvelope<IInteraction> Answer(string request, Func<bool> command, bool stops = false)
    {
      var openMedia = (OpenMediaService)middle.Provider.Resolve<IOpenMediaService>("openmediaService");
      var answers = new BlockingCollection<IEnvelope<IOpenMediaInteraction>>();
      Action<IEnvelope<IOpenMediaInteraction>> seen = e => { if (e.Header.CurrentContext.RawRequest != null && e.Header.CurrentContext.RawRequest.Name == request) answers.Add(e); };
      openMedia.EventSubscription.Register(seen);
      try
      {
        Assert.Equal(stops, command());
        IEnvelope<IOpenMediaInteraction> answer;
        Assert.True(answers.TryTake(out answer, 10000));
        return new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(answer.Body, answer.Header);
      }
      finally
      {
        openMedia.EventSubscription.Unregister(seen);
      }
    }

    [Fact]
    public void ADraftReplyIsLiveAndSendable()
    {
      // The reply the "InteractionEmailReply" chain asks the e-mail service for (ReplyIdEmailCommand), its created envelope
      // as the interaction manager hands it to the desktop's outbound e-mail.
      var inbound = (IEmailInteraction)middle.Invite("itx-live-in", "email", null, null, "Inbound");
      var reply = middle.Provider.Resolve<IEmailService>("emailService").Reply(middle.Place, inbound, "Email Done", null, false, null);
      var draft = Email<Model.Interactions.Email.IInteractionOutboundEmail>("InteractionOutboundEmail", reply.Body);
      draft.Update(new Torravan.Enterprise.Core.Envelope.Envelope<IInteraction>(reply.Body, reply.Header));
      // Live (its view is made for a draft not pending) and sendable.
      Assert.False(draft.IsPending);
      Assert.True(draft.IsItPossibleToSendEmail);
      Assert.True(draft.IsItPossibleToSaveEmail);
    }

    [Fact]
    public void AcceptedInboundEmailOffersReply()
    {
      var email = Email<Model.Interactions.Email.IInteractionInboundEmail>("InteractionInboundEmail", middle.Invite("itx-accept-mail", "email", null, "Inbound Email", "Inbound"));
      Assert.False(email.IsItPossibleToReplyEmail);
      // EmailModule's "ToasterInteractionEmailAccept" step.
      email.Update(Answer("RequestAccept", () => Run("Model.Interactions.InteractionOpenMediaAcceptCommand", new Dictionary<string, object> { { "CommandParameter", email } })));
      Assert.True(email.IsItPossibleToReplyEmail);
    }

    /// <summary>The reply EmailModule's "InteractionEmailReply" step makes to an inbound e-mail.</summary>
    IEmailInteraction Reply(string inbound)
    {
      EmailSetUp();
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "FirstMediaEmail", EmailMedia() } }));
      var email = Fake<Model.Interactions.Email.IInteractionInboundEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", middle.Invite(inbound, "email", null, null, "Inbound") }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }
      });
      Assert.False(Run("Model.Interactions.Email.ReplyEmailCommand", new Dictionary<string, object> { { "CommandParameter", email } }));
      return (IEmailInteraction)middle.Made(inbound + "-reply");
    }

    // The desktop's outbound e-mail takes these states in its Update: Held, which its send list reads, and Queued, on which it closes.

    [Fact]
    public void DraftReplyIsHeldTheStateThatOffersSend()
    {
      Assert.Equal(InteractionStateType.Held, Reply("itx-draft").State);
    }

    [Fact]
    public void ReplyPlacedInTheOutboundQueueIsQueued()
    {
      var reply = Reply("itx-sent");
      var outbound = Fake<Model.Interactions.Email.IInteractionOutboundEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", reply }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }, { "Type", "InteractionOutboundEmail" }
      });
      // The step of EmailModule's "InteractionEmailSend" chain that sends it.
      Assert.Equal(InteractionStateType.Queued, Answer("RequestPlaceInQueue", () => Run("Model.Interactions.Email.SendEmailCommand", new Dictionary<string, object> { { "CommandParameter", outbound } })).Body.State);
    }

    /// <summary>A chain's step that keeps the parameters of each of its runs.</summary>
    sealed class Recorder : IElementOfCommand
    {
      public readonly BlockingCollection<IDictionary<string, object>> Runs = new BlockingCollection<IDictionary<string, object>>();
      public string Name { get; set; }
      public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater) { Runs.Add(parameters); return false; }
    }

    [Fact]
    public void ASentReplyStopsItsInboundEmail()
    {
      Workbins();
      var reply = Reply("itx-replied");
      var outbound = Email<Model.Interactions.Email.IInteractionOutboundEmail>("InteractionOutboundEmail", reply);
      // EmailModule's "InteractionEmailPullFromWorkbinById" chain, its step recorded.
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      var pull = new Recorder();
      container.RegisterInstance(pull);
      AddChain(container, "InteractionEmailPullFromWorkbinById", typeof(Recorder), "Pull");
      // The step of EmailModule's "InteractionEmailSend" chain that sends it, given the reply as ReplyPlacedInTheOutboundQueueIsQueued gives it
      // (under Mono the step fails a type load on the desktop's e-mail, reading its disposition code); the interaction manager hands the
      // outbound e-mail the server's answer.
      var sent = Fake<Model.Interactions.Email.IInteractionOutboundEmail>.Create(new Dictionary<string, object>
      {
        { "EntrepriseEmailInteractionCurrent", reply }, { "IsUcsConnectionOpened", true }, { "MediaType", "email" }, { "Type", "InteractionOutboundEmail" }
      });
      outbound.Update(Answer("RequestPlaceInQueue", () => Run("Model.Interactions.Email.SendEmailCommand", new Dictionary<string, object> { { "CommandParameter", sent } })));
      // The inbound e-mail is pulled from the in-progress workbin, to be stopped once pulled.
      IDictionary<string, object> pulled;
      Assert.True(pull.Runs.TryTake(out pulled, 10000));
      Assert.Empty(pull.Runs);
      Assert.Equal(InteractionServerStandIn.WorkbinTypeId, pulled["WorkbinId"]);
      Assert.Equal("itx-replied", pulled["CommandParameter"]);
      var stop = Assert.IsType<Model.Interactions.Email.SilentWorkflowEmailContext>(pulled["SilentWorkflowEmailContext"]);
      Assert.Equal(Model.Interactions.Email.SilentWorkflowEmailCommand.StopProcessing, stop.Command);
      Assert.Equal("itx-replied", stop.EmailId);
    }

    [Fact]
    public void EmailPlacedInAQueueWithAutoCloseClosesOnTheServersAnswer()
    {
      var email = Email<Model.Interactions.Email.IInteractionInboundEmail>("InteractionInboundEmail", middle.Invite("itx-back", "email", null, "Inbound Email", "Inbound"));
      // The step of EmailModule's "InteractionEmailPlaceInQueue" chain (the toolbar's Put back, a transfer to a queue), after its "SetAutoClose".
      email.Update(Answer("RequestPlaceInQueue", () => Run("Model.Interactions.InteractionOpenMediaPlaceInQueueCommand",
        new Dictionary<string, object> { { "CommandParameter", email }, { "Destination", "queue1" }, { "AutoCloseInteraction", true } })));
      // The close its context asks for, deferred for the interaction manager to run.
      Assert.NotNull(container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext(email.InteractionId, "PostAction"));
    }

    [Fact]
    public void WorkItemPlacedInAWorkbinLeavesTheAgent()
    {
      Workbins().Initialize();
      var item = middle.Invite("itx-wi-bin", "workitem", null, "Inbound Work Items");
      // The move step of WorkItemModule's "InteractionWorkItemMoveToWorkbin" chain.
      var workItem = Fake<Model.Interactions.IInteractionOpenMedia>.Create(new Dictionary<string, object>
      {
        { "EntrepriseOpenMediaInteractionCurrent", item }, { "EntrepriseInteractionCurrent", item }, { "MediaType", "workitem" }, { "UserData", new Dictionary<string, object>() }
      });
      Answer("RequestPlaceInWorkbin", () => Run("Model.Interactions.InteractionOpenMediaMoveToWorkbinCommand", new Dictionary<string, object> { { "CommandParameter", workItem }, { "WorkbinId", InteractionServerStandIn.WorkbinTypeId } }));
      // The state the module's close context waits for.
      Assert.Equal(InteractionStateType.Unknown, item.State);
    }

    [Fact]
    public void RefusedPullReportsAnError()
    {
      // The step of the workbins' "InteractionOpenMediaPullFromWorkbinById" chain: an error stops it.
      Assert.True(Run("Model.Interactions.PullFromWorkbinIdOpenMediaCommand", new Dictionary<string, object> { { "CommandParameter", "itx-unknown" }, { "WorkbinId", InteractionServerStandIn.WorkbinTypeId } }));
    }

    [Fact]
    public void WorkbinContentIsListedInNotifyMode()
    {
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      // The middle layer is the collection's: the workbins other tests' collections made go, as a collection's reset has them go.
      middle.Provider.Resolve<IWorkbinService>("workbinService").DeleteWorkbins();
      var workbins = Workbins(true);
      workbins.Initialize();
      // As the workbins view asks for a workbin's content.
      workbins.RequestWorkbinContent(InteractionServerStandIn.WorkbinTypeId);
      var bin = workbins.GetIWWorkbin(InteractionServerStandIn.WorkbinTypeId);
      Assert.True(System.Threading.SpinWait.SpinUntil(() => bin.GetContent("emp1").Length == 1, 10000));
      // A work item the agent moves there (WorkItemModule's "InteractionWorkItemMoveToWorkbin" step) is listed once the server tells it.
      var item = middle.Invite("itx-wi-listed", "workitem", null, "Inbound Work Items");
      Run("Model.Interactions.InteractionOpenMediaMoveToWorkbinCommand", new Dictionary<string, object> { { "CommandParameter", item }, { "WorkbinId", InteractionServerStandIn.WorkbinTypeId } });
      Assert.True(System.Threading.SpinWait.SpinUntil(() => bin.GetContent("emp1").Length == 2, 10000));
    }

    [Fact]
    public void InviteQueuesAreTheInteractionsAndMarkDoneTakesItToTheNextOne()
    {
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      container.RegisterInstance(Fake<ICommandManager>.Create(new Dictionary<string, object>()));
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      var item = middle.Invite("itx-next", "workitem", null, "workitems", null, false,
        new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Work Items Done", "" } }, new Torravan.Platform.Commons.Collections.KeyValueCollection { { "Work Items Out", "" } });
      Assert.Equal(new[] { "Work Items Done" }, item.InputQueues);
      Assert.Equal(new[] { "Work Items Out" }, item.OutputQueues);
      // WorkItemModule's mark done ("InteractionWorkitemWorkflowFromInteractionESDK").
      Answer("RequestPlaceInQueue", () => Run("Model.Interactions.InteractionOpenMediaEskdWorkflowCommand", new Dictionary<string, object> { { "CommandParameter", item } }));
      var request = middle.Next();
      Assert.Equal("RequestPlaceInQueue", request.Name);
      Assert.Equal("Work Items Done", request["Queue"]);
      // The state the close context of the work item window's Mark Done (InteractionOpenMediaWorkflowCommand, which Mono
      // cannot load: it names WPF menus) waits for, while a reply placed in its queue is Queued.
      Assert.Equal(InteractionStateType.Completed, item.State);
    }

    [Fact]
    public void NewSmsLeavesWithTheDefaultQueue()
    {
      var config = container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      config.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "sms.default-queue", "New SMS" } }));
      OpenMediaOptions.CreateInstance(config);
      var media = Fake<Model.Agents.IMediaOpenMedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "AgentMultimedia", container.Resolve<Model.Agents.IAgentMultimedia>() } });
      // SmsModule's "MediaSmsCreateNewInteraction" step that makes the message.
      Assert.False(Run("Model.Interactions.Sms.CreateInteractionSmsPageModeCommand", new Dictionary<string, object>
        { { "CommandParameter", media }, { "Message", "Running late" }, { "SourcePhoneNumber", "5550100" }, { "DestinationPhoneNumber", "+15550111" } }));
      var request = (Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement.RequestSubmit)middle.Next();
      Assert.Equal("New SMS", request.Queue);
      Assert.Equal("5550100", request.UserData["_smsSrcNumber"]);
      Assert.Equal("+15550111", request.UserData["_smsDestNumber"]);
      Assert.Equal("Running late", request.UserData["_smsText"]);
    }
  }
}
