/*
 * Lists where a bundle can be shown: an interaction window, pinned, or a popup.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public enum ContainerDisplayMode
    {
        InteractionWindow,
        Pinned,
        Popup
    }
}
