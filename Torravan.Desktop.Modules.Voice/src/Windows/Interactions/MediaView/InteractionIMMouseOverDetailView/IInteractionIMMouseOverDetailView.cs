/*
 * Mouse-over detail view for an IM interaction that reuses the IM call view model rather than
 * defining its own.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMMouseOverDetailView
{
    public interface IInteractionIMMouseOverDetailView : IView
    {
        IIMCallViewModel Model { get; set; }
    }
}
