/*
 * Declares an alert view, exposing its IErrorViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Error
{
    public interface IErrorView : IView
    {
        IErrorViewModel Model{ get; set; }
    }
}
