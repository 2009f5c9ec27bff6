/*
 * Menu entry that opens the shared workbins container in the My Workspace gadget window and
 * activates the user's own workbins explorer panel. The window controller receives the container
 * view registration in the constructor under a fixed name. On click the same name is shown, then a
 * generic view event asks the container to activate the panel. The sort position can be replaced,
 * and doing so raises PropertyChanged.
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
    /// Interaction logic for GadgetWorkbinsMenuView.xaml
    /// </summary>
    public partial class GadgetWorkbinsMenuView : MenuItem, IGadgetWorkbinsMenuView
    {
        /// <summary>
        /// The AddView registration and the ShowView call both depend on this string and must
        /// match.
        /// </summary>
        private const string containerViewName = @"GadgetWorkbinsContainerView";
        private const string selectedViewName = @"MyWorkbinsExplorerView";

        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;
        private readonly IEventAggregator eventAggregator;

        public GadgetWorkbinsMenuView(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController,
                                      IEventAggregator eventAggregator)
        {
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
            this.eventAggregator = eventAggregator;

            InitializeComponent();

            // The registration runs once per instance before any click, so ShowView can find the
            // view.
            gadgetMyWorkspaceWindowController.AddView(typeof (IMainToolbarWorkbinsContainerView), containerViewName);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The container is shown before the activation event is published, and the panel name
            // rides as the action's single parameter.
            gadgetMyWorkspaceWindowController.ShowView(containerViewName);
            SelectInteractionManagementView(selectedViewName);
        }

        /// <summary>
        /// Default 600, placing this entry ahead of the 610 and 620 sibling entries.
        /// </summary>
        private int sortIndex = 600;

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
            // The delegate is read once into a local, so the null check and the call see the same
            // handler.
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
            // Nothing is published for a null or empty name. Clicks pass a non-empty constant and
            // so always publish.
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
