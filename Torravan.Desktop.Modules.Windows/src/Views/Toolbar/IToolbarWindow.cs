/*
 * Toolbar window that combines dimming and worksheet queries with start and stop flash calls.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IToolbarWindow : IView, IDim, IToolbarWorksheet
    {
        IToolbarViewModel Model { get; set; }

        void StartFlash();

        void StopFlash();


    }
}
