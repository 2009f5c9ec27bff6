/*
 * Declares the inbound email toolbar model: seven chain-of-command actions (reply, close, move to
 * workbin, print, put back, inline forward and complete forward), plus a save-in-workbin label
 * paired with InitSaveInWorkbinLabel. Load and Unload surround the model's use.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailToolbarView
{
    public interface IInteractionInboundEmailToolbarViewModel : global::Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar.IButtonStyle
    {
        IInteractionInboundEmail Interaction { get; set; }

        string SaveInWorkbinLabel { get; }
        void InitSaveInWorkbinLabel();

        IChainOfCommand ReplyCommand { get; }
        IChainOfCommand CloseCommand { get;}
        IChainOfCommand MoveToWorkbinCommand { get;}
        IChainOfCommand PrintCommand { get; }
        IChainOfCommand PutBackCommand { get; }
        IChainOfCommand InLineForwardCommand { get; }
        IChainOfCommand CompleteForwardCommand { get; }

        void Load();
        void Unload();
    }
}
