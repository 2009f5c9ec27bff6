/*
 * A WPF user control whose DataContext is the injected interaction search view model and which
 * hosts child views in the InteractionSearchRegion region. Create must run after construction. It
 * registers the control with the theme manager, initializes the model, fills the region, then
 * resolves a size manager and derives MinSize from the hosted content. Destroy releases the model,
 * clears the region and unregisters from the theme manager, reversing Create's first three steps.
 * ActionEventHandler filters GenericEvent objects by context, target and action name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Logging;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Platform.Commons.Logging;

using System.Windows.Controls.Primitives;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    /// <summary>
    /// Interaction logic for InteractionSearchView.xaml
    /// </summary>
    public partial class InteractionSearchView : UserControl, IInteractionSearchView, IView, IMin, INotifyPropertyChanged
    {
        #region fields

        #region container

        /// <summary>
        /// Used only in Create and Destroy, to resolve the theme manager and the size manager.
        /// </summary>
        private readonly IUnityContainer container;
        #endregion
        #region Logger
        private readonly Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator;
  
        private ILogger log;
        #endregion
        #region viewmanager
        /// <summary>
        /// Fills and empties InteractionSearchRegion, and Create and Destroy must use the same
        /// region name.
        /// </summary>
        private IViewManager viewManager;
        #endregion


        #region private SubscriptionToken

        private SubscriptionToken subscriptionTokenActionEventHandler;
        /// <summary>
        /// Backing field for MinSize; it stays null until Create runs.
        /// </summary>
        private Torravan.Desktop.Modules.Windows.Common.DimSize.MSize _MinSize;
        #endregion

        #region property changed event handler
        /// <summary>
        /// The <see cref="INotifyPropertyChanged.PropertyChanged"/> event raised when a PropertyChanged
        /// is raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A utility method to raise the <see cref="PropertyChanged"/> event for the specified property.
        /// </summary>
        /// <param name="name">The property name  for which to raise the value change.</param>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #endregion

        #region constructor

        public InteractionSearchView(IUnityContainer container,  IViewManager viewManager, ILogger log, IInteractionSearchViewModel model)
        {

            InitializeComponent();

            this.log = log;
            this.viewManager = viewManager;
            this.container = container;
            // Model is stored in DataContext, so assigning it here makes the view model the
            // binding source for the XAML loaded by InitializeComponent.
            Model = model;
        }


        #endregion
        #region Interface IView

        #region Model
        /// <summary>
        /// The View-Model DataContext
        /// </summary>
        public IInteractionSearchViewModel Model
        {
            // Reads back DataContext, so this returns null if DataContext has been replaced by an
            // object that is not an IInteractionSearchViewModel. Create and Destroy would then
            // throw.
            get { return DataContext as IInteractionSearchViewModel; }
            set { DataContext = value; }
        }
        #endregion
        /// <summary>
        /// sets / gets context
        /// </summary>
        public object Context { get; set; }
        /// <summary>
        /// sets / gets RegionManager
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Create view, model and instantiate the conent of this view.
        /// </summary>
        public void Create()
        {
            // IView Interface members
            container.Resolve<IThemeManager>().Register(this);
            // Create requires Model to be non-null. The model is initialized before the child
            // views are placed in the region.
            Model.Initialize();

            // Instantiate associated views
            viewManager.InstantiateViewsInRegion(this, "InteractionSearchRegion");

            #region MinSize

            InxSearchSizeManager = container.Resolve<IInxSearchSizeManager>();
            InxSearchSizeManager.Init(350d, 400d);
            // Default minimum of Width 100 and Height 50, kept when the hosted content does not
            // implement IMin.
            MinSize = new MSize() { Width = 100d, Height = 50d };
         
            if (ControlInteractionSearch.Content != null)
            {
                IMin minSizeObj = ControlInteractionSearch.Content as IMin;

                if (minSizeObj != null)
                {
                   
                    FrameworkElement fe = ControlInteractionSearch.Content as FrameworkElement;
                    if (fe != null)
                    {
                        // The hosted element's name keys its entry in the size manager. Content
                        // that implements IMin but is not a FrameworkElement is registered as
                        // Unknow with Visible.
                        InxSearchSizeManager.AddMinSize(fe.Name, minSizeObj.MinSize, fe.Visibility);
                    }
                    else
                    {
                        InxSearchSizeManager.AddMinSize("Unknow", minSizeObj.MinSize, Visibility.Visible);
                    }

                    // Copies the size manager's result into the existing MSize in place. The
                    // MinSize setter is not called, so these two lines raise no PropertyChanged
                    // for MinSize.
                    MinSize.Width = InxSearchSizeManager.MinSize.Width;
                    MinSize.Height = InxSearchSizeManager.MinSize.Height;

                }
            }
            #endregion
        }
        #region Destroy
        /// <summary>
        /// Stop functionality and remove data.
        /// </summary>
        public void Destroy()
        {

            // Release the presentation model
            Model.Release();
            // Remove views from this view.
            viewManager.RemoveAllViewsInRegion(this, "InteractionSearchRegion");
            // Finally unregister the view from the Skin manager
            container.Resolve<IThemeManager>().Unregister(this);
        }
        #endregion

        #endregion

        #region ActionEventHandler
        /// <summary>
        /// Listen to event and process action.
        /// </summary>
        /// <param name="EventObject">GenericEvent</param>
        public void ActionEventHandler(Object EventObject)
        {
            // Acts only on a GenericEvent with context ToolbarWorksheet, ContactMain or
            // GadgetContactMain, no TargetId, and target ContainerView or none. ShowHidePanelRight
            // with exactly two parameters is the only action name handled. pars[1] is cast to
            // string, so a non-string second parameter throws InvalidCastException.
            GenericEvent dispEvent = EventObject as GenericEvent;
            if (dispEvent != null)
            {
                if (dispEvent.Context == "ToolbarWorksheet" ||
                    dispEvent.Context == "ContactMain" ||
                    dispEvent.Context == "GadgetContactMain")
                {
                    if (dispEvent.TargetId == null)
                    {
                        if (dispEvent.Target == "ContainerView" || dispEvent.Target == null)
                        {
                            foreach (object actionOject in dispEvent.Action)
                            {
                                GenericAction action = actionOject as GenericAction;
                                if (action != null)
                                {
                                    string act = action.Action as string;
                                    object[] pars = action.Parameters;
                                    if (act != null)
                                    {
                                        switch (act)
                                        {
                                            case "ShowHidePanelRight":
                                                if (pars.Length == 2)
                                                {
                                                    string.Compare((string)pars[1], "MainToolbarContainerView");
                                                }
                                                break;
                                        }
                                    }
                                }

                            }
                        }

                    }
                }

            }

        }
        #endregion

        #region MinSize
        
        public MSize MinSize
        {
            get { return _MinSize; }
            // Every assignment through this setter raises PropertyChanged, even when the same
            // object is assigned again.
            set { _MinSize = value; OnPropertyChanged("MinSize"); }

        }

        #endregion


        #region dependency property IInxSearchSizeManager InxSearchSizeManager

        /// <summary>
        /// Registered as a dependency property. Only the CLR setter below raises PropertyChanged,
        /// so values applied directly through SetValue or bindings do not.
        /// </summary>
        private static readonly DependencyProperty InxSearchSizeManagerProperty = DependencyProperty.Register("InxSearchSizeManager", typeof(IInxSearchSizeManager), typeof(InteractionSearchView));
        public IInxSearchSizeManager InxSearchSizeManager
        {
            get { return (IInxSearchSizeManager)GetValue(InxSearchSizeManagerProperty); }
            set { SetValue(InxSearchSizeManagerProperty, value); OnPropertyChanged("InxSearchSizeManager"); }
        }

        #endregion
    }
}
