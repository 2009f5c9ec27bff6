using System.Windows;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    /// <summary>
    /// The window over the shell on which the view tree dump outlines the regions.
    /// </summary>
    internal class WindowWithAdorner : Window
    {
    }
}
