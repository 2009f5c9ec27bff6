/*
 * Gives the application core and a read-only header for My Workplace.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    public interface IMyWorkplaceViewModel
    {
        IApplicationCore ApplicationViewModel { get; }
        string Header { get; }
    }
}
