/*
 * Drives the toolbar toggle button that shows or hides the right-hand panel named
 * MyWorkplaceContainerView. A click publishes a GenericViewEvent aimed at ContainerView with a
 * show-or-hide action and an activate-or-deactivate action. The view also listens to that event,
 * so the button's checked state follows the panel whenever any publisher changes it, including
 * this button's own publish. Create must run before use: it attaches the region manager to the
 * button's context menu, subscribes, then fills WorkspaceMenuRegion. Destroy undoes these steps in
 * reverse.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    /// <summary>
    /// Code behind for the MyWorkspace Button.
    /// </summary>
    public partial class MyWorkplaceButtonView : UserControl, IMyWorkplaceButtonView
    {
        #region Private Fields

        /// <summary>
        /// Represent a viewManager.
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Represent a eventAggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MyWorkplaceButtonView" /> class.
        /// </summary>
        /// <param name="myWorkplaceViewModel">Index of my work space view model.</param>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="eventAggregator">global event aggregatror</param>
        public MyWorkplaceButtonView(IMyWorkplaceViewModel myWorkplaceViewModel, IViewManager viewManager,
                                         IEventAggregator eventAggregator)
        {
            this.viewManager = viewManager;
            // Model sets DataContext ahead of InitializeComponent, so the view model is in place
            // when the XAML is loaded.
            Model = myWorkplaceViewModel;
            this.eventAggregator = eventAggregator;
            InitializeComponent();
            // NaN width and height make WPF size the control to its content instead of a fixed
            // size.
            Width = double.NaN;
            Height = double.NaN;
        }

        #endregion 

        #region ISortableItem Members

        /// <summary>
        /// Fixed ordering key for sortable toolbar items; MainButtonView uses 100, so this button
        /// has the smaller key of the two.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return 10;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IMyWorkplaceViewModel Model
        {
            // Returns null when DataContext holds anything that does not implement
            // IMyWorkplaceViewModel.
            get { return DataContext as IMyWorkplaceViewModel; }
            set { DataContext = value; }
        }

        #region IView Members

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // Setup regions properly. Is not being handled by RegionViewRegistry
            viewManager.SetRegionManagerForControl(this, this.splitToggleButton.ContextMenu);

            // ThreadOption.PublisherThread runs ActionEventHandler on whatever thread publishes,
            // which is why the handler marshals itself to the UI dispatcher. The true argument
            // keeps a strong reference to this view, so the Unsubscribe in Destroy is what lets it
            // be released.
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
            // Runs after SetRegionManagerForControl, mirroring Destroy, which removes these views
            // before unsetting the region manager.
            viewManager.InstantiateViewsInRegion(this, "WorkspaceMenuRegion");
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Unsubscribing first means no event reaches the view while its menu region is being
            // torn down.
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            viewManager.RemoveAllViewsInRegion(this, "WorkspaceMenuRegion");
            viewManager.UnsetRegionManagerForControl(this.splitToggleButton.ContextMenu);
        }

        #endregion

        /// <summary>
        /// Handles the Click event of the splitToggleButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void splitToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Published message to show/hide "MyWorkSpace"
            if (splitToggleButton.IsChecked.HasValue && splitToggleButton.IsChecked.Value)
            {
                // Show "MyWorksplace"
                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        Target = "ContainerView",
                        Context = "ToolbarWorksheet",
                        Action = new[]
                                    {
                                        new GenericAction
                                            {
                                                // Parameter order matters: ActionEventHandler reads
                                                // index 0 as a Visibility and index 1 as the panel
                                                // name.
                                                Action = "ShowHidePanelRight",
                                                Parameters = new object[] {Visibility.Visible, "MyWorkplaceContainerView"}
                                            },
                                            new GenericAction
                                            {
                                                Action = "ActivedThisPanel",
                                                Parameters = new object[] {"MyWorkplaceContainerView"}
                                            }
                                    }
                    });
            }
            else
            {
                // Hide "MyWorksplace"
                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        Target = "ContainerView",
                        Context = "ToolbarWorksheet",
                        Action = new[]
                                    {
                                        new GenericAction
                                            {
                                                // Collapsed makes ActionEventHandler uncheck the
                                                // button when this event comes back to it; the
                                                // second action asks the container to deactivate the
                                                // panel.
                                                Action = "ShowHidePanelRight",
                                                Parameters = new object[] {Visibility.Collapsed, "MyWorkplaceContainerView"}
                                            },
                                            new GenericAction
                                            {
                                                Action = "DeactiveThisPanel",
                                                Parameters = new object[] {"MyWorkplaceContainerView"}
                                            }
                                    }
                    });
            }
        }

        /// <summary>
        /// Checks the button only when the reported view name is exactly MyWorkplaceContainerView;
        /// any other name, or null, unchecks it.
        /// </summary>
        private void MyWorkplaceButtonViewEventHandler(string activatedView)
        {
            splitToggleButton.IsChecked = activatedView == "MyWorkplaceContainerView";
        }

        #region GenericView

        /// <summary>
        /// Action Event handler
        /// </summary>
        /// <param name="eventObject"></param>
        public void ActionEventHandler(object eventObject)
        {
            // Application may not run
            if (Application.Current == null)
            {
                // Without a running application there is no dispatcher to reach the button, so the
                // event is dropped.
                return;
            }

            if (Application.Current.Dispatcher != null)
            {
                // Invoke is synchronous at Send priority, so the calling thread waits while this
                // same method runs again on the UI thread. The return below stops the first call
                // from touching the button off that thread.
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    // Execute in application main thread
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                                            new Action<object>(ActionEventHandler), eventObject);
                    return;
                }
            }

            // Payloads that are not a GenericEvent are ignored.
            var genericEvent = eventObject as GenericEvent;
            if (genericEvent != null)
            {
                // Only events aimed at ContainerView in the ToolbarWorksheet context concern this
                // button. The button's own publishes match this filter too, so a click leads back
                // here.
                if (genericEvent.Context == "ToolbarWorksheet" && genericEvent.Target == "ContainerView")
                {
                    string actionStr;
                    foreach (var genericAction in genericEvent.Action)
                    {
                        actionStr = genericAction.Action as string;
                        // Only ShowHidePanelRight changes the state; ActivedThisPanel and
                        // DeactiveThisPanel fall through the switch. When one event holds several
                        // ShowHidePanelRight actions, the last one decides.
                        switch (actionStr)
                        {
                            case "ShowHidePanelRight":
                                // Checked only for Visible together with this panel's name.
                                // Visible with another panel's name unchecks the button, and
                                // Collapsed unchecks it whatever the name.
                                splitToggleButton.IsChecked = ((Visibility)genericAction.Parameters[0] == Visibility.Visible) && (genericAction.Parameters[1] as string == "MyWorkplaceContainerView");
                                break;
                        }
                    }
                }
            }
        }
        #endregion

    }
}
