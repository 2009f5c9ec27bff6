/*
 * Declares the chat mouse-over detail view, an IView holding an IChatViewModel, the same model
 * type the main chat view exposes.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.ChatMouseOverDetail
{
    public interface IChatMouseOverDetailView : IView
    {
        IChatViewModel Model { get; set; }
    }

}
