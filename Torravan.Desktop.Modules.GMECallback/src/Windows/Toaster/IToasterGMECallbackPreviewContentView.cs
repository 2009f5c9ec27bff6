/*
 * Declares the preview toaster content view, which exposes its view model as Model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Toaster
{
    public interface IToasterGMECallbackPreviewContentView : IView
    {
        IToasterGMECallbackPreviewContentViewModel Model { get; set; }
    }
}
