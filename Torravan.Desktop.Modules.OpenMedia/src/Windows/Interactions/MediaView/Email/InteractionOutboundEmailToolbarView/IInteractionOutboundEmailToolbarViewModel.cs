/*
 * Declares the outbound email toolbar model. It has eight chain-of-command actions: send, interim
 * send, save, delete, close, move to draft workbin, print and put back. It also holds a sortable
 * list of QA review disposition menu entries and the save-in-workbin label with its initializer,
 * with Load and Unload around its use.
 */
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailToolbarView
{
    public interface IInteractionOutboundEmailToolbarViewModel : global::Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar.IButtonStyle
    {
        IInteractionOutboundEmail Interaction { get; set; }

        SortableObservableCollection<QAReviewDispositionMenuDescription> QAReviewDispositionMenuList { get; set; }

        string SaveInWorkbinLabel { get; }
        void InitSaveInWorkbinLabel();

        IChainOfCommand SendCommand { get; }
        IChainOfCommand InterimSendCommand { get;}
        IChainOfCommand SaveCommand { get; }
        IChainOfCommand DeleteCommand { get; }
        IChainOfCommand CloseCommand { get;}
        IChainOfCommand MoveToDraftWorkbinCommand { get;}
        IChainOfCommand PrintCommand { get; }
        IChainOfCommand PutBackCommand { get; }

        void Load();
        void Unload();
    }
}
