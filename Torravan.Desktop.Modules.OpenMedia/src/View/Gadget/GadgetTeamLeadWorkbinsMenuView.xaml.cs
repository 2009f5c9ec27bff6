/*
 * Menu entry that opens the shared workbins container in the My Workspace gadget window and
 * activates the team workbins explorer panel inside it. Construction registers the container view
 * with the window controller under a fixed name. A click shows the view by that name and then
 * publishes a generic view event naming the panel to activate. The sort position can be replaced,
 * which raises PropertyChanged.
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
    /// Interaction logic for GadgetTeamLeadWorkbinsMenuView.xaml
    /// </summary>
    public partial class GadgetTeamLeadWorkbinsMenuView : MenuItem, IGadgetTeamLeadWorkbinsMenuView
    {
        /// <summary>
        /// Same key for the AddView registration in the constructor and the ShowView call on click,
        /// so both must stay identical.
        /// </summary>
        private const string containerViewName = @"GadgetWorkbinsContainerView";
        private const string selectedViewName = @"MyTeamWorkbinsExplorerView";

        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        private readonly IEventAggregator eventAggregator;

        public GadgetTeamLeadWorkbinsMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController,
                                              IEventAggregator eventAggregator)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            this.eventAggregator = eventAggregator;

            InitializeComponent();

            // Registering at construction means the view is known to the controller before the
            // first click.
            gadgetMyWorkspaceWindowController.AddView(typeof (IMainToolbarWorkbinsContainerView), containerViewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Show first, then ask the container to activate the panel. The panel name is the sole
            // parameter of the "ActivedThisPanel" action.
            gadgetMyWorkspaceWindowController.ShowView(containerViewName);
            SelectInteractionManagementView(selectedViewName);
        }

        /// <summary>
        /// Starts at 610, the same default as the interaction filters entry. SetSortIndex overrides
        /// it.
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
            // The local copy protects the invocation from the event being unsubscribed after the
            // null check.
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
            // Null or empty names send nothing. The click always passes the non-empty constant, so
            // the event is always published.
            if (!string.IsNullOrEmpty(viewName))
            {
                eventAggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>().Publish(new Modules.Windows.Event.GenericEvent()
                {
                    Target = "ContainerView",
                    Context = "WorkbinsExplorer",
                    Action = new[]
                        {
                            new Modules.Windows.Event.GenericAction
                                {Action = "ActivedThisPanel", Parameters = new object[] {viewName}}
                        }
                });
            }
        }
    }
}
