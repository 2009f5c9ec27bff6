/*
 * Declares the callback disposition view, which only exposes its view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition
{
    public interface IGMECallbackDispositionView : IView
    {
        IGMECallbackDispositionViewModel Model { get; set; }
    }
}
