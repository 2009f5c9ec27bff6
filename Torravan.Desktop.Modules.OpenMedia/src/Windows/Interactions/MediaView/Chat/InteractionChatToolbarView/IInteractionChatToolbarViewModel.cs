/*
 * Declares the chat toolbar model, which holds the chat interaction and a single release action as
 * a chain of command, with Initialize and Release around its use.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatToolbarView
{
    public interface IInteractionChatToolbarViewModel : global::Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar.IButtonStyle
    {
        IInteractionChat Interaction { get; set; }

        IChainOfCommand ReleaseChatCommand { get;}

        void Initialize();

        void Release();
    }
}
