/*
 * A work item view whose Model hides the inherited IView member with new. It is typed to a view
 * model exposing one settable IInteraction.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemView {
	public interface IWorkItemView: IView {
		new IWorkItemViewModel Model { get; set; }
	}

	public interface IWorkItemViewModel {
		IInteraction Interaction { get; set; }
	}
}
