/*
 * Declares the main chat view as an IView exposing its IChatViewModel, the model that holds the
 * messages, sending, URL pushing and attachment state.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    public interface IChatView : IView
    {
        IChatViewModel Model { get; set; }
    }
}
