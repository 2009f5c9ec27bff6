using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    /// <summary>
    /// Represents a Forward view.
    /// </summary>
    public partial class ForwardView : CustomWindow, IForwardView
    {
        #region Declaration

        /// <summary>
        /// Represents a Instance of Unity Container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Represents an instance of ViewManager
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Represents an instance of EventAggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ForwardView" /> class.
        /// </summary>
        /// <param name="container">Instance of Container.</param>
        /// <param name="eventAggregator">Instance of EventAggregator.</param>
        /// <param name="forwardViewModel">Instance of ForwardViewModel.</param>
        /// <param name="viewManager">Instance of ViewManager.</param>
        public ForwardView(IUnityContainer container, IEventAggregator eventAggregator, IForwardViewModel forwardViewModel, IViewManager viewManager)
        {
            this.container = container;
            this.viewManager = viewManager;
            // Model is set before InitializeComponent so bindings resolve against it on first
            // load.
            this.Model = forwardViewModel;
            this.eventAggregator = eventAggregator;

            InitializeComponent();
            // Focus sets logical focus, and Keyboard.Focus moves keyboard focus, so typing goes
            // straight to the destination box.
            ForwardDestination.Focus();
            Keyboard.Focus(ForwardDestination);
        } 
        #endregion

        #region Implementation of IView

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // Registration with the theme manager is paired with Unregister in Destroy.
            container.Resolve<IThemeManager>().Register(this);
            if (eventAggregator != null)
            {
                // The strong subscription must be removed in Destroy. The handler runs on the
                // publisher's thread, so closing goes through CloseWindow.
                eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(InactivityDetectedHandler, ThreadOption.PublisherThread, true);
            }

            // Insert alert;
            viewManager.InstantiateViewsInRegion(this, "ForwardErrorRegion");
            // The region must be instantiated first, or the lookup finds nothing. If the view is
            // missing or is not an ILastAlertErrorView, the alert setup is skipped.
            var lasAlertErrorView = viewManager.GetViewInRegion(this, "ForwardErrorRegion", "ForwardErrorView") as ILastAlertErrorView;
            if (lasAlertErrorView != null)
            {
                // The alert view is tied to the Forward section while the window is being created.
                lasAlertErrorView.Model.AlertSection = Infrastructure.Events.AlertSection.Forward;
                lasAlertErrorView.Model.IsClosedAlert = true;
            }
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Teardown runs in the reverse order of Create: the region views go first, then the
            // theme registration and the subscription.
            viewManager.RemoveAllViewsInRegion(this, "ForwardErrorRegion");

            container.Resolve<IThemeManager>().Unregister(this);
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(InactivityDetectedHandler);
            }
        }

        #endregion

        #region Private Methods

        private delegate void CloseWindowDelegate();

        /// <summary>
        /// Close window.
        /// </summary>
        private void CloseWindow()
        {
            // Any exception from Close or BeginInvoke is discarded, so closing on inactivity never
            // throws into the publisher.
            try
            {
                if (Application.Current != null && (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess()))
                {
                    // BeginInvoke returns at once. The queued call re-enters CloseWindow on the UI
                    // thread, where Close runs.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new CloseWindowDelegate(this.CloseWindow));
                }
                else
                {
                    // You are on main thread.
                    Close();
                }
            }
            catch { }
        }

        private void InactivityDetectedHandler(object o)
        {
            CloseWindow();
        }

        #endregion

        #region IForwardView Members

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public IForwardViewModel Model
        {
            get { return DataContext as IForwardViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Handle Close Event

        //Handle MouseDown Event.
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, which is true inside this handler.
            OnMouseLeftButtonDown(e);
            // Begin dragging the window
            this.DragMove();
        }

        //Handle Click Close Event.
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // call bussiness command close view
            Model.CancelCommand.Execute(this);
        }

        #endregion
    }
}
