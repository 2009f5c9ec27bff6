/*
 * Declares four shared routed commands for minimize, maximize, close and an options display.
 * Routed commands carry no handler, so each window using them must add a CommandBinding.
 */
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class CustomWindowCommands
    {
        public static readonly ICommand MinimizeWindow = new RoutedCommand("MinimizeWindowCommand", typeof(CustomWindowCommands));
        public static readonly ICommand MaximizeWindow = new RoutedCommand("MaximizeWindowCommand", typeof(CustomWindowCommands));
        public static readonly ICommand CloseWindow = new RoutedCommand("CloseWindowCommand", typeof(CustomWindowCommands));
        public static readonly ICommand DisplayOfficeButtonOptions = new RoutedCommand("DisplayOfficeButtonOptions", typeof(CustomWindowCommands));
    }
}
