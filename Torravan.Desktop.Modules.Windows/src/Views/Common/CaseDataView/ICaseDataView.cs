/*
 * Declares a case data view that exposes its ICaseDataViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    public interface ICaseDataView : IView
    {
        ICaseDataViewModel Model { get; set; }
    }
}
