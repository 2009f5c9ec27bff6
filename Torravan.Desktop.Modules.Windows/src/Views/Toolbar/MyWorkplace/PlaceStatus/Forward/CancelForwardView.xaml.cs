using System;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    /// <summary>
    /// Cancel Forward view
    /// </summary>
    public partial class CancelForwardView : CustomWindow, ICancelForwardView
    {
        #region Declaration

        /// <summary>
        /// Represents a Instance of Unity Container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Represents an instance of EventAggregator.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelForwardView" /> class.
        /// </summary>
        /// <param name="container">Instance of Container.</param>
        /// <param name="eventAggregator">Instance of EventAggregator.</param>
        /// <param name="cancelForwardViewModel">Instance of CancelForwardViewModel.</param>
        public CancelForwardView(IUnityContainer container, IEventAggregator eventAggregator, ICancelForwardViewModel cancelForwardViewModel)
        {
            this.container = container;
            // Model is set before InitializeComponent so the Label binding resolves on first load.
            this.Model = cancelForwardViewModel;
            this.eventAggregator = eventAggregator;

            InitializeComponent();
            // NaN means Auto, so the window sizes to its content.
            this.Width = double.NaN;
            this.Height = double.NaN;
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
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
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
                    // thread, where CheckAccess is true and Close runs.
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

        #region ICancelForwardView Members

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public ICancelForwardViewModel Model
        {
            get { return DataContext as ICancelForwardViewModel; }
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
