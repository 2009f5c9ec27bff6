/*
 * Lets an implementer decide, for each interaction, whether the decline command may be used on a
 * work item toast.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    public interface IWorkItemToastInteractionOverride
    {
        bool CanUseDeclineCommand(IInteraction interaction);
    }
}
