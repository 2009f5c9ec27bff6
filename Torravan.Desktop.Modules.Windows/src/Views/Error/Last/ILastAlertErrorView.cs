/*
 * Declares the view that shows the most recent alert, exposing its ILastAlertErrorViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Error.Last
{
    public interface ILastAlertErrorView : IView
    {
        ILastAlertErrorViewModel Model
        {
            get;

            set;
        }
    }
}
