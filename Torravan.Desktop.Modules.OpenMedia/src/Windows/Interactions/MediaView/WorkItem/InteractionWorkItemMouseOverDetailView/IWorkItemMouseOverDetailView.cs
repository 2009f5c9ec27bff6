/*
 * A mouse-over detail view for a work item. Its Model hides the inherited IView member with new
 * and is typed to a view model that holds only an IInteraction.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemView;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemMouseOverDetailView {
    public interface IWorkItemMouseOverDetailView : IView {
        new IWorkItemMouseOverDetailViewModel Model { get; set; }
    }

    public interface IWorkItemMouseOverDetailViewModel {
        IInteraction Interaction { get; set; }
    }
}
