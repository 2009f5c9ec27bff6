/*
 * Declares the dialog view for inserting a table, exposing its IInsertTableViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public interface IInsertTableView : IView
    {
        IInsertTableViewModel Model
        {
            get;
            set;
        }
    }
}
