using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// The module's logic that runs without WPF's presentation assemblies: the SMS editor's
  /// segment counter (GSM 03.38 alphabet), the order of the interaction filters in the
  /// workbins explorer, and a chat's Mark Done after a failed join, against the interaction server stand-in.
  /// </summary>
  [Collection("OpenMedia")]
  public class OpenMediaTests
  {
    readonly MiddleLayer middle;

    public OpenMediaTests(MiddleLayer middle) { this.middle = middle; }

    [Fact]
    public void SmsOfBasicGsmCharactersFitsOneMessageUpTo160AndThenSplitsInto153CharacterParts()
    {
      SmsTextStatistics one = GSMCharset.GetFormattedStringCounter(new string('a', 160));
      Assert.Equal(1, one.numberOfSms);
      Assert.Equal(0, one.numberOfCharRemaining);
      Assert.Equal(GSMCharset.EncodingType.SEVEN_BIT, one.encodingType);

      SmsTextStatistics two = GSMCharset.GetFormattedStringCounter(new string('a', 161));
      Assert.Equal(2, two.numberOfSms);
      Assert.Equal(153, two.currentSmsMaxSize);
      Assert.Equal(2 * 153 - 161, two.numberOfCharRemaining);
    }

    [Fact]
    public void SmsExtensionCharactersTakeTwoAndOtherCharactersSwitchTo16Bit()
    {
      Assert.Equal(160 - 2, GSMCharset.GetFormattedStringCounter("€").numberOfCharRemaining);

      SmsTextStatistics unicode = GSMCharset.GetFormattedStringCounter("Привет");
      Assert.Equal(GSMCharset.EncodingType.SIXTEEN_BIT, unicode.encodingType);
      Assert.Equal(70 - 6, unicode.numberOfCharRemaining);

      SmsTextStatistics empty = GSMCharset.GetFormattedStringCounter(null);
      Assert.Equal(0, empty.numberOfSms);
    }

    [Fact]
    public void InteractionFiltersAreListedByNameWithTheUnnamedOneFirst()
    {
      var comparer = new InteractionsFilterComparer();
      var unnamed = new InteractionsFilterExplorerObject { Name = "" };
      var chats = new InteractionsFilterExplorerObject { Name = "Chats" };
      var emails = new InteractionsFilterExplorerObject { Name = "Queued emails" };
      Assert.True(comparer.Compare(unnamed, chats) < 0);
      Assert.True(comparer.Compare(chats, emails) < 0);
      Assert.True(comparer.Compare(emails, chats) > 0);
    }

    [Fact]
    public void AChatLeftAfterItsJoinFailedIsInTheStateItsCloseWaitsFor()
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object>());
      container.RegisterInstance<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
      var offered = (Torravan.Enterprise.Model.Interaction.IChatInteraction)middle.Invite("itx-chat-unjoined", "chat", null, null, "Inbound", true);
      // An online chat whose join established no connection, as ChatModule's Mark Done ("InteractionChatExit" step) leaves it.
      var chat = Fake<Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object>
        { { "IsOnline", true }, { "IsIdle", false }, { "StatusActionJoin", Model.Interactions.Chat.StateActionJoin.NoConnectionEstablished }, { "EntrepriseChatInteractionCurrent", offered } });
      var exit = (IElementOfCommand)container.Resolve(System.Type.GetType("Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.InteractionChatExit, Torravan.Desktop.Modules.OpenMedia", true));
      Assert.True(exit.Execute(new Dictionary<string, object> { { "CommandParameter", chat } }, null));
      // The state of the close context the step files (InteractionOpenMediaClose runs on it).
      Assert.Equal(Torravan.Enterprise.Model.Interaction.InteractionStateType.Closed, offered.State);
    }

    [Fact]
    public void AnAcceptedChatWhoseJoinIsRefusedCanBeMarkedDone()
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object>());
      container.RegisterInstance<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance(Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
      // What the chat interaction class resolves when it is made.
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigAttachedData", new MemoryDictionary(new Dictionary<string, object>()));
      container.RegisterInstance<Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary>("ConfigVolatile", new MemoryDictionary(new Dictionary<string, object>()));
      foreach (var type in new[] { typeof(Torravan.Desktop.Modules.Core.Utils.ISecondTimer), typeof(Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManager), typeof(Torravan.Desktop.Modules.Core.Configurations.IConfigAttachedDataManager),
        typeof(Torravan.Desktop.Modules.Core.DisplayFormat.IFormattedParty), typeof(Torravan.Desktop.Modules.Core.Sounds.IJukebox), typeof(DisplayFormat.IFormattedInteractionChat), typeof(Model.Interactions.Invite.IInteractionInternalConferenceInviteManager),
        typeof(Torravan.Desktop.Modules.Windows.Views.Common.Emoticons.IEmoticonManager), typeof(Model.Interactions.Email.IUcsConnectionState) })
        container.RegisterInstance(type, typeof(Fake<>).MakeGenericType(type).GetMethod("Create").Invoke(null, new object[] { new Dictionary<string, object>() }));
      var place = Fake<Torravan.Desktop.Modules.Core.Model.Agents.IPlace>.Create(new Dictionary<string, object> { { "ListOfMedia", new System.Collections.ObjectModel.ObservableCollection<Torravan.Desktop.Modules.Core.Model.Agents.IMedia>() } });
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object> { { "Place", place }, { "EntrepriseService", middle.Provider } }));
      container.RegisterType(typeof(ICommandManager), System.Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      container.RegisterInstance<Microsoft.Practices.Composite.Events.IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());
      OpenMediaCommandTests.AddChain(container, "InteractionChatJoinChat", "Model.Interactions.Chat.InteractionChatJoinCommand", "Join");
      using (var server = new ChatServerStandIn())
      {
        // As ChatModule registers it for IInteractionChat, typed by the interaction manager's open media extension.
        var chat = (Model.Interactions.Chat.IInteractionChat)container.Resolve(System.Type.GetType("Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.InteractionChat, Torravan.Desktop.Modules.OpenMedia", true));
        chat.MediaType = "chat";
        chat.InteractionId = "chat-refused";
        chat.EntrepriseInteractionCurrent = middle.Invite("itx-chat-refused", "chat", null, null, "Inbound", true);
        var channels = middle.Provider.Resolve<Torravan.Enterprise.Services.IChannelService>("channelService");
        channels.CreateChannel("ChatChannelRefused", new Torravan.Platform.WebMedia.Protocols.BasicChatProtocol(server.Endpoint) { UserNickname = "agent" });
        chat.ChatChannel = channels.GetChannel("ChatChannelRefused");
        var openMedia = (Torravan.Enterprise.Services.OpenMediaService)middle.Provider.Resolve<Torravan.Enterprise.Services.IOpenMediaService>("openmediaService");
        var answers = new System.Collections.Concurrent.BlockingCollection<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction>>();
        System.Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction>> seen = e => { if (e.Header.CurrentContext.RawRequest != null && e.Header.CurrentContext.RawRequest.Name == "RequestAccept") answers.Add(e); };
        openMedia.EventSubscription.Register(seen);
        try
        {
          // ChatModule's "InteractionChatAccept" chain; the interaction manager hands the chat the server's answer.
          var accept = (IElementOfCommand)container.Resolve(System.Type.GetType("Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.InteractionChatAcceptCommand, Torravan.Desktop.Modules.OpenMedia", true));
          Assert.False(accept.Execute(new Dictionary<string, object> { { "CommandParameter", chat } }, null));
          Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction> accepted;
          Assert.True(answers.TryTake(out accepted, 10000));
          chat.Update(new Torravan.Enterprise.Core.Envelope.Envelope<Torravan.Enterprise.Model.Interaction.IInteraction>(accepted.Body, accepted.Header));
        }
        finally
        {
          openMedia.EventSubscription.Unregister(seen);
        }
        // The join the interaction manager runs after the event; the chat server refuses it.
        ((System.Action)container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().GetContext("chat-refused", "PostAction"))();
        server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventRegistered.Create("2024-01-01T00:00:00Z", "u-agent"));
        server.Answer(Torravan.Platform.WebMedia.Protocols.BasicChat.Events.EventError.Create("2024-01-01T00:00:01Z", "2", Torravan.Platform.WebMedia.Protocols.BasicChat.Description.Create("Refused")));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => chat.StatusActionJoin == Model.Interactions.Chat.StateActionJoin.NoConnectionEstablished, 10000));
        // The bundle's Mark Done is offered, which runs the chat's close chain (InteractionChatExit).
        Assert.True(chat.IsItPossibleToMarkDone);
      }
    }
  }
}
