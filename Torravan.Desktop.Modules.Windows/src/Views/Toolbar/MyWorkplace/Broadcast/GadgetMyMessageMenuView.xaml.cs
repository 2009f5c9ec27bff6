using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    /// <summary>
    /// Interaction logic for GadgetMyMessageMenuView.xaml
    /// </summary>
    public partial class GadgetMyMessageMenuView : MenuItem, IGadgetMyMessageMenuView
    {
        /// <summary>
        /// View name of GadgetMyMessagesWindow
        /// </summary>
        private const string viewName = "GadgetMyMessagesWindow";
        /// <summary>
        /// GadgetMyWorkspaceWindowController object
        /// </summary>
        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;

        /// <summary>
        /// Initializes a new instance of the <see cref="GadgetMyMessageMenuView"/> class.
        /// </summary>
        public GadgetMyMessageMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController)
        {
            // Kept so the Click handler can ask the same controller to show the window; the
            // constructor parameter is the same instance.
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            this.InitializeComponent();
            // Registering here ties the view type to the name before any click, so ShowView in the
            // handler has an entry to look up by viewName.
            gadgetMyWorkspaceWindowController.AddView(typeof(IMyBroadcastMessageView), viewName);
        }


        /// <summary>
        /// Handles the Click event of the MenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The name passed here must match the one registered in the constructor; both use the
            // viewName constant so they cannot drift apart.
            gadgetMyWorkspaceWindowController.ShowView(viewName);
        }
    }
}
