/*
 * Declares a view that exposes its callback toolbar view model and a flag for whether it sits
 * inside an interaction window.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar
{
    public interface IInteractionCallbackToolbarView : IView
    {
        IInteractionCallbackToolbarViewModel Model { get; set; }
        bool IsInsideInteractionWindow { get; set; }
    }
}
