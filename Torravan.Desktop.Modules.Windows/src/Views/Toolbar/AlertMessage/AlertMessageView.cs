/*
 * Toolbar control that hosts the broadcast-message views of the "MyMessageRegion" region and
 * reports its height changes to the surrounding layout through event aggregator events. Create
 * fills that region through the view manager and Destroy empties it; on Loaded, the
 * "MyMessagesView" view found in the region hands its model to the view model's
 * ModelContainerRegion. Each size change is wrapped between LockMinSize true and false events for
 * the "ContainerView" target, with a resizing event in between carrying the height delta. MinSize
 * starts from the size set in XAML and then follows the actual height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast;
using Torravan.Desktop.Modules.Windows.Common.DimSize;


namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
    /// <summary>
    /// Interaction logic for AlertMessageView.xaml
    /// </summary>
    public partial class AlertMessageView : UserControl, IAlertMessageView, IMin, INotifyPropertyChanged
    {
        private object lockDisplayMessage;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;

        public AlertMessageView(IAlertMessageViewModel alertMessageViewModel, 
                                          IViewManager viewManager,
                                          IEventAggregator eventAggregator)
        {
            this.viewManager = viewManager;
            this.Model = alertMessageViewModel;
            this.eventAggregator = eventAggregator;

            this.lockDisplayMessage = new object();

            InitializeComponent();

            // Reads the size set by InitializeComponent before switching to NaN (content) sizing;
            // taken any earlier, Width and Height would still be their NaN defaults.
            this.MinSize = new MSize() { Width = this.Width, Height = this.Height};
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        /// <summary>
        /// Stored as the DataContext, so reading it returns null if the DataContext is replaced by
        /// an object of another type.
        /// </summary>
        public IAlertMessageViewModel Model
        {
            get
            {
                return this.DataContext as IAlertMessageViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }




        #region IView Members

        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Get or Set the context of the view
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Create the view
        /// </summary>
        public void Create()
        {
            viewManager.InstantiateViewsInRegion(this, "MyMessageRegion");
            SetExpanderTooltip();
        }

        /// <summary>
        /// Destroy the view
        /// </summary>
        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "MyMessageRegion");
        }

        #endregion IView Members


        #region MinSize

        private MSize _MinSize;
        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        #endregion MinSize

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetExpanderTooltip();
        }

        /// <summary>
        /// Becomes true on the first height change from zero, so only that change is sent as
        /// initializeValue.
        /// </summary>
        bool SizeInitialized = false;
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            string context = "ToolbarWorksheet";
            // Lock and unlock are published on every size change, even when no resizing event
            // follows.
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent { Target = "ContainerView", Context = context, Action = new []{new GenericAction() {Action = "LockMinSize", Parameters = new Object[]{true, "InteractionContainerView"}}}});
            if (e.HeightChanged)
            {
                // Example: a first change from 0 to 120 sends initializeValue with Height 120; a
                // later change from 120 to 150 sends deltaSize with Height 30.
                double delta = e.NewSize.Height - e.PreviousSize.Height;
                ResizingEvent.OperatorResize operation =  ResizingEvent.OperatorResize.deltaSize;
                if (!SizeInitialized && (e.PreviousSize.Height == 0))
                {
                    operation = ResizingEvent.OperatorResize.initializeValue;
                    SizeInitialized = true;
                }
                if (delta != 0)
                {
                    eventAggregator.GetEvent<GenericResizingEvent>().Publish(new ResizingEvent { Source = "Contact", Target = "IToolbarWindow", Width = 0, Height = delta, Operator = operation });
                }
            }
            if (MinSize.Height != e.NewSize.Height)
            {
                // Changes Height on the existing MSize object without calling the MinSize setter,
                // so this class raises no MinSize change here.
                MinSize.Height = e.NewSize.Height;
            }
            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent { Target = "ContainerView", Context = context, Action = new[] { new GenericAction() { Action = "LockMinSize", Parameters = new Object[] { false, "InteractionContainerView" } } } });
        }

        protected void SetExpanderTooltip()
        {

        }

        private void ExpanderButton_Expanded(object sender, RoutedEventArgs e)
        {
            SetExpanderTooltip();
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {           
            if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


        #endregion

        private void alertMessageView_Loaded(object sender, RoutedEventArgs e)
        {
            // Null when the region has no "MyMessagesView" or it is not an
            // IMyBroadcastMessageView; ModelContainerRegion then stays unset.
            IMyBroadcastMessageView myBroadcastMessagesView = viewManager.GetViewInRegion(this, "MyMessageRegion", "MyMessagesView") as IMyBroadcastMessageView;
            if (myBroadcastMessagesView != null)
            {
                Model.ModelContainerRegion = myBroadcastMessagesView.Model;
            }
        }

        private void alertMessageView_Unloaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
