/*
 * Pairs an interaction state with a chat context command, and both properties can be set freely.
 */
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	internal class CommandChatContext
	{
		public InteractionStateType State { get; set; }
		public CommandChatContextCommand Command { set; get; }
	}
}
