/*
 * An extension point for work item toasts. It names the accept and decline commands, reports
 * auto-answer per interaction, and offers decline permission as a property without an interaction.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    public interface IWorkItemToasterExtension
    {
        bool IsAutoAnswer(IInteraction interaction);

        string AcceptNameCommand { get; }
        string DeclineNameCommand { get; }

        bool CanUseDeclineCommand { get; }
    }
}
