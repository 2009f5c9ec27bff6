/*
 * A toolbar view for SMS interactions. Its only added member is a settable Model typed as the
 * matching toolbar view model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView
{
    public interface IInteractionSmsToolbarView: IView
    {
        IInteractionSmsToolbarViewModel Model { get; set; }
    }
}
