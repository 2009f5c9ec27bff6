/*
 * View for the main toolbar interaction container, holding a settable
 * IMainToolbarInteractionContainerViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IMainToolbarInteractionContainerView : IView
    {
        IMainToolbarInteractionContainerViewModel Model { get; set; }
    }
}
