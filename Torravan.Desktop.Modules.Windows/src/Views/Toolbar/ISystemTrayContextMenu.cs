/*
 * System tray view bound to IApplicationCore. It holds two Windows Forms NotifyIcon instances, a
 * visibility flag, and show and hide calls.
 */
using System.Windows.Forms;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface ISystemTrayContextMenu : IView
    {
        IApplicationCore Model { get; set; }

        NotifyIcon NotifyIcon { get; set; }
        NotifyIcon NotifyIconNewInteractions { get; set; }

        bool IsSystemTrayVisible { get; set; }

        void ShowSystemTray();
        void HideSystemTray();
    }
}
