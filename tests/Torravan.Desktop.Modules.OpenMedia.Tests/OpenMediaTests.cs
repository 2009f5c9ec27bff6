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
  }
}
