using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Chat;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// The agent chat view model's typing line, fed a transcript batch as the chat interaction hands
  /// it over. (The view model's constructor sets up WPF drag and drop, so its fields are filled
  /// here as the constructor fills them.)
  /// </summary>
  [Collection("OpenMedia")]
  public class ChatViewTypingTests
  {
    const string Chat = "Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.";

    static Type ModuleType(string name)
    {
      return Type.GetType(Chat + name + ", Torravan.Desktop.Modules.OpenMedia", true);
    }

    static void Set(object target, string field, object value)
    {
      target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static object Get(object target, string property)
    {
      return target.GetType().GetProperty(property).GetValue(target);
    }

    [Fact]
    public void TypingFromAParticipantWithNoChatPartyIsShownUnderItsUserId()
    {
      var container = new UnityContainer();
      container.RegisterType(ModuleType("Message.IChatMessage"), ModuleType("Message.ChatMessage"));
      container.RegisterType(ModuleType("Message.IChatMessageParty"), ModuleType("Message.ChatMessageParty"));
      Type modelType = ModuleType("ChatViewModel");
      object model = FormatterServices.GetUninitializedObject(modelType);
      Set(model, "container", container);
      Set(model, "log", new Torravan.Platform.Commons.Logging.NullLogger());
      Set(model, "typingParticipants", new HashSet<string>());
      Set(model, "messagesCollection", Activator.CreateInstance(modelType.GetField("messagesCollection", BindingFlags.Instance | BindingFlags.NonPublic).FieldType));
      // The chat knows no party for "bot" (a system chatbot): GetChatParty gives null.
      Set(model, "interactionOpenMedia", Fake<Model.Interactions.Chat.IInteractionChat>.Create(new Dictionary<string, object> { { "MyUserId", "agent" } }));

      var typing = Fake<INoticeInfo>.Create(new Dictionary<string, object> { { "Type", NoticeType.TypingOn }, { "UserId", "bot" } });
      modelType.GetMethod("PublishTranscript", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(model, new object[] { new List<IChatEvent> { typing } });

      var groups = (IList)modelType.GetProperty("Messages").GetValue(model);
      Assert.Equal(1, groups.Count);
      var lines = (IList)groups[0];
      Assert.Equal(1, lines.Count);
      object line = lines[0];
      Assert.Equal("TypingOn", Get(line, "Type").ToString());
      Assert.Equal("bot", Get(Get(line, "Party"), "NickName"));
    }
  }
}
