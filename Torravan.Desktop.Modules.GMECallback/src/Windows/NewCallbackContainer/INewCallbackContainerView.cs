using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallbackContainer
{
    /// <summary>
    /// Unlike INewCallbackView, this interface is public.
    /// </summary>
    public interface INewCallbackContainerView : IView
    {
        // A note about our use of DataContext versus IsAdornment/IsAdornmentVisible:
        // The adorned control, which is the parent container of the adorner, is the
        // UI element with the visible keyboard focus.  Because of this, the adorner 
        // actually appears in UI even if it is not currently visible because visibility 
        // is based on IsAdornmentVisible.  If this clashes with what we want the UI to 
        // do then we can still set DataContext after wrapping the visual in the adorner.
        INewCallbackContainerViewModel Model { get; set; }

    }
}
