/*
 * Menu entry that opens the shared workbins container in the My Workspace gadget window and brings
 * the interaction filters explorer panel to the front. The constructor registers the container
 * view with the window controller under a fixed name. A click shows the view by that same name,
 * then publishes a panel-activation event through the event aggregator. The entry's position among
 * sortable items can be read and replaced, and replacing it raises PropertyChanged.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.OpenMedia.View.Gadget
{
    /// <summary>
    /// Interaction logic for GadgetInteractionFiltersMenuView.xaml
    /// </summary>
    public partial class GadgetInteractionFiltersMenuView : MenuItem, IGadgetInteractionFiltersMenuView
    {
        /// <summary>
        /// Key shared by the AddView registration and the ShowView call on click. Both must use the
        /// same string, or the click will not find the registered view.
        /// </summary>
        private const string containerViewName = @"GadgetWorkbinsContainerView";
        private const string selectedViewName = @"MyInteractionFiltersExplorerView";

        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        private readonly IEventAggregator eventAggregator;

        public GadgetInteractionFiltersMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController,
                                                IEventAggregator eventAggregator)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            this.eventAggregator = eventAggregator;

            InitializeComponent();

            // Registration happens once per instance at construction, so the controller knows the
            // view before any click asks for it.
            gadgetMyWorkspaceWindowController.AddView(typeof (IMainToolbarWorkbinsContainerView), containerViewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The container is shown first, and only then told which panel to activate. The panel
            // name travels as the single parameter of the single action.
            gadgetMyWorkspaceWindowController.ShowView(containerViewName);
            SelectInteractionManagementView(selectedViewName);
        }

        /// <summary>
        /// Default position 610 among sortable menu items. SetSortIndex replaces it and notifies
        /// listeners.
        /// </summary>
        private int sortIndex = 610;

        #region ISortableItem
        #region Implementation of ISortableItem

        public int SortIndex
        {
            get { return this.sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            this.sortIndex = iSortIndex;
            this.OnPropertyChanged(@"SortIndex");
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        #endregion

        private void SelectInteractionManagementView(string viewName)
        {
            // A null or empty name publishes nothing. From the click path the name is a non-empty
            // constant, so a click always sends the event.
            if (!string.IsNullOrEmpty(viewName))
            {
                eventAggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>().Publish(new Modules.Windows.Event.GenericEvent()
                {
                    Target = "ContainerView",
                    Context = "WorkbinsExplorer",
                    Action = new[]
                        {
                            new Modules.Windows.Event.GenericAction
                                {Action = "ActivedThisPanel", Parameters = new object[] {viewName}
                                }
                        }
                });
            }
        }

    }
}
