/*
 * Shows a tree of interaction filters (categories, optional subcategories, filters) bound to the
 * view model held in DataContext. Picking a filter starts a one-shot 100 ms timer. When it fires,
 * the latest pick is marshalled to the UI dispatcher and handed to the "InteractionFilterSelected"
 * chain of command, tagged with whether the view sits in a gadget window or the main one. The path
 * of the last filter sent is kept as a comma-joined string: it is loaded from
 * InteractionManagementOptions in Create, re-selected in the tree on Loaded, and saved back in
 * Destroy. Create must therefore run before Loaded for the restore to work, and Destroy disposes
 * the timer before releasing the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Infrastructure.Commands;
using System.Diagnostics;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.WPFCommon;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer
{
    /// <summary>
    /// Logique d'interaction pour InteractionFiltersExplorerView.xaml
    /// </summary>
    public partial class InteractionFiltersExplorerView : UserControl, IInteractionFiltersExplorerView, INotifyPropertyChanged, Torravan.Desktop.WPFCommon.Controls.ISortableItem
    {
        /// <summary>
        /// Path of the last filter sent to the command, in the form "category,subcategory,filter",
        /// "category,filter" or "filter". It is set in Create and ShowDetailSelectedInteraction,
        /// read on Loaded, and saved in Destroy only when it is non-empty.
        /// </summary>
        private string lastSelectedInteractionsFilter = "";
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager = null;
        private readonly IEventAggregator aggregator = null;
        private readonly ILogger log;

        ///Used to wait when the user has stopped browse condition 
        private Timer showInteractionFilterSelectedTimer;
        /// <summary>
        /// Latest item passed to TimerShowSelectedInteraction. The timer callback ignores its own
        /// argument and reads this field instead, so only the last pick within the 100 ms window is
        /// shown.
        /// </summary>
        private object SelectedInteractionFilter = null;

        /// <summary>
        /// Backing field for MinSize; it is changed only through the property, so every change
        /// raises PropertyChanged.
        /// </summary>
        private MSize _MinSize;

        public InteractionFiltersExplorerView(IUnityContainer container, IViewManager viewManager, IEventAggregator aggregator, ILogger log, IInteractionFiltersExplorerViewModel viewModel)
        {
            this.container = container;
            this.Model = viewModel;

            this.viewManager = viewManager;

            this.aggregator = aggregator;
            this.log = log;
            // The child logger named after this type replaces the injected logger for all later
            // logging in this view.
            this.log = log.CreateChildLogger(this.GetType().Name);

            InitializeComponent();

            // Reads the Width and Height set by the XAML, so it must come after
            // InitializeComponent and before they are reset to NaN below.
            MinSize = new MSize()
            {
                Width = this.Width,
                Height = this.Height
            };

            // Must use double.NaN when undefined;
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

        public object Context { get; set; }

        #region IView Members

        /// <summary>
        /// Initializes the view model first, then loads the saved filter path that
        /// InteractionFiltersExplorer_Loaded will try to re-select.
        /// </summary>
        public void Create()
        {
            Model.Initialize();
            // Register the last selected filter
            lastSelectedInteractionsFilter = InteractionManagementOptions.Default.InteractionsFilterSelected;
        }

        /// <summary>
        /// An empty path is not written, so a session in which nothing was sent keeps the value
        /// saved earlier. The timer is disposed so no queued callback runs against a released
        /// model.
        /// </summary>
        public void Destroy()
        {
            if (!string.IsNullOrEmpty(lastSelectedInteractionsFilter))
            {
                InteractionManagementOptions.Default.InteractionsFilterSelected = lastSelectedInteractionsFilter;
            }

            if (showInteractionFilterSelectedTimer != null)
            {
                showInteractionFilterSelectedTimer.Dispose();
                showInteractionFilterSelectedTimer = null;
            }

            this.Model.Release();
        }

        /// <summary>
        /// Get or set the view model.
        /// </summary>
        public IInteractionFiltersExplorerViewModel Model
        {
            get
            {
                // Yields null if DataContext has been replaced by an object that is not an
                // IInteractionFiltersExplorerViewModel.
                return DataContext as IInteractionFiltersExplorerViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// Splits on the first two commas only. "C,S,F" gives category C, subcategory S and filter
        /// F. "C,F" gives a filter directly under C. "F" alone is searched in every category.
        /// "A,B,C,D" gives filter "C,D" under subcategory B. The first match is expanded and
        /// selected, and the search stops there.
        /// </summary>
        public void SelectedItemInTreeView(string completeName)
        {
            log.Debug("[.WbMgt.] SelectedItemInTreeView... categoryAndFilterNames = " + completeName);

            string categoryName = null;
            string subcategoryName = null;
            string InteractionFilterName = null;

            //Step 1 : Parse the string to find the Item Name to found
            if (!string.IsNullOrEmpty(completeName))
            {
                int Position = completeName.IndexOf(",");

                if (Position != -1)
                {
                    categoryName = completeName.Substring(0, Position);
                    string subCatAndInteractionFilterName = completeName.Substring(Position + 1, completeName.Length - Position - 1);

                    int PositionBis = subCatAndInteractionFilterName.IndexOf(",");
                    if (PositionBis != -1)
                    {
                        subcategoryName = subCatAndInteractionFilterName.Substring(0, PositionBis);
                        InteractionFilterName = subCatAndInteractionFilterName.Substring(PositionBis + 1, subCatAndInteractionFilterName.Length - PositionBis - 1);
                    }
                    else
                    {
                        InteractionFilterName = subCatAndInteractionFilterName;
                    }
                }
                else
                {
                    categoryName = null;
                    InteractionFilterName = completeName;
                }
            }

            // Step 2 : Find the Item from its Name
            foreach (InteractionsFilterExplorerObject ifeoCatParent in TreeViewInteractionFilters.ItemsSource)
            {
                // A missing category matches every top-level node, in ItemsSource order.
                if ((string.IsNullOrEmpty(categoryName)) || (ifeoCatParent.Name == categoryName))
                {
                    foreach (InteractionsFilterExplorerObject ifeoCatOrIFChild in ifeoCatParent.Children)
                    {
                        // With a subcategory, only subcategory nodes of that name are searched, so
                        // filters placed directly under the category are skipped. Without one, any
                        // direct child with the filter name is selected, and that child can be a
                        // subcategory node.
                        if (!string.IsNullOrEmpty(subcategoryName))
                        {
                            if (ifeoCatOrIFChild.IsInteractionsFilterSubcategory() && ifeoCatOrIFChild.Name == subcategoryName)
                            {
                                foreach (InteractionsFilterExplorerObject ifeoIFChild in ifeoCatOrIFChild.Children)
                                {
                                    if (ifeoIFChild.Name == InteractionFilterName)
                                    {
                                        // Ancestors are expanded and marked selectable before the
                                        // filter itself is marked selected.
                                        ifeoCatParent.IsExpanded = true;
                                        ifeoCatParent.IsSelectable = true;
                                        ifeoCatOrIFChild.IsExpanded = true;
                                        ifeoCatOrIFChild.IsSelectable = true;
                                        ifeoIFChild.IsSelected = true;
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (ifeoCatOrIFChild.Name == InteractionFilterName)
                            {
                                ifeoCatParent.IsExpanded = true;
                                ifeoCatParent.IsSelectable = true;
                                ifeoCatOrIFChild.IsSelected = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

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

        #region Torravan.Desktop.WPFCommon.Controls.ISortableItem

        /// <summary>
        /// Constant ordering key exposed through ISortableItem.
        /// </summary>
        public int SortIndex
        {
            get { return 20; }
        }


        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private void treeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // This stops the selected tree layout changing.
            e.Handled = true;
        }

        /// <summary>
        /// Only filter nodes start the timer. Picking a category or subcategory is ignored, so the
        /// filter shown last stays shown. A null selection schedules a notification that carries no
        /// filter.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tree = sender as TreeView;

            if (tree != null)
            {
                InteractionsFilterExplorerObject ifeo = tree.SelectedItem as InteractionsFilterExplorerObject;
                if (ifeo != null)
                {
                    if (ifeo.IsInteractionsFilter())
                    {
                        TimerShowSelectedInteraction(ifeo);
                    }
                }
                else
                {
                    TimerShowSelectedInteraction(null);
                }
            }

        }

        /// <summary>
        /// Expands the top two levels (categories and their direct children). It then records this
        /// view's Name as the selected tab and re-selects the path loaded in Create.
        /// </summary>
        private void InteractionFiltersExplorer_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (InteractionsFilterExplorerObject ifeo1 in TreeViewInteractionFilters.Items)
            {
                ifeo1.IsExpanded = true;
                foreach (InteractionsFilterExplorerObject ifeo2 in ifeo1.Children)
                {
                    ifeo2.IsExpanded = true;
                }
            }

            //Save the current Tab by default
            WorkbinsOptions.Default.InteractionManagementSelected = this.Name;

            log.Debug("[.WbMgt.] InteractionFiltersExplorer_Loaded... InteractionsFilterSelected = " + lastSelectedInteractionsFilter);
            SelectedItemInTreeView(lastSelectedInteractionsFilter);
        }
        

        /// <summary>
        /// Creates the timer lazily on the first call. Change(100, 0) restarts one 100 ms countdown
        /// with no repeat on every call, so fast changes in selection collapse into a single
        /// callback that sees only the last item.
        /// </summary>
        public void TimerShowSelectedInteraction(object selectedItem)
        {
            if (showInteractionFilterSelectedTimer == null)
            {
                showInteractionFilterSelectedTimer = new Timer(new TimerCallback(ShowDetailSelectedInteraction));
            }
            showInteractionFilterSelectedTimer.Change(100, 0);

            this.SelectedInteractionFilter = selectedItem;

        }

        /// <summary>
        /// Signature used to re-post ShowDetailSelectedInteraction through Dispatcher.BeginInvoke.
        /// </summary>
        delegate void ShowDetailSelectedInteractionDelegate(object ifeo);

        /// <summary>
        /// Runs first on a thread-pool thread. It returns at once when there is no Application.
        /// Otherwise it re-posts itself to the UI dispatcher at Send priority and returns, so the
        /// rest runs on the UI thread where the visual tree can be walked.
        /// </summary>
        private void ShowDetailSelectedInteraction(object selectedInteraction)
        {
            if (Application.Current == null)
            {
                return;
            }

            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowDetailSelectedInteractionDelegate(ShowDetailSelectedInteraction), selectedInteraction);
                return;
            }

            // Becomes "Gadget" only when the ancestor window passes Utils.IsTypeInterface for
            // IGadgetMyWorkspaceWindow; otherwise it stays "Main".
            string originalWndSending = "Main";
            Window parentWindow = Utils.FindAncestor<Window>(this);
            if ((parentWindow != null) && Utils.IsTypeInterface(parentWindow, "IGadgetMyWorkspaceWindow", false))
            {
                originalWndSending = "Gadget";
            }

            // Uses the field rather than the callback argument, so the latest pick wins.
            IInteractionsFilterExplorerObject ifeo = this.SelectedInteractionFilter as IInteractionsFilterExplorerObject;

            if ((ifeo != null) && ifeo.IsInteractionsFilter())
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("OriginalWndSending", originalWndSending);

                // Builds the path read by SelectedItemInTreeView. Filter F in subcategory S of
                // category C gives "C,S,F". Filter F directly under C gives "C,F". A filter with
                // no parent gives "F".
                string lastIFSelectedLocal = "";
                if(ifeo.Parent != null)
                {
                    if (ifeo.Parent.Parent != null)
                    {
                        lastIFSelectedLocal = ifeo.Parent.Parent.Name + ",";
                    }
                    lastIFSelectedLocal = lastIFSelectedLocal + ifeo.Parent.Name + ",";
                }
                lastIFSelectedLocal = lastIFSelectedLocal + ifeo.Name;

                this.lastSelectedInteractionsFilter = lastIFSelectedLocal;

                args.Add("InteractionFilter", ifeo);

                // The command is looked up by name on every call. If none is registered, nothing
                // is sent.
                IChainOfCommand showInteractionDetailsCommandInteraction = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionFilterSelected");

                if (showInteractionDetailsCommandInteraction != null)
                {
                    showInteractionDetailsCommandInteraction.Execute(args);
                }
            }
            else
            {
                // With no filter, the command still runs with only OriginalWndSending, and
                // lastSelectedInteractionsFilter keeps its previous value.
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("OriginalWndSending", originalWndSending);

                IChainOfCommand showInteractionDetailsCommandInteraction = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionFilterSelected");

                if (showInteractionDetailsCommandInteraction != null)
                {
                    showInteractionDetailsCommandInteraction.Execute(args);
                }
            }
        }


        #region Methods to manage selection in TreeView

        /// <summary>
        /// ContainerFromItem finds only containers that have been generated for the control's own
        /// items. A null container or a failed cast throws inside the try, the exception is
        /// swallowed, and the selection is left unchanged.
        /// </summary>
        public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                DependencyObject dependencyObject = control.ItemContainerGenerator.ContainerFromItem(item);

                ((TreeViewItem)dependencyObject).IsSelected = true;
            }

            catch { }
        }

        /// <summary>
        /// Sends the current selection through the same 100 ms window. Unlike
        /// TreeView_SelectedItemChanged, a selected category or subcategory is passed on and ends
        /// up in the no-filter branch.
        /// </summary>
        public void ActivateCurrentInteractionsFilter()
        {
            IInteractionsFilterExplorerObject ifeoSelected = TreeViewInteractionFilters.SelectedItem as IInteractionsFilterExplorerObject;

            TimerShowSelectedInteraction(ifeoSelected);
        }

        #endregion

        /// <summary>
        /// Depth-first search over the roots in ItemsSource order; returns the first node whose
        /// IsSelected is true, or null.
        /// </summary>
        private IInteractionsFilterExplorerObject FindItemSelected()
        {
            foreach (IInteractionsFilterExplorerObject ifeo in TreeViewInteractionFilters.ItemsSource)
            {
                IInteractionsFilterExplorerObject ifeoSelected = FindItemSelectedRecurs(ifeo);
                if (ifeoSelected != null)
                {
                    return ifeoSelected;
                }
            }
            return null;
        }

        /// <summary>
        /// Tests a node before its children. A null or empty Children collection ends that branch.
        /// </summary>
        private IInteractionsFilterExplorerObject FindItemSelectedRecurs(IInteractionsFilterExplorerObject ifeo)
        {
            if (ifeo.IsSelected)
            {
                return ifeo;
            }
            if ((ifeo.Children != null) && (ifeo.Children.Count > 0))
            {
                foreach (IInteractionsFilterExplorerObject ifeoChild in ifeo.Children)
                {
                    IInteractionsFilterExplorerObject ifeoSelected = FindItemSelectedRecurs(ifeoChild);
                    if (ifeoSelected != null)
                    {
                        return ifeoSelected;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first filter node found depth-first across all roots, or null if there is
        /// none.
        /// </summary>
        private IInteractionsFilterExplorerObject SelectFirstChildByDefault()
        {
            foreach (IInteractionsFilterExplorerObject ifeo in TreeViewInteractionFilters.ItemsSource)
            {
                IInteractionsFilterExplorerObject ifeoSelected = GetFirstInteractionFilter(ifeo);
                if (ifeoSelected != null)
                {
                    return ifeoSelected;
                }
            }
            return null;
        }

        /// <summary>
        /// Because the view model adds subcategory nodes after a category's direct filters, a
        /// direct filter is found before any filter inside a subcategory.
        /// </summary>
        private IInteractionsFilterExplorerObject GetFirstInteractionFilter(IInteractionsFilterExplorerObject ifeo)
        {
            if (ifeo.IsInteractionsFilter())
            {
                return ifeo;
            }
            if ((ifeo.Children != null) && (ifeo.Children.Count > 0))
            {
                foreach (IInteractionsFilterExplorerObject ifeoChild in ifeo.Children)
                {
                    IInteractionsFilterExplorerObject ifeoSelected = GetFirstInteractionFilter(ifeoChild);
                    if (ifeoSelected != null)
                    {
                        return ifeoSelected;
                    }
                }
            }
            return null;
        }
    }
}
