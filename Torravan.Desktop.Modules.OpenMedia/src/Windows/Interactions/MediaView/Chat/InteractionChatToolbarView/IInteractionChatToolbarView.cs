/*
 * Declares the chat toolbar view as an IView with a settable model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatToolbarView
{
    public interface IInteractionChatToolbarView : IView
    {
        IInteractionChatToolbarViewModel Model { get; set; }
    }
}
