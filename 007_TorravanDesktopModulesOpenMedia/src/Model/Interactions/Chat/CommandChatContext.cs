using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Message;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Multimedia.Chat;
using Torravan.Enterprise.Services.Multimedia.Chat.ForAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	/// <summary>
	/// Pairs an interaction state with the chat command that was requested while the interaction
	/// was in that state.
	/// </summary>
	internal class CommandChatContext
	{
		public InteractionStateType State { get; set; }
		public CommandChatContextCommand Command { set; get; }
	}
}
