/*
 * An SMS view whose Model hides the inherited IView member with new. Callers holding an ISmsView
 * get an ISmsViewModel without a cast.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
    public interface ISmsView : IView
    {
        new ISmsViewModel Model { get; set; }
    }
}
