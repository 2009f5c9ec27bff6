/*
 * Builds and maintains the workbin entries of the hamburger toolbar menu for the multimedia agent,
 * and opens the workbin view the user picks. Initialize subscribes to the agent's place log-on,
 * log-off and out-of-service events. Log-on runs InitModel, which resolves the named workbins
 * collection, listens for its Synchronized event and fills the menu; the other two events run
 * ReleaseModel, which removes the tracked entries. Entries are ViewActivator objects added to the
 * view manager's ToolbarHamburgerButtonRegion collection and recorded in viewActivators, whose
 * SyncRoot guards them, while lockWorkbin serializes setup and teardown. A menu click returns
 * through ShowWorkbinsView, which publishes panel events and then runs the
 * WorkbinPreSelectedByName command chain.
 */
namespace Torravan.Desktop.Modules.OpenMedia.View.Container.Hamburger
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.ObjectFormat;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.Core.DisplayFormat;
    using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
    using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
    using Torravan.Desktop.Modules.Windows.Event;
    using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.OpenMedia.Protocols;
    using OpenMediaAttributes = Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;
    using System.Threading;

    /// <summary>
    /// Manage who is MyWorkbin menu item.
    /// </summary> 
    internal class WorkbinMenuItemManager : IWorkbinMenuItemManager
    {
        /// <summary>
        /// These are the three fixed explorer view names; IsViewNameExplorer tests against them to
        /// tell an explorer entry from a single-workbin entry.
        /// </summary>
        private const string MyWorkbinsViewName = "MyWorkbinsExplorerView";
        private const string MyTeamWorkbinsViewName = "MyTeamWorkbinsExplorerView";
        private const string InteractionFiltersViewName = "MyInteractionFiltersExplorerView";

        /// <summary>
        /// The container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Logger variable
        /// </summary>
        private readonly ILogger log;

        private readonly IViewManager viewManager;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// InitModel sets this field and ReleaseModel sets it back to null, so it is null while
        /// alreadyInitializeModel is false.
        /// </summary>
        private IWorkbinsCollection wbins;
        private bool alreadyInitializeModel;
        /// <summary>
        /// Maps a view name to the activator this class put into the hamburger region, so later
        /// passes can find, renumber or remove it.
        /// </summary>
        private IDictionary<string, ViewActivator> viewActivators;
        private bool workbinsAreAvailable;

        /// <summary>
        /// Serializes InitModel and ReleaseModel, so log-on and log-off handlers running on
        /// different threads cannot interleave setup and teardown.
        /// </summary>
        private object lockWorkbin = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbinMenuItemManager"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public WorkbinMenuItemManager(
            IUnityContainer container,
            ILogger log,
            IViewManager viewManager,
            IEventAggregator eventAggregator)
        {
            this.container = container;
            this.log = log.CreateChildLogger("WorkbinMenuItemManager");
            this.log.Debug("WorkbinMenuItemManager()");
            this.viewManager = viewManager;
            this.eventAggregator = eventAggregator;
            viewActivators = new Dictionary<string, ViewActivator>();
        }

        /// <summary>
        /// Must run before any place event is expected. It resolves the agent from the container
        /// once per subscription and builds no menu itself; the menu appears on the first log-on.
        /// </summary>
        public void Initialize()
        {
            if (this.log.IsDebugEnabled)
                this.log.Debug("Initialize");
            this.container.Resolve<IAgentMultimedia>().PlaceLoggedOn += new EventHandler<Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(this.WorkbinsExplorerViewModel_PlaceLoggedOn);
            this.container.Resolve<IAgentMultimedia>().PlaceLoggedOff += new EventHandler<Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(this.WorkbinsExplorerViewModel_PlaceLoggedOff);
            this.container.Resolve<IAgentMultimedia>().PlaceOutOfService += new EventHandler<Infrastructure.EventArgs<Enterprise.Model.Device.IDevice>>(this.WorkbinsExplorerViewModel_PlaceOutOfService);
        }

        private void InitModel()
        {
            lock (lockWorkbin)
            {
                // The flag makes repeated log-on events a no-op until ReleaseModel resets it.
                if (!alreadyInitializeModel)
                {
                    this.wbins = this.container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

                    // After the first build, each later synchronization of the collection rebuilds
                    // the menu through OnWorkbinsSynchronized.
                    wbins.Synchronized += new WorkbinsCollectionEventHandler(this.OnWorkbinsSynchronized);

                    this.LoadContextMenu(wbins);

                    WorkbinsAreAvailable = true;
                    alreadyInitializeModel = true;
                }
            }
        }

        private void ReleaseModel()
        {
            lock (lockWorkbin)
            {
                if (alreadyInitializeModel)
                {
                    WorkbinsAreAvailable = false;
                    alreadyInitializeModel = false;
                    // Detaching with a newly created delegate works because delegate equality
                    // compares target and method, so this removes the handler attached in
                    // InitModel.
                    this.wbins.Synchronized -= new WorkbinsCollectionEventHandler(this.OnWorkbinsSynchronized);
                    this.wbins = null;
                    // The tracked activators are taken out of the region collection, then the
                    // tracking dictionary is cleared.
                    lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                    {
                        // The region collection is looked up by name. If the lookup yields null,
                        // nothing is removed from the region, but tracking is still cleared below.
                        System.Collections.ObjectModel.ObservableCollection<ViewActivator> viewActivatorCollection = this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"];
                        if (viewActivatorCollection != null)
                        {
                            foreach (ViewActivator viewActivator in viewActivators.Values)
                            {
                                if (viewActivatorCollection.Contains(viewActivator))
                                {
                                    viewActivatorCollection.Remove(viewActivator);
                                }
                            }
                        }
                        viewActivators.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Called when this instance is synchronized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments</param>
        private void OnWorkbinsSynchronized(
            object sender,
            EventArgs e)
        {
            // Without a running WPF application there is no dispatcher, so the event is ignored.
            if (Application.Current != null)
            {
                // Invoke is synchronous: the raising thread blocks until the UI thread has run the
                // rebuild at Background priority, so the region collection is only changed on the
                // UI thread.
                Application.Current.Dispatcher.Invoke
                     (System.Windows.Threading.DispatcherPriority.Background, new ThreadStart
                         (
                             delegate
                             {
                                 // The collection is resolved again instead of read from the wbins
                                 // field, which ReleaseModel may have set to null by the time the
                                 // dispatched delegate runs.
                                 IWorkbinsCollection wbins = this.container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                                 LoadContextMenu(wbins);
                             }
                         ));
            }
        }


        private void WorkbinsExplorerViewModel_PlaceLoggedOn(
            object sender,
            Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            this.InitModel();
        }

        private void WorkbinsExplorerViewModel_PlaceOutOfService(
            object sender,
            Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            // Out of service tears the menu down exactly like a log-off.
            this.ReleaseModel();
        }

        private void WorkbinsExplorerViewModel_PlaceLoggedOff(
            object sender,
            Torravan.Desktop.Infrastructure.EventArgs<Torravan.Enterprise.Model.Device.IDevice> e)
        {
            // C# lock is re-entrant for the owning thread, so ReleaseModel taking lockWorkbin
            // again inside this block does not deadlock.
            lock (lockWorkbin)
            {
                this.ReleaseModel();
            }
        }

        /// <summary>
        /// InitModel sets this to true and ReleaseModel sets it to false; the setter raises no
        /// change notification.
        /// </summary>
        public bool WorkbinsAreAvailable
        {
            get
            {
                return workbinsAreAvailable;
            }

            set
            {
                if (value != workbinsAreAvailable)
                {
                    workbinsAreAvailable = value;
                }
            }
        }

        private void LoadContextMenu(IWorkbinsCollection wbins)
        {
            if (log.IsDebugEnabled)
                log.ErrorFormat("LoadContextMenu IsLoggedIn {0}", this.container.Resolve<IAgentMultimedia>().IsLoggedIn);
            // No entry is built or removed unless the agent reports being logged in.
            if (this.container.Resolve<IAgentMultimedia>().IsLoggedIn)
            {
                // With plain workbin rights and neither team workbins nor interaction management,
                // each valid workbin gets its own menu entry. Otherwise the menu shows only the
                // fixed explorer entries that the options allow.
                if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] && !WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"] && !WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                {
                    // Cleaning section
                    string[] validWorkbinsNames = wbins.GetValidWorkbinsNames();

                    lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                    {
                        // Tracked entries are removed from the region and forgotten before
                        // rebuilding, so workbins that left the collection also leave the menu. If
                        // the region lookup yields null, tracking is kept.
                        if (viewActivators.Count > 0)
                        {
                            System.Collections.ObjectModel.ObservableCollection<ViewActivator> viewActivatorCollection = this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"];
                            if (viewActivatorCollection != null)
                            {
                                foreach (ViewActivator viewActivator in viewActivators.Values)
                                {
                                    if (viewActivatorCollection.Contains(viewActivator))
                                    {
                                        viewActivatorCollection.Remove(viewActivator);
                                    }
                                }
                                viewActivators.Clear();
                            }
                        }
                    }
                    // Putting workbins into good starting list
                    System.Collections.Generic.SortedDictionary<string, string> mediaWorkbin = new System.Collections.Generic.SortedDictionary<string, string>();
                    System.Collections.Generic.SortedDictionary<string, string> notHandlingWorkbins = new System.Collections.Generic.SortedDictionary<string, string>();
                    foreach (string key in validWorkbinsNames)
                    {
                        // Names that have no workbin object, or whose object has no configuration,
                        // are skipped.
                        IWorkbinObject workbinObject = wbins.GetIWWorkbin(key);
                        if (workbinObject != null)
                        {
                            if (workbinObject.cfg != null)
                            {
                                // A formatter is resolved for each workbin and filled with its
                                // name, display name and an annex value taken from its user
                                // properties. Its formatted string is read once before the
                                // formatter is released.
                                IFormattedCfgInteractionWorkbin formatedInteractionWorkbin = this.container.Resolve<IFormattedCfgInteractionWorkbin>();
                                formatedInteractionWorkbin.Name = workbinObject.cfg.GetName();
                                formatedInteractionWorkbin.DisplayName = workbinObject.cfg.GetDisplayName();
                                formatedInteractionWorkbin.AnnexValue = formatedInteractionWorkbin.GetAnnexValue(workbinObject.cfg.GetUserProperties());
                                string strValue = formatedInteractionWorkbin.FormattedString;
                                formatedInteractionWorkbin.Release();

                                // Personal and shared workbins form the first group; every other
                                // workbin type goes into the second group, which sorts after the
                                // separator.
                                if (workbinObject.cfg.getType() == OpenMediaAttributes.WorkbinType.WB_PERSONAL || workbinObject.cfg.getType() == OpenMediaAttributes.WorkbinType.WB_SHARED)
                                {
                                    mediaWorkbin.Add(strValue, key);
                                }
                                else
                                {
                                    notHandlingWorkbins.Add(strValue, key);
                                }
                            }
                        }
                    }
                    //Apply
                    int sortIndex = 800;
                    lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in mediaWorkbin)
                        {
                            if (!viewActivators.ContainsKey(keyValuePair.Key))
                            {

                                // These locals are declared inside the loop body, so each callback
                                // captures its own display text and workbin key rather than shared
                                // variables.
                                string _tmpKeyValuePairKey = keyValuePair.Key;
                                string _tmpKeyValuePairValue = keyValuePair.Value;

                                // The view manager runs Callback later to create the menu item. It
                                // resolves a new IWorkbinMenuItemView, shows the display text as
                                // the header and stores the workbin key, which WorkbinMenuItemView
                                // passes to ShowWorkbinsView when clicked.
                                ViewActivator a = new ViewActivator
                                {
                                    ViewName = _tmpKeyValuePairValue,
                                    ActivateView = true,
                                    SortIndexOrder = sortIndex++,
                                    Callback = () =>
                                    {
                                        IWorkbinMenuItemView avm = this.container.Resolve<IWorkbinMenuItemView>();
                                        avm.Model.Header = _tmpKeyValuePairKey;
                                        avm.Model.WorkbinViewName = _tmpKeyValuePairValue;
                                        return avm;
                                    }
                                };
                                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                                viewActivators[keyValuePair.Value] = a;
                            }
                            else
                            {
                                // An entry that is already tracked keeps its view and only takes
                                // the next sort index, so the order still follows the sorted
                                // display text.
                                viewActivators[keyValuePair.Value].SortIndexOrder = sortIndex++;
                            }
                        }
                    }

                    // The separator between personal/shared workbins and the other types is only
                    // added when both groups have entries.
                    if ((mediaWorkbin.Count != 0) && (notHandlingWorkbins.Count != 0))
                    {
                        lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                        {
                            if (!viewActivators.ContainsKey("SeparatorWorkbinPersonelSharedMenuItem"))
                            {
                                // A separator is never added to an otherwise empty menu.
                                if (viewActivators.Count > 0)
                                {
                                    ViewActivator a = new ViewActivator
                                    {
                                        ViewType = typeof(ISeparatorMenuItem),
                                        ActivateView = true,
                                        ViewName = "SeparatorWorkbinPersonelSharedMenuItem",
                                        SortIndexOrder = sortIndex++
                                    };
                                    this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                                    viewActivators["SeparatorWorkbinPersonelSharedMenuItem"] = a;
                                }
                            }
                            else
                            {
                                viewActivators["SeparatorWorkbinPersonelSharedMenuItem"].SortIndexOrder = sortIndex++;
                            }
                        }
                    }
                    // The second group runs after the separator's index was taken, so these
                    // entries number on from it.
                    foreach (KeyValuePair<string, string> keyValuePair in notHandlingWorkbins)
                    {
                        if (!viewActivators.ContainsKey(keyValuePair.Key))
                        {
                            string _tmpKeyValuePairKey = keyValuePair.Key;
                            string _tmpKeyValuePairValue = keyValuePair.Value;

                            ViewActivator a = new ViewActivator
                            {
                                ViewName = _tmpKeyValuePairValue,
                                ActivateView = true,
                                SortIndexOrder = sortIndex++,
                                Callback = () =>
                                {
                                    IWorkbinMenuItemView avm = this.container.Resolve<IWorkbinMenuItemView>();
                                    avm.Model.Header = _tmpKeyValuePairKey;
                                    avm.Model.WorkbinViewName = _tmpKeyValuePairValue;
                                    return avm;
                                }
                            };
                            this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                            viewActivators[keyValuePair.Value] = a;
                        }
                        else
                        {
                            viewActivators[keyValuePair.Value].SortIndexOrder = sortIndex++;
                        }
                    }
                }
                else
                {
                    // Explorer mode: each explorer the options allow gets one fixed entry, created
                    // once and kept across synchronizations. Team workbins and interaction filters
                    // both use sort index 810.
                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUse"])
                    {
                        lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                        {
                            if (!viewActivators.ContainsKey(MyWorkbinsViewName))
                            {
                                ViewActivator a = new ViewActivator
                                {
                                    ViewName = MyWorkbinsViewName,
                                    ActivateView = true,
                                    SortIndexOrder = 800,
                                    Callback = () =>
                                    {
                                        IWorkbinMenuItemView avm = this.container.Resolve<IWorkbinMenuItemView>();
                                        // HeaderKey passes a localization key instead of literal
                                        // text, unlike the per-workbin entries, which carry their
                                        // formatted name.
                                        avm.Model.HeaderKey = "Contacts.MainToolbarWorkbinsContainer.MyWorkbinsMenuItemHeader";
                                        avm.Model.WorkbinViewName = MyWorkbinsViewName;
                                        return avm;
                                    }
                                };
                                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                                viewActivators[MyWorkbinsViewName] = a;
                            }
                        }
                    }
                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.Workbins.canUseMyTeamWorkbins"])
                    {
                        lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                        {
                            if (!viewActivators.ContainsKey(MyTeamWorkbinsViewName))
                            {
                                ViewActivator a = new ViewActivator
                                {
                                    ViewName = MyTeamWorkbinsViewName,
                                    ActivateView = true,
                                    SortIndexOrder = 810,
                                    Callback = () =>
                                    {
                                        IWorkbinMenuItemView avm = this.container.Resolve<IWorkbinMenuItemView>();
                                        avm.Model.HeaderKey = "Contacts.MainToolbarWorkbinsContainer.MyTeamWorkbinsMenuItemHeader";
                                        avm.Model.WorkbinViewName = MyTeamWorkbinsViewName;
                                        return avm;
                                    }
                                };
                                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                                viewActivators[MyTeamWorkbinsViewName] = a;
                            }
                        }
                    }
                    if (WorkbinsOptions.Default.Task["InteractionWorkspace.InteractionManagement.canUse"])
                    {
                        lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                        {
                            if (!viewActivators.ContainsKey(InteractionFiltersViewName))
                            {
                                ViewActivator a = new ViewActivator
                                {
                                    ViewName = InteractionFiltersViewName,
                                    ActivateView = true,
                                    SortIndexOrder = 810,
                                    Callback = () =>
                                    {
                                        IWorkbinMenuItemView avm = this.container.Resolve<IWorkbinMenuItemView>();
                                        avm.Model.HeaderKey = "InteractionManagement.MainToolbarWorkbinsContainer.MyInteractionsFilterMenuItemHeader";
                                        avm.Model.WorkbinViewName = InteractionFiltersViewName;
                                        return avm;
                                    }
                                };
                                this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                                viewActivators[InteractionFiltersViewName] = a;
                            }
                        }
                    }
                }
                //Séparateur largeur pleine largeur
                lock (((System.Collections.ICollection)viewActivators).SyncRoot)
                {
                    // The full-width separator at index 880 follows the entries numbered from 800.
                    // It is added once and only when at least one entry exists; only ReleaseModel
                    // or the per-workbin cleaning removes it.
                    if (!viewActivators.ContainsKey("SeparatorWorkbinMenuItem"))
                    {
                        if (viewActivators.Count > 0)
                        {
                            ViewActivator a = new ViewActivator
                            {
                                ViewType = typeof(ISeparatorMenuItem),
                                ActivateView = true,
                                ViewName = "SeparatorWorkbinMenuItem",
                                SortIndexOrder = 880
                            };
                            this.viewManager.ViewsByRegionName["ToolbarHamburgerButtonRegion"].Add(a);
                            viewActivators["SeparatorWorkbinMenuItem"] = a;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns true only for the three fixed explorer names; null, empty or any workbin key
        /// gives false.
        /// </summary>
        private bool IsViewNameExplorer(string viewName)
        {
            if (!string.IsNullOrEmpty(viewName))
            {
                if (viewName == MyWorkbinsViewName || viewName == MyTeamWorkbinsViewName || viewName == InteractionFiltersViewName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The panels are shown first, so the workbins container exists and is active before the
        /// pre-selection command runs.
        /// </summary>
        public void ShowWorkbinsView(string viewName)
        {
            this.ShowWorkbinsViews(viewName);
            this.ActionToPreSelectedWorkbinByName(viewName);
        }

        private void ShowWorkbinsViews(string viewName)
        {
            // Only an explorer name activates a panel inside the WorkbinsExplorer context; a
            // single workbin key skips this event.
            if (this.IsViewNameExplorer(viewName))
            {
                this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    //generic Event configuration
                    Target = "ContainerView",
                    Context = "WorkbinsExplorer",
                    Action = new GenericAction[]{
                        new GenericAction { Action = "ActivedThisPanel", Parameters = new object[]{ viewName } }
                    }
                });
            }

            // For every name, the right-hand workbins container panel is made visible and then
            // activated.
            this.eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
            {
                //generic Event configuration
                Target = "ContainerView",
                Context = "ToolbarWorksheet",
                Action = new GenericAction[]{
                    new GenericAction { Action = "ShowHidePanelRight", Parameters = new object[]{ Visibility.Visible, "MainToolbarWorkbinsContainerView" } },
                    new GenericAction { Action = "ActivedThisPanel", Parameters = new object[]{ "MainToolbarWorkbinsContainerView" } }
                }
            });
        }

        private void ActionToPreSelectedWorkbinByName(string viewName)
        {
            // CommandParameter passes this manager to the chain. The second key tells the commands
            // what viewName is: MyTeamWorkbinsExplorerView goes under ExplorerViewName, and a
            // workbin key from a per-workbin entry goes under WorkbinNameFromMenu.
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("CommandParameter", this);
            if (IsViewNameExplorer(viewName))
                parameters.Add("ExplorerViewName", viewName);
            else
                parameters.Add("WorkbinNameFromMenu", viewName);
            container.Resolve<ICommandManager>().GetChainOfCommandByName("WorkbinPreSelectedByName").Execute(parameters);
        }
    }
}
