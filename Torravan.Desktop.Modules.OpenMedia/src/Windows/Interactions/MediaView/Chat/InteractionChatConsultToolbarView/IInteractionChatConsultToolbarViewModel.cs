/*
 * Declares the model for the chat consultation toolbar. It carries the consult interaction and
 * exposes three chain-of-command actions: releasing the chat, removing a party and prompting to
 * end the consultation. Initialize and Release start and stop the model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatConsultToolbarView
{
    public interface IInteractionChatConsultToolbarViewModel : global::Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar.IButtonStyle
    {
        IInteractionChatConsult Interaction { get; set; }

        // Release the chat
        IChainOfCommand ReleaseChatConsultCommand { get; }

        // Release the other agent
        IChainOfCommand DeletePartyFromChatConsultationCommand { get;}

        IChainOfCommand PromptForEndChatConsultationCommand { get;}

        void Initialize();

        void Release();
    }
}
