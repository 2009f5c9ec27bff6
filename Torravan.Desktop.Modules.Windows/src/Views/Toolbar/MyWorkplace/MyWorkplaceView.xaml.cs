/*
 * Hosts the workplace tab control and keeps a size manager informed of the minimum sizes and
 * visibility of the tab views it holds. The constructor stores the view model as the DataContext.
 * Create resolves the size manager from the container and configures it, subscribes to generic
 * view events, fills the toolbar region and registers each tab view's minimum size. After that,
 * tab visibility changes reach the manager's Refresh, the manager's MinSize is copied into this
 * view's MinSize, and tab-header resizes feed the manager's DeltaMainBorder height. Destroy undoes
 * this and relies on Create having run first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    /// <summary>
    /// Логика взаимодействия для MyWorkplaceView.xaml
    /// </summary>
    public partial class MyWorkplaceView : UserControl, IMyWorkplaceContainerView, IMin, INotifyPropertyChanged
    {

        #region Constructors
        public MyWorkplaceView(
            IUnityContainer container,
            IMyWorkplaceViewModel myWorkplaceViewModel,
            IViewManager viewManager,
            IEventAggregator eventAggregator,
            ILogger log,
            ITraceHelperSize traceHelperSize
            )
        {
            this.container = container;
            this.viewManager = viewManager;
            this.Model = myWorkplaceViewModel;


            this.eventAggregator = eventAggregator;

            // Log output from this view goes to a child logger named after the view.
            this.log = log.CreateChildLogger("MyWorkplaceView");
            this.traceHelperSize = traceHelperSize;
            InitializeComponent();

            // This must follow InitializeComponent, because the minimum size is taken from the
            // Width and Height that the markup assigned; if the markup sets neither, NaN is
            // captured.
            MinSize = new MSize() { Width = this.Width, Height = this.Height };

            // NaN resets the explicit size so the control is auto-sized by its container from now
            // on.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }
        #endregion

        #region Model
        /// <summary>
        /// The view model lives in DataContext, so the getter returns null if something else later
        /// replaces the DataContext.
        /// </summary>
        public IMyWorkplaceViewModel Model
        {
            get { return this.DataContext as IMyWorkplaceViewModel; }
            set { this.DataContext = value; }
        }

        #endregion



        #region IView Members

        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

        public void Create()
        {
            // The manager is assigned before anything else because the next lines,
            // LoadWorkplaceSizeManager and RecalculateHeaderSize all dereference it through the
            // view model.
            Model.ApplicationViewModel.WorkplaceSizeManager = this.container.Resolve<Views.Common.DimSize.IWorkplaceSizeManager>(); ;
            Model.ApplicationViewModel.WorkplaceSizeManager.PropertyChanged += new PropertyChangedEventHandler(WorkplaceSizeManager_PropertyChanged);
            Model.ApplicationViewModel.WorkplaceSizeManager.Init(300, 20);
            // These deltas are starting values; RecalculateHeaderSize later replaces the Height
            // with the measured tab-header height.
            Model.ApplicationViewModel.WorkplaceSizeManager.DeltaMainBorder.Width = 20;
            Model.ApplicationViewModel.WorkplaceSizeManager.DeltaMainBorder.Height = 35;

            // The handler runs on the UI thread, and the third argument keeps a strong reference,
            // so only Destroy's Unsubscribe releases this view from the event.
            this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);

            viewManager.InstantiateViewsInRegion(this, "ToolbarWorkplaceRegion");
            IsWinMainInit();
        
            HeaderWinMain = 58; 
            StatusBarWinMain = 29; 

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MyWorkplaceView_IsVisibleChanged);

            // This runs last so it enumerates the tab control's items after the region has been
            // populated.
            LoadWorkplaceSizeManager();

        }

        /// <summary>
        /// The parent window is looked up only while none has been found. Before the view sits in a
        /// window, the fallback is 490 by 50 and the lookup is retried on later visibility changes.
        /// </summary>
        private void IsWinMainInit()
        {
            if (windMainInit == null)
            {
                windMainInit = ToolsWindow.FindParent<Window>(this);
                MinSizeWindMain.Width = windMainInit != null ? windMainInit.MinWidth : 490;
                MinSizeWindMain.Height = windMainInit != null ? windMainInit.MinHeight : 50;
            }
        }

        /// <summary>
        /// The handler reacts only to "MinSize" notifications from a size manager. It writes
        /// changed dimensions into the existing MSize object, so the MinSize setter and its
        /// PropertyChanged are not triggered.
        /// </summary>
        private void WorkplaceSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Views.Common.DimSize.IWorkplaceSizeManager isMinChanged = sender as Views.Common.DimSize.IWorkplaceSizeManager;
                                if (isMinChanged != null && e.PropertyName.ToString() == "MinSize")
                {

                    if (MinSize.Width != isMinChanged.MinSize.Width)
                        MinSize.Width = isMinChanged.MinSize.Width;
                    if (MinSize.Height != isMinChanged.MinSize.Height)
                        MinSize.Height = isMinChanged.MinSize.Height;
                }
            }

        /// <summary>
        /// Each step reverses one in Create, and Destroy needs the size manager that Create
        /// assigned.
        /// </summary>
        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "ToolbarWorkplaceRegion");

            this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);

            // Removing a freshly created delegate works because delegate equality compares target
            // and method, not instance.
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(MyWorkplaceView_IsVisibleChanged);
            UnloadWorkplaceSizeManager();
        }
        
          

        private void LoadWorkplaceSizeManager()
        {
            Model.ApplicationViewModel.WorkplaceSizeManager.MinSize.PropertyChanged += new PropertyChangedEventHandler(MyMinSize_PropertyChanged); 

            IMin toBeResized;
            // The foreach casts every item to UserControl, so an item of another type throws
            // InvalidCastException. Null items and items that are not IMin are skipped.
            foreach (UserControl viewWindows in tabControlWorkplace.Items)
            {
                toBeResized = viewWindows as IMin;
                if (viewWindows != null && toBeResized != null)
                {
                    // Each tab is registered under its Name with an initial Collapsed visibility,
                    // and later changes arrive through userControl_IsVisibleChanged.
                    Model.ApplicationViewModel.WorkplaceSizeManager.AddMinSize(viewWindows.Name, toBeResized.MinSize, Visibility.Collapsed);
                    viewWindows.IsVisibleChanged += new DependencyPropertyChangedEventHandler(userControl_IsVisibleChanged);

                }
            }
        }
        /// <summary>
        /// This has to see the same items as LoadWorkplaceSizeManager so that every size entry and
        /// visibility handler added there is removed.
        /// </summary>
        private void UnloadWorkplaceSizeManager()
        {
            Model.ApplicationViewModel.WorkplaceSizeManager.MinSize.PropertyChanged -= new PropertyChangedEventHandler(MyMinSize_PropertyChanged);

            IMin toBeResized;
            foreach (UserControl viewWindows in tabControlWorkplace.Items)
            {
                toBeResized = viewWindows as IMin;
                if (viewWindows != null && toBeResized != null)
                {
                    Model.ApplicationViewModel.WorkplaceSizeManager.RemoveMinSize(viewWindows.Name, toBeResized.MinSize);
                    viewWindows.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(userControl_IsVisibleChanged);
                }
            }
        }



        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            UserControl userControlChanged = sender as UserControl;

            if (userControlChanged != null && e.Property.Name.ToString() == "IsVisible")
            {
                // The new IsVisible value arrives boxed, so it is unboxed to bool before it is
                // passed to Refresh for the entry registered under the control's Name.
                Model.ApplicationViewModel.WorkplaceSizeManager.Refresh(userControlChanged.Name, (bool)e.NewValue);
            }


        }

       

        private void MinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
        }

        private void MyMinSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Tracing only; the MinSize change itself is applied in
            // WorkplaceSizeManager_PropertyChanged.
            traceHelperSize.DebugFormat("MyWorkplaceView  MinSize:{0}", MinSize);
        }


        #endregion






        #region Windows main
        private Window windMainInit;
        private Views.Toolbar.AlertMessage.AlertMessageView viewStatusBar;


        /// <summary>
        /// With the values set in Create this returns 58 + 29 = 87.
        /// </summary>
        private double GetHeaderWinMain()
        {
            return HeaderWinMain  +StatusBarWinMain;
        }

        Size MinSizeWindMain = new Size(0, 0);
        double HeaderWinMain = 58;
        double StatusBarWinMain = 29;

        #endregion



        #region Event








        /// <summary>
        /// The window lookup is retried here because at Create time the view may not yet be
        /// attached to a window.
        /// </summary>
        void MyWorkplaceView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsWinMainInit();
     
        }






        private void MyWorkplaceButtonViewEventHandler(string activatedView)
        {
            // The view shows itself only for "MyWorkplaceContainerView" and collapses for any
            // other name, and it activates that view in the worksheet region only in the first
            // case.
            Visibility = activatedView == "MyWorkplaceContainerView" ? Visibility.Visible : Visibility.Collapsed;
            if (activatedView == "MyWorkplaceContainerView")
                viewManager.ActivateViewInRegion(this, "ToolbarWorksheetRegion", "MyWorkplaceContainerView");
        }
        #endregion


        #region Events






        #region Implementation of a general event


        public void ActionEventHandler(object EventObject)
        {
            GenericEvent genericEvent = EventObject as GenericEvent;
            // Only events with Context "ToolbarWorkplace" and Target "ContainerView" are handled.
            // An Action that is not a string becomes null and matches no case, as does any other
            // string.
            if (genericEvent != null && genericEvent.Context == "ToolbarWorkplace" && genericEvent.Target == "ContainerView")
            {
                foreach (GenericAction act in genericEvent.Action)
                {
                    String at = act.Action as String;
                    switch (at)
                    {
                        case "ActivedThisPanel":
                            // The first parameter names the view to bring forward in the workplace
                            // region.
                            String viewName = act.Parameters[0] as String;
                            
                            viewManager.ActivateViewInRegion(this, "ToolbarWorkplaceRegion", viewName);

                            break;
                    }
                }
            }
        }
        #endregion





        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        /// <summary>
        /// The setter raises "MinSize" on every assignment, even when the same object is assigned
        /// again.
        /// </summary>
        public MSize MinSize
        {
            get { return _MinSize; }
            set
            {
                _MinSize = value;
                OnPropertyChanged("MinSize");
            }
        }

        
        #endregion

        #region Private fields

        IUnityContainer container;
        IViewManager viewManager;
      
        readonly IEventAggregator eventAggregator;

        readonly ILogger log;

      
        ITraceHelperSize traceHelperSize;

        MSize _MinSize;

        #endregion

        private void tabControlWorkplace_Loaded(object sender, RoutedEventArgs e)
        {
            // The TabPanel is found in the template's visual tree only after loading and is null
            // if the template has none, in which case no resize tracking is attached.
            tabPanel = Utils.GetVisualChild<TabPanel>(tabControlWorkplace);
            if (tabPanel != null)
            {
                tabPanel.SizeChanged += new SizeChangedEventHandler(tabPanel_SizeChanged);
            }

        }

        private void tabControlWorkplace_Unloaded(object sender, RoutedEventArgs e)
        {
            if (tabPanel != null)
            {
                tabPanel.SizeChanged -= new SizeChangedEventHandler(tabPanel_SizeChanged);
            }
        }

        void tabPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RecalculateHeaderSize();
        }
        private System.Windows.Controls.Primitives.TabPanel tabPanel;

        /// <summary>
        /// The manager is told to recalculate only when the measured header height differs from the
        /// stored delta.
        /// </summary>
        protected void RecalculateHeaderSize()
        {
            System.Windows.Controls.Primitives.TabPanel tabPanel = Utils.GetVisualChild<System.Windows.Controls.Primitives.TabPanel>(tabControlWorkplace);
            // The height is the tab strip's actual height plus a 10-unit margin. A 25-unit strip
            // gives 35, which matches the value set in Create, so no recalculation is requested.
            double HeightHeaderTabItems = tabPanel.ActualHeight + 10;

            if (Model.ApplicationViewModel.WorkplaceSizeManager.DeltaMainBorder.Height != HeightHeaderTabItems) 
            {
                Model.ApplicationViewModel.WorkplaceSizeManager.DeltaMainBorder.Height = HeightHeaderTabItems;
                Model.ApplicationViewModel.WorkplaceSizeManager.AskRecalcMinSize();

            }
        }

        private void DefaultWorkplaceView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This tracing handler only logs the current height values and changes nothing.
            traceHelperSize.DebugFormat("MyWorkplaceView_SizeChanged Height:{0}  MaxHeight:{1} MinHeight:{3} ActualHeight:{2}", this.Height, this.MaxHeight, this.ActualHeight, this.MinHeight);
        }

    }

}
