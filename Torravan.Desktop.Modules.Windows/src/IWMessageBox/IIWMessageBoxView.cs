/*
 * Message box view that holds its model and result. MessageBoxChildWindow takes a title, a message
 * and this module's own button and icon enums.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    public interface IIWMessageBoxView : IView
    {
        IIWMessageBoxViewModel Model { get; set; }
        IWMessageBoxResult Result { get; set; }

        void MessageBoxChildWindow(string title, string message, IWMessageBoxButtons buttons, MessageBoxIcon icon);
    }
}
