/*
 * The view's Model hides the inherited IView member with new. It is narrowed to a view model that
 * holds only an IInteractionOpenMedia.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia {
    public interface IEndWorkflowOpenMediaView : IView
    {
        new IEndWorkflowOpenMediaViewModel Model { get; set; }
    }

    public interface IEndWorkflowOpenMediaViewModel
    {
        IInteractionOpenMedia Interaction { get; set; }
    }
}
