/*
 * A toolbar view for work item interactions. The view adds only a settable Model typed as its
 * toolbar view model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemToolbarView {
    public interface IInteractionWorkItemToolbarView : IView {
        IInteractionWorkItemToolbarViewModel Model { get; set; }
    }
}
