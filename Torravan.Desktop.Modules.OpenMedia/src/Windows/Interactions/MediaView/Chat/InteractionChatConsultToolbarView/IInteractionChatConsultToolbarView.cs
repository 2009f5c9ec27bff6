/*
 * Declares the chat consultation toolbar view, which holds its model and a flag for whether it
 * sits inside an interaction window.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatConsultToolbarView
{
    public interface IInteractionChatConsultToolbarView : IView
    {
        IInteractionChatConsultToolbarViewModel Model { get; set; }
        bool IsInsideInteractionWindow { get; set; }
    }
}
