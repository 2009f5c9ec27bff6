/*
 * My Workplace button view exposing its IMyWorkplaceViewModel as a settable Model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    public interface IMyWorkplaceButtonView : IView
    {
        IMyWorkplaceViewModel Model { get; set; }
    }
}
