/*
 * Supplies a read-only default width, as an int, for popup containers.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IPopupContainerExtension
    {
        int DefaultWidth { get; }
    }
}
