/*
 * A mouse-over detail view for SMS that uses ISmsViewModel as its Model, the same type the main
 * SMS view exposes.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsMouseOverDetailView
{
    public interface IInteractionSmsMouseOverDetailView: IView
    {
        ISmsViewModel Model { get; set; }
    }

}
