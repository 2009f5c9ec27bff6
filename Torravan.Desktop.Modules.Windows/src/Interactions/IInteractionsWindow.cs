/*
 * Interactions window contract with two kinds of flashing, one for the window itself and one for
 * the Windows taskbar, plus calls to show the window and save its position.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionsWindow : IView 
    {
        IInteractionsWindowViewModel Model { get; set; }

        void ShowView();

        void StartFlash();
        void StartFlashWindowsTaskBar();
        void StopFlashWindowsTaskBar();
        void StopFlash();
        void SaveWindowPosition();
    }
}
