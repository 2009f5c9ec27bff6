/*
 * A mouse-over detail view for an outbound email exposes a settable Model. That model holds only a
 * single IInteraction, typed broadly rather than as an email interaction.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Outbound.InteractionOutboundEmailMouseOverDetailView {
	public interface IInteractionOutboundEmailMouseOverDetailView: IView {
		IInteractionOutboundEmailMouseOverDetailViewModel Model { get; set; }
	}

	public interface IInteractionOutboundEmailMouseOverDetailViewModel {
		IInteraction Interaction { get; set; }
	}
}
