/*
 * Message box view model carrying a settable, untyped Context object.
 */
namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    public interface IIWMessageBoxViewModel
    {
        object Context { get; set; }
    }
}
