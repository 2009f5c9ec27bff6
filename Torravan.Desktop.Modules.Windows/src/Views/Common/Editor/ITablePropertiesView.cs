/*
 * Declares the dialog view for table properties, exposing its ITablePropertiesViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public interface ITablePropertiesView : IView
    {
        ITablePropertiesViewModel Model
        {
            get;
            set;
        }
    }
}
