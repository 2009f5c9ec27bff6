/*
 * Declares a static case data view, exposing its IStaticCaseDataViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData
{
    public interface IStaticCaseDataView  : IView
    {
        IStaticCaseDataViewModel Model { get; set; }
    }
}
