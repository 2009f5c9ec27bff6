/*
 * A WPF user control that shows team workbins as a tree of groups and children and turns a
 * selection in that tree into a "WorkbinSelected" command and, for a child, a workbin fetch. Each
 * selection restarts a 100 ms one-shot timer. When the timer fires, its handler moves itself onto
 * the dispatcher thread, reads the last stored selection and builds the command's parameter
 * dictionary. Create initializes the view model, subscribes to language changes and wires the
 * error view; Destroy stops the timer, releases the model and unsubscribes. The last chosen child
 * is saved in WorkbinsOptions as "groupId,childId" and selected again when the control loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.Threading;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View
{
    /// <summary>
    /// Interaction logic for TeamLeadWorkbinsExplorerView.xaml
    /// </summary>                
    public partial class TeamLeadWorkbinsExplorerView : UserControl, ITeamLeadWorkbinsExplorerView, IView, IMin, INotifyPropertyChanged, ISortableItem
    {
        /// <summary>
        /// Lets ShowDetailSelectedInteraction post itself back to the UI dispatcher with its timer
        /// state.
        /// </summary>
        private delegate void ShowDetailSelectedInteractionDelegate(object state);
                               
        /// <summary>
        /// Created on the first selection, shared with the timer callback, and set back to null by
        /// Destroy so a later selection builds a new one.
        /// </summary>
        private Timer showWorkbinSelectedTimer;
        /// <summary>
        /// Holds the item from the latest TimerShowSelectedInteraction call;
        /// ShowDetailSelectedInteraction reads it when the timer fires, so quick successive
        /// selections end up acting on the last one.
        /// </summary>
        private object SelectedWorkbin;    
	
        private IUnityContainer container;
        protected ILogger log;
		
	protected IViewManager viewManager;

        private readonly IEventAggregator aggregator;

        /// <summary>
        /// Create an instance of TeamLeadWorkbinsExplorerView
        /// </summary>
        /// <param name="container"></param>
        /// <param name="viewManager"></param>
        /// <param name="aggregator"></param>
        /// <param name="log"></param>
        /// <param name="viewModel"></param>
       public TeamLeadWorkbinsExplorerView(
            IUnityContainer container,
            IViewManager viewManager,
            IEventAggregator aggregator,
            ILogger log,
            ITeamLeadWorkbinsExplorerViewModel viewModel
            )
        {           
            this.container = container;
            this.Model = viewModel;
            this.viewManager = viewManager;
            this.aggregator = aggregator;
            this.log = log;

            // Replaces the logger assigned above with a child logger named for this view, which
            // every later log call uses.
            this.log = log.CreateChildLogger("TeamLeadWorkbinsExplorerView");

            InitializeComponent();

            // Captures the Width and Height in effect after InitializeComponent as the minimum
            // size, before both are reset to NaN so the control follows its frame's size.
            MinSize = new MSize { Width = this.Width, Height = this.Height };

            // Resize control dynamically, if AddOn (View frame) changed size
            this.Width = double.NaN;
            this.Height = double.NaN; 
            
        }

        /// <summary>
        /// The view model lives in DataContext, so the getter returns null if DataContext is later
        /// set to an object not implementing the interface.
        /// </summary>
        public Torravan.Desktop.Modules.OpenMedia.View.ITeamLeadWorkbinsExplorerViewModel Model
        {
            get
            {
                return this.DataContext as Torravan.Desktop.Modules.OpenMedia.View.ITeamLeadWorkbinsExplorerViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }     

        /// <summary>
        /// Expects "groupId,childNameOrId". Input that does not split into exactly two parts, such
        /// as "G1,C1,X", returns without change; null or empty input leaves both names null, so
        /// only items whose values are null can match. For "G1,C1", each group with Id "G1" is
        /// expanded and its first child whose Display or Id is "C1" is selected.
        /// </summary>
        public void SelectedItemInTreeView(string groupAndChildNames)
        {
            log.Debug("[.WbMgt.] SelectedItemInTreeView... groupAndChildNames = " + groupAndChildNames);
            string groupName = null;
            string childName = null;

            if (string.IsNullOrEmpty(groupAndChildNames) == false)
            {
                string[] wbgroupAndChildNames = groupAndChildNames.Split(',');
                if (wbgroupAndChildNames == null || wbgroupAndChildNames.Length != 2)
                {
                    return;
                }
                groupName = wbgroupAndChildNames[0];
                childName = wbgroupAndChildNames[1];
            }

            // ItemsSource must be non-null and hold only IGroup items, or the foreach cast throws.
            // The break only leaves the child loop, so later groups with the same Id are also
            // searched.
            foreach (IGroup groups in TreeViewWorbins.ItemsSource)
            {
                if (groups.Id == groupName)
                {
                    foreach (IChild child in groups.ListChildren)
                    {
                        if (child.Display == childName
                            || child.Id == childName)
                        {
                            groups.IsExpanded = true;
                            groups.IsSelectable = true;
                            child.IsSelected = true;
                            break;
                        }
                    }
                }
            }
        }                
        #region InteractionExplorerView Members

        public object Context { get; set; }

        public void Create()
        {
            // The view model is initialized first; then the error region's views are created, and
            // if the expected error view is found its model is handed to this view model with this
            // view's alert section name.
            Model.Initialize();

            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            viewManager.InstantiateViewsInRegion(this, "MyTeamWorkbinsExplorerViewErrorRegion");
            var errorView = viewManager.GetViewInRegion(this, "MyTeamWorkbinsExplorerViewErrorRegion", "MyTeamWorkbinsExplorerViewErrorView") as ILastAlertErrorView;

            if (errorView != null)
            {
                Model.LastAlertErrorViewModel = errorView.Model;
                Model.LastAlertErrorViewModel.AlertSection = "TeamLeadWorkbinsExplorerView";
            }
        }

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, "MyTeamWorkbinsExplorerViewErrorRegion");

            if (showWorkbinSelectedTimer != null)
            {
                // Change(-1, -1) stops the timer from firing again before it is disposed.
                showWorkbinSelectedTimer.Change(-1, -1);
                showWorkbinSelectedTimer.Dispose();
                showWorkbinSelectedTimer = null;
            }

            // Mirrors Create. Removing the handler matters because the LanguageContext singleton
            // would otherwise keep this view reachable through its event.
            Model.Release();
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        #endregion

        #region IDimHeight Members

        /// <summary>
        /// Backing field for MinSize; the setter raises PropertyChanged.
        /// </summary>
        MSize _MinSize;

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



        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Fixed position 20 used when ISortableItem views are ordered.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return 20;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Only Culture and Dictionary changes trigger InitLabel, which has no body here.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
                InitLabel();

        }
        private void treeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            //When the user press an up or down arrow on the keyboard
            //The TreeView would scroll horizontally automatically
            //By marking the event as handled, we are preventing 
            //the TreeView perform an unwanted horizontal scroll
            e.Handled = true;
        }

        /// <summary>
        /// Collapses every group, records this control's Name as the selected interaction
        /// management view, then selects the saved child again. The foreach casts to the concrete
        /// Group, so other IGroup types in ItemsSource would throw.
        /// </summary>
        private void TeamLeadWorkbinsExplorer_Loaded(object sender, RoutedEventArgs e)
        {
            //( collapse all items in the treeview )
            foreach (Group group in TreeViewWorbins.ItemsSource)
            {
                group.IsExpanded = false;
            }

            WorkbinsOptions.Default.InteractionManagementSelected = Name;

            log.Debug("[.WbMgt.] TeamLeadWorkbinsExplorer_Loaded... MyTeamWorkbinSelected = " + WorkbinsOptions.Default.MyTeamWorkbinSelected);
            SelectedItemInTreeView(WorkbinsOptions.Default.MyTeamWorkbinSelected);
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tree = sender as TreeView;
            // Selecting a group header starts no timer. Children and a null selection do, and null
            // leads to the "no workbin" branch.
            if (tree != null && !(tree.SelectedItem is Group))
            {
                log.Debug("[.WbMgt.] TreeView_SelectedItemChanged... calls TimerShowSelectedInteraction( " + tree.SelectedItem + " )");
                TimerShowSelectedInteraction(tree.SelectedItem);
            }
        }

        /// <summary>
        /// Debounce: each call restarts the one-shot timer (due 100 ms, period 0 means no repeat),
        /// so several selections within 100 ms produce a single callback.
        /// </summary>
        public void TimerShowSelectedInteraction(object selectedWorkbin)
        {
            if(showWorkbinSelectedTimer == null)
                showWorkbinSelectedTimer = new Timer(ShowDetailSelectedInteraction);

            showWorkbinSelectedTimer.Change(100, 0);
            SelectedWorkbin = selectedWorkbin;
        }

        /// <summary>
        /// First runs on a thread-pool thread from the timer. Off the UI thread it posts itself to
        /// the dispatcher and returns, so the rest of the method runs on the dispatcher thread.
        /// With no Application.Current it does nothing.
        /// </summary>
        private void ShowDetailSelectedInteraction(object state)
        {
            if (Application.Current == null)
            {
                return;
            }
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowDetailSelectedInteractionDelegate(ShowDetailSelectedInteraction), state);
                return;
            }

            // With workbins unavailable, only a warning is logged and no command is sent.
            if (Model.WorkbinsAreAvailable == false)
            {
                if (log.IsWarnEnabled)
                {
                    log.WarnFormat("ShowDetailSelectedInteraction {0} is not availble", Name);
                }
                return;
            }


            // "Main" is sent as OriginalWndSending unless the hosting window implements the
            // interface named IGadgetMyWorkspaceWindow, in which case it is "Gadget".
            string originalWnd = "Main";
            Window window = Utils.FindAncestor<Window>(this);
            if ((window != null) && (Utils.IsTypeInterface(window, "IGadgetMyWorkspaceWindow", false)))
            {
                originalWnd = "Gadget";
            }
            // Null selection: the command receives only the view name and window origin, then the
            // tree's selection pass runs with null.
            if (SelectedWorkbin == null)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("ExplorerViewName", this.Name);
                parameters.Add("OriginalWndSending", originalWnd);

                log.Debug("[.WbMgt.] ShowDetailSelectedInteraction... Executes WorkbinSelected command (no wb)");
                IChainOfCommand cmd = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if (cmd != null)
                {
                    cmd.Execute(parameters);
                }
                log.Debug("[.WbMgt.] ShowDetailSelectedInteraction... calls SelectedItemInTreeView(null)");
                SelectedItemInTreeView(null);
                return;
            }

            // A group selection sends the group's Id and Display but no workbin name, and fetches
            // nothing.
            if (SelectedWorkbin is IGroup)
            {
                IGroup baseGroup = SelectedWorkbin as IGroup;

                container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                
                parameters.Add("ExplorerViewName", this.Name);
                parameters.Add("WorkbinParamName", baseGroup.Id);
                parameters.Add("WorkbinParamNameDisplay", baseGroup.Display);
                parameters.Add("OriginalWndSending", originalWnd);

                log.Debug("[.WbMgt.] ShowDetailSelectedInteraction... Executes WorkbinSelected command WorkbinGroupName = " + baseGroup.Id);
                IChainOfCommand cmd = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if (cmd != null)
                {
                    cmd.Execute(parameters);
                }
                log.Debug("[.WbMgt.] ShowDetailSelectedInteraction... calls SelectedItemInTreeView(null)");
                SelectedItemInTreeView(null);
                return;
            }

            // A child selection stores "parentId,childId" in the options, for example "G1,C1",
            // which the Loaded handler splits to select it again. It then sends the full parameter
            // set and fetches the workbin: by child Id alone when the parent Id is null or empty,
            // otherwise by parent and child Id.
            if (SelectedWorkbin is IChild)
            {
                IChild child = SelectedWorkbin as IChild;
               
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("ExplorerViewName", this.Name);
                parameters.Add("WorkbinParamName", child.ParentGroupId);
                parameters.Add("WorkbinParamNameDisplay", child.ParentGroupDisplay);
                parameters.Add("WorkbinName", child.Id);
                parameters.Add("WorkbinNameDisplay", child.Display);
                parameters.Add("OriginalWndSending", originalWnd);
                WorkbinsOptions.Default.MyTeamWorkbinSelected = (child.ParentGroupId + "," + child.Id);

                IChainOfCommand cmd = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
                if (cmd != null)
                {
                    cmd.Execute(parameters);
                }

                IWorkbinsCollection workbinsCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

                if (string.IsNullOrEmpty(child.ParentGroupId))
                {
                    workbinsCollection.FetchWorkbins(child.Id);
                }
                else
                {
                    workbinsCollection.FetchWorkbins(child.ParentGroupId, child.Id);
                }
            }
        }

        /// <summary>
        /// Empties the model's workbin list, then sends WorkbinSelected with empty group name and
        /// display and no OriginalWndSending entry.
        /// </summary>
        public void ClearAllWorkbins()
        {
            Model.ListWorkbins.Clear();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("ExplorerViewName", this.Name);
            parameters.Add("WorkbinParamName", "");
            parameters.Add("WorkbinParamNameDisplay", "");

            IChainOfCommand cmd = container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinSelected");
            if (cmd != null)
            {
                cmd.Execute(parameters);
            }
            SelectedItemInTreeView(null);
        }

        /// <summary>
        /// ContainerFromItem only finds containers that this control has already generated; a null
        /// container, or one that is not a TreeViewItem, throws, and the empty catch ignores it, so
        /// nothing is selected.
        /// </summary>
        public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                var nextItem = control.ItemContainerGenerator.ContainerFromItem(item);
                ((TreeViewItem)nextItem).IsSelected = true;	// Set IsSelected to be true	

            }
            catch
            { }
        }

        /// <summary>
        /// Runs the timed selection flow again for the tree's current selection; with nothing
        /// selected this goes to the null branch.
        /// </summary>
        public void ActivatedWorkbinCurrent()
        {
            TimerShowSelectedInteraction(TreeViewWorbins.SelectedItem);
        }
        #region FONT_SIZE
        protected void InitLabel()
        {
        }
        #endregion

        /// <summary>
        /// Returns the first selected item in tree order, checking each group before its children,
        /// or null when nothing is selected. Items must be Group and Child, or the casts throw.
        /// </summary>
        private BaseName FindItemSelected()
        {
            foreach (Group group in TreeViewWorbins.ItemsSource)
            {
                if(group.IsSelected)
                    return group;

                foreach (Child child in group.ListChildren)
                {
                    if(child.IsSelected)
                        return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first child of the first group that has any children; groups without
        /// children are skipped, and null is returned if no group has a child.
        /// </summary>
        private BaseName SelectFirstChildByDefault()
        {
            foreach (Group group in TreeViewWorbins.ItemsSource)
            {
                foreach (Child child in group.ListChildren)
                {
                   return child;
                }
            }
            return null;
        }
    }    
}
