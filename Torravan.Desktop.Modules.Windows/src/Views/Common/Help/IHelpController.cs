/*
 * Declares read-only WPF commands for showing the about window and the help.
 */
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
    public interface IHelpController
    {
        ICommand ShowAboutCommand { get; }
        ICommand ShowHelpCommand { get; }
    }
}
