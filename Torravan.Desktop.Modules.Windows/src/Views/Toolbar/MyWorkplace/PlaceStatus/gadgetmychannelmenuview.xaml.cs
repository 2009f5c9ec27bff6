/*
 * A toolbar menu item that opens a workspace window through an injected window controller. The
 * constructor registers the IMyPlaceStatusView type with the controller under a fixed view name,
 * and a click asks the same controller to show that name. The item also carries a sort index that
 * starts at 100. SetSortIndex changes it and raises SortIndex, so lists that sort their items can
 * react.
 */
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// Interaction logic for GadgetMyChannelMenuView.xaml
    /// </summary>
    public partial class GadgetMyChannelMenuView: System.Windows.Controls.MenuItem
                                                     , IGadgetMyChannelMenuView
                                                     , System.ComponentModel.INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Registration and display both use this name, so the two calls find the same view only as
        /// long as they share it.
        /// </summary>
        private const string viewName = "GadgetMyChannelsWindow";
        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        private int sortIndex = 100;

        public GadgetMyChannelMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            InitializeComponent();

            // Each instance of the menu item registers the view once, after its XAML has been
            // loaded.
            gadgetMyWorkspaceWindowController.AddView(typeof(IMyPlaceStatusView), viewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            gadgetMyWorkspaceWindowController.ShowView(viewName);
        }

        #region INotifyPropertyChanged Members

        public int SortIndex
        {
            get { return sortIndex; }
        }

        /// <summary>
        /// The new index is stored as given, with no range check, and a notification is raised even
        /// when the value is unchanged.
        /// </summary>
        public void SetSortIndex(int iSortIndex)
        {
            this.sortIndex = iSortIndex;
            this.OnPropertyChanged("SortIndex");
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
