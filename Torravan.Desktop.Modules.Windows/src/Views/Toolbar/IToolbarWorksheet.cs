/*
 * Reports the last static content as a string, and whether interaction content is active.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IToolbarWorksheet
    {
        string GetLastStaticContent();

        bool IsActiveInteractionContent();
    }
}
