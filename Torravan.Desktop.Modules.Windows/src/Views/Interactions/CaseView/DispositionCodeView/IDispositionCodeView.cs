/*
 * Declares the disposition code view, exposing its IDispositionCodeViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public interface IDispositionCodeView : Torravan.Desktop.Infrastructure.IView
    {
        IDispositionCodeViewModel Model { get; set; }
    }
}
