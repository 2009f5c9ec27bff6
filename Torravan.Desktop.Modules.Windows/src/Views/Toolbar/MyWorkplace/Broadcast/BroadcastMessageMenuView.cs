using System.Windows.Data;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    public interface IBroadcastMessageMenuView : IView
    {
    }

    /// <summary>
    /// Menu item of the broadcast messages, with the count of the unread ones; it opens them in
    /// the gadget's messages window.
    /// </summary>
    public class BroadcastMessageMenuView : SortedMenuItem, IBroadcastMessageMenuView
    {
        public BroadcastMessageMenuView(IBroadcastMessageWindowController controller, IGadgetMyWorkspaceWindowController windowController)
        {
            SetBinding(HeaderProperty, new Binding("UnreadMessageCount") { Source = controller });
            Click += (sender, e) => windowController.ShowView("GadgetMyMessagesWindow");
        }

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }
    }
}
