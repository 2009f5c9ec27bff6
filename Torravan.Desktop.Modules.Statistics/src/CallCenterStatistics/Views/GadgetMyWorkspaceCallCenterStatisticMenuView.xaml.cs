/*
 * A menu item that opens a call center statistics view in the gadget workspace window. Its
 * constructor registers the view with the window controller under a fixed name. The registration
 * holds only a callback, so the presenter is resolved from the container when the controller calls
 * it, not up front. A click asks the controller to show the view under that same name. The item
 * also carries a sort index that raises change notification.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Statistics.CallCenterStatistics.Views
{
    public partial class GadgetMyWorkspaceCallCenterStatisticMenuView : MenuItem, IGadgetMyWorkspaceCallCenterStatisticMenuView
    {
        private const string viewName = "GadgetCallCenterStatisticsWindow";
        private readonly IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        private readonly IUnityContainer container;

        public GadgetMyWorkspaceCallCenterStatisticMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController, IUnityContainer container)
        {
            this.container = container;
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            InitializeComponent();
            // This runs in the constructor, so the name is registered before any click can call
            // ShowView with it.
            gadgetMyWorkspaceWindowController.AddView(new ViewActivator { Callback = () => (this.container.Resolve<IMyCallCenterStatisticsPresenter>().View) }, viewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            gadgetMyWorkspaceWindowController.ShowView(viewName);
        }

        #region ISortableItem

        /// <summary>
        /// The default position is 500. SetSortIndex replaces it and raises PropertyChanged for
        /// SortIndex so listeners can reorder the menu.
        /// </summary>
        private int sortIndex = 500;

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged("SortIndex");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion ISortableItem

    }
}
