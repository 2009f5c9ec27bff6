/*
 * Lists the kinds of container an interaction view can live in. The first six members carry
 * explicit values 0 to 5 and the rest follow on implicitly, so ContactView is 6 and
 * SimpleContainer is 18.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public enum InteractionContainerType
    {
        Window = 0,
        MainToolBar = 1,
        Popup = 2,
        Inline = 3,
        Separated = 4,
        MainToolbarInline = 5,
        ContactView,
        Flash,
        FloatingWindow,
        Main,
        MainWindow,
        PinnedView,
        TabWindow,
        Undefined,
        Dockable,
        Flatable,
        CustomLayout,
        History,
        SimpleContainer
    }

}
