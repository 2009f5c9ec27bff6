/*
 * Adds views under a name, either from a Type or from a ViewActivator, and shows, closes or
 * force-closes them by that name.
 */
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget
{
    public interface IGadgetMyWorkspaceWindowController
    {
        void AddView(System.Type type, string name);

        void AddView(ViewActivator viewActivator, string name);

        void ShowView(string view);

        void CloseView(string view);

        void ForceCloseView(string view);
    }
}
