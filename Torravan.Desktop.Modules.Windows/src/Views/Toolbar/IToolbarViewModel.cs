/*
 * Toolbar model giving the application core and a settable total message count.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IToolbarViewModel
    {
        IApplicationCore ApplicationCore { get; }

        int MessageTotalCount { get; set; }
    }
}
