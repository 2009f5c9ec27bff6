/*
 * A WPF user control that shows workbins as a tree of groups and their children and turns a tree
 * selection into a "WorkbinSelected" command. Each selection is stored in SelectedWorkbin and arms
 * a 100 ms one-shot timer, so quick changes collapse into one run that sees only the last item.
 * The timer callback moves itself onto the UI dispatcher. It then builds a parameter dictionary
 * keyed by view name, origin window and workbin ids, runs the named chain of command and, for a
 * child workbin, asks the shared workbins collection to fetch it. Create is meant to run after
 * construction and Destroy at teardown, which stops the timer and releases the model.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

using Torravan.Desktop.WPFCommon.Controls;
#endregion

namespace Torravan.Desktop.Modules.OpenMedia.View
{
    /// <summary>
    /// Interaction logic for WorkbinsExplorerView.xaml
    /// </summary>
    public partial class WorkbinsExplorerView : UserControl, IWorkbinsExplorerView, IView, IMin, System.ComponentModel.INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Created lazily by TimerShowSelectedInteraction and re-armed on every call; Destroy
        /// stops, disposes and clears it, so a later selection creates a new one.
        /// </summary>
        private Timer showWorkbinSelectedTimer;

        #region IWorkbinsExplorerView Members
        /// <summary>
        /// Last item handed to TimerShowSelectedInteraction; read later by
        /// ShowDetailSelectedInteraction on the UI thread, so it holds whichever selection came
        /// last before the timer fired.
        /// </summary>
        object SelectedWorkbin;


        private IUnityContainer container;
        protected ILogger log;
        protected IViewManager viewManager;
        private readonly IEventAggregator aggregator;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbinsExplorerView"/> class.
        /// </summary>
        public WorkbinsExplorerView(IUnityContainer container,
                       IViewManager viewManager,
                       IEventAggregator aggregator,
                       ILogger log,
                       IWorkbinsExplorerViewModel viewModel)
        {
            this.container = container;
            // The Model setter writes DataContext, so the view model is already bound when
            // InitializeComponent builds the XAML.
            this.Model = viewModel;
            this.viewManager = viewManager;
            this.aggregator = aggregator;
            this.log = log;
            // Replaces the logger assigned just above with a child logger named after this view;
            // all later logging goes through the child.
            this.log = log.CreateChildLogger("WorkbinsExplorerView");

            // Width and Height read after this call are the sizes set in the XAML, which is why
            // MinSize is captured only afterwards.
            InitializeComponent();

            // The minimum size takes the width and height wanted.
            // Width is not used because the control is stretched on the parent.
            // The height is simply the natural height of this control.
            MinSize = new MSize()
            {
                 Width = Width
                ,Height = Height
            };

            // Calling this method allows to adjust dynamically the size of the control.
            Width = Double.NaN;
            Height = Double.NaN;
        }
        #endregion

        #region IWorkbinsExplorerView members

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context
        {
            get;
            set;
        }

        private MSize _MinSize;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the new value equals the old one.
        /// </summary>
        public MSize MinSize
        {
            get 
			{ 
				return _MinSize; 
			}
	        set 
			{ 
				_MinSize = value;
				OnPropertyChanged("MinSize");
			}
        }
        
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IWorkbinsExplorerViewModel Model
        {
            // Yields null if DataContext has been replaced by an object that does not implement
            // IWorkbinsExplorerViewModel.
            get
            {
                return DataContext as IWorkbinsExplorerViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        /// <summary>
        /// The model is initialized before the error views are built, and the error view's model is
        /// then attached to it with the alert section "WorkbinsExplorerView"; if the region's view
        /// is not an ILastAlertErrorView, the model's LastAlertErrorViewModel is left unchanged.
        /// </summary>
        public void Create()
        {
            Model.Initialize();

            // Create errors views.
            viewManager.InstantiateViewsInRegion(this, "WorkbinsExplorerViewErrorRegion");
            ILastAlertErrorView lastAlertErrorView = viewManager.GetViewInRegion(this, "WorkbinsExplorerViewErrorRegion", "WorkbinsExplorerViewErrorView") as ILastAlertErrorView;
            if (lastAlertErrorView != null)
            {
                Model.LastAlertErrorViewModel = lastAlertErrorView.Model;
                Model.LastAlertErrorViewModel.AlertSection = "WorkbinsExplorerView";
            }
        }

        /// <summary>
        /// Each root item must be an IGroup, or the casts below throw. A group whose Display equals
        /// name is deselected, made unselectable, and the whole search stops. Otherwise its
        /// children are checked by Display or Id; a match expands the group, makes it selectable
        /// and selects the child. The inner break leaves only the child loop, so later groups are
        /// still scanned.
        /// </summary>
        public void SelectedItemInTreeView( string name )
        {
            foreach ( var item in TreeViewWorbins.ItemsSource )
            {
                if ( (item as IGroup).Display == name )
                {
                    (item as IGroup).IsSelected = false;
                    (item as IGroup).IsSelectable = false;
                    break;
                }

                foreach ( var itemChild in ( item as IGroup ).ListChildren )
                {
                    if ( itemChild.Display == name || itemChild.Id == name )
                    {
                        ( item as IGroup ).IsExpanded = true;
                        ( item as IGroup ).IsSelectable = true;
                        itemChild.IsSelected = true;
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Destroys the view.
        /// </summary>
        public void Destroy()
        {
            // Destroy error views.
            viewManager.RemoveAllViewsInRegion(this, "WorkbinsExplorerViewErrorRegion");

            // Stopping the timer before disposing it keeps a pending 100 ms callback from firing
            // into a view that is being torn down.
            if (showWorkbinSelectedTimer != null)
            {
                showWorkbinSelectedTimer.Change(Timeout.Infinite, Timeout.Infinite);
                showWorkbinSelectedTimer.Dispose();
                showWorkbinSelectedTimer = null;
            }

            // Released last, after the error views and timer that use it are gone.
            Model.Release();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


        /// <summary>
        /// Fixed order value of 10 reported through ISortableItem.
        /// </summary>
        public int SortIndex
        {
            get { return 10; }
        }

        /// <summary>
        /// A period of 0 makes the timer fire once, 100 ms after the last call; a second call
        /// within that window restarts the countdown, so selecting A then B 50 ms apart triggers
        /// one run with B.
        /// </summary>
        public void TimerShowSelectedInteraction(object selectedWorkbin)
        {



            if (showWorkbinSelectedTimer == null)
            {
                showWorkbinSelectedTimer = new Timer(ShowDetailSelectedInteraction);
            }
            showWorkbinSelectedTimer.Change(100, 0);
            SelectedWorkbin = selectedWorkbin;

        }
        delegate void ShowDetailSelectedInteractionDelegate(object state);
        /// <summary>
        /// Timer callbacks run on a thread-pool thread; the first pass only re-posts this method to
        /// the dispatcher, and the second pass, on the UI thread, does the work.
        /// </summary>
        void ShowDetailSelectedInteraction(object state)
        {
            // Without a WPF Application there is no dispatcher to marshal to, so the call is
            // dropped.
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                   new ShowDetailSelectedInteractionDelegate(ShowDetailSelectedInteraction), state);
                return;
            }


            // While the model reports workbins unavailable, the selection is logged as a warning
            // and no command is sent.
            if ( Model.WorkbinsAreAvailable == false )
            {
                if ( log.IsWarnEnabled )
                    log.WarnFormat( "ShowDetailSelectedInteraction {0} is not availble", Name );
                return;
            }

            // Origin label sent as OriginalWndSending: "Gadget" when the hosting window implements
            // the interface named IGadgetMyWorkspaceWindow, otherwise "Main".
            string OriginalWndSending = "Main";
            Window MyParentWindow = Utils.FindAncestor<Window>(this);
            if ( MyParentWindow != null &&
                 Utils.IsTypeInterface( MyParentWindow, "IGadgetMyWorkspaceWindow", false ) == true )
            {
                OriginalWndSending = "Gadget";
            }


            // A null selection clears the tree state and sends WorkbinSelected with only the view
            // name and origin, without any workbin keys.
            if ( SelectedWorkbin == null )
            {
                SelectedItemInTreeView( null );
                Dictionary<string, object> parametersF = new Dictionary<string, object>();
                parametersF.Add( "ExplorerViewName", Name );
                parametersF.Add( "OriginalWndSending" , OriginalWndSending );
                // The command is looked up by name on every run; if none is registered, nothing is
                // sent and no error is raised.
                IChainOfCommand CommandWorkbinSelected = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if ( CommandWorkbinSelected != null )
                {
                    CommandWorkbinSelected.Execute( parametersF );
                }

                return;
            }


            // Checked before IChild, so an item implementing both interfaces is handled as a group
            // and sends only the group's id and display name.
            if ( SelectedWorkbin is IGroup )
            {
                IGroup xx = SelectedWorkbin as IGroup;



                IWorkbinsCollection cc = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add( "ExplorerViewName", Name );
                parameters.Add( "WorkbinParamName", xx.Id );
                parameters.Add( "WorkbinParamNameDisplay", xx.Display );
                parameters.Add( "OriginalWndSending", OriginalWndSending );
                IChainOfCommand CommandWorkbinSelected = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if ( CommandWorkbinSelected != null )
                {
                    CommandWorkbinSelected.Execute( parameters );
                }



                SelectedItemInTreeView( null );


                return;
            }

            // A child sends its parent group's id and display name as the workbin parameters plus
            // its own as WorkbinName and WorkbinNameDisplay.
            if ( SelectedWorkbin is IChild )
            {
                IChild xx = SelectedWorkbin as IChild;

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add( "ExplorerViewName", Name );
                parameters.Add( "WorkbinParamName", xx.ParentGroupId );
                parameters.Add( "WorkbinParamNameDisplay", xx.ParentGroupDisplay );
                parameters.Add( "WorkbinName", xx.Id );
                parameters.Add( "WorkbinNameDisplay", xx.Display );
                parameters.Add( "OriginalWndSending", OriginalWndSending );
                // Stored so WorkbinsExplorer_Loaded can reselect this child by Id when the view
                // loads again.
                WorkbinsOptions.Default.WorkbinSelected = xx.Id;
                IChainOfCommand CommandWorkbinSelected = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if ( CommandWorkbinSelected != null )
                {
                    CommandWorkbinSelected.Execute( parameters );
                }

                IWorkbinsCollection workbins = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // A child without a parent group is fetched by its own id alone; for example a
                // child with Id "W1" and an empty ParentGroupId calls FetchWorkbins("W1").
                if ( String.IsNullOrEmpty( xx.ParentGroupId ) )
                {
                    workbins.FetchWorkbins( xx.Id );
                }
                else
                {
                    workbins.FetchWorkbins( xx.ParentGroupId, xx.Id );
                }

                return;
            }
        }

        /// <summary>
        /// Empties the model's workbin list and sends WorkbinSelected with empty workbin name and
        /// display and no OriginalWndSending key.
        /// </summary>
        public void ClearAllWorkbins( )
        {
            Model.ListWorkbins.Clear();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add( "ExplorerViewName", Name );
            parameters.Add( "WorkbinParamName", "" );
            parameters.Add( "WorkbinParamNameDisplay", "" );
            IChainOfCommand CommandWorkbinSelected = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
            if ( CommandWorkbinSelected != null )
            {
                CommandWorkbinSelected.Execute( parameters );
            }


            SelectedItemInTreeView( null );
        }

        /// <summary>
        /// Method to manage the logic when a value in the interactions tree control
        /// receives the focus in the user interface.
        /// The objective is to force the selected item in the user interface in case 
        /// this value does not have the focus (example: returning from the record view)
        /// </summary>
        /// <param name="control">The control where the item was selected</param>
        /// <param name="item">The value of the item itself. If the value is null it
        /// will select the current value of the control</param>
        public static void SetSelectedItem( ref TreeView control, object item)
        {
            // ContainerFromItem on a TreeView only finds generated top-level containers; for a
            // nested or not yet generated item it gives null, the property set then throws, and
            // the catch leaves the selection unchanged.
            try
            {
                DependencyObject obj = control.ItemContainerGenerator.ContainerFromItem( item );
                ( (TreeViewItem) obj ).IsSelected = true;

            }
            catch
            {
                // If there is any exception, simply do nothing
            }
        }


        /// <summary>
        /// Replays the current tree selection through the same 100 ms delay; with nothing selected
        /// this reaches the null branch and clears the selection downstream.
        /// </summary>
        public void ActivatedWorkbinCurrent( )
        {
            TimerShowSelectedInteraction( TreeViewWorbins.SelectedItem );
        }

        private void treeViewItem_RequestBringIntoView( object sender, RequestBringIntoViewEventArgs e )
        {
            // Marking the request handled stops the tree from scrolling an item into view when it
            // gains focus or selection.
            e.Handled = true;
        }

        private void TreeView_SelectedItemChanged( object sender, RoutedPropertyChangedEventArgs<object> e )
        {
            TreeView treeInteractions = sender as TreeView;
            if ( treeInteractions != null )
            {
                // Selecting a WorkbinsExplorer.Group sends nothing from here; children, and a
                // selection cleared to null, start the delayed handling.
                if ( ( treeInteractions.SelectedItem is WorkbinsExplorer.Group ) == false )
                    TimerShowSelectedInteraction( treeInteractions.SelectedItem );
            }

        }

        /// <summary>
        /// Each root item must be a WorkbinsExplorer.Group or the cast throws; every group is
        /// expanded before the saved child is looked up, and this view's Name is recorded as the
        /// active explorer.
        /// </summary>
        private void WorkbinsExplorer_Loaded( object sender, RoutedEventArgs e )
        {
            foreach ( var gg in TreeViewWorbins.ItemsSource )
            {
                ( (WorkbinsExplorer.Group) gg ).IsExpanded = true;
            }

            WorkbinsOptions.Default.InteractionManagementSelected = Name;

            SelectedItemInTreeView( WorkbinsOptions.Default.WorkbinSelected );
        }

        /// <summary>
        /// Returns the first selected item in tree order, where a group is checked before its
        /// children, or null when nothing is selected.
        /// </summary>
        WorkbinsExplorer.BaseName FindItemSelected()
        {
            WorkbinsExplorer.BaseName nameItemSelected = null;

            foreach ( WorkbinsExplorer.Group x in TreeViewWorbins.ItemsSource )
            {
                if ( x.IsSelected == true )
                {
                    nameItemSelected = x;
                    break;
                }

                foreach ( WorkbinsExplorer.Child xx in x.ListChildren )
                {
                    if ( xx.IsSelected == true )
                    {
                        nameItemSelected = xx;
                        break;
                    }
                }

                if ( nameItemSelected != null )
                    break;

            }

            return nameItemSelected;

        }

        /// <summary>
        /// Returns the first child of the first group that has any children, or null when no group
        /// has one; it does not set IsSelected.
        /// </summary>
        WorkbinsExplorer.BaseName SelectFirstChildByDefault()
        {
            WorkbinsExplorer.BaseName nameItemSelected = null;

            foreach ( WorkbinsExplorer.Group x in TreeViewWorbins.ItemsSource )
            {
                foreach ( WorkbinsExplorer.Child xx in x.ListChildren )
                {

                    nameItemSelected = xx;
                    break;

                }

                if ( nameItemSelected != null )
                    break;

            }

            return nameItemSelected;
        }

    }
}
