/*
 * Lists the display states of interaction views. ICaseViewStatus uses them for both the current
 * mode and the authorized modes.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions
{
    public enum DisplayMode
    {
        Unknow,
        Pinned,
        Floating,
        Expended,
        Collapsed,
        FloatWindow,
        None,
        PinnedView,
        EMPTY,
        OPENED,
        PINNED
    }
}
