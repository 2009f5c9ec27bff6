/*
 * Keeps a registry of view activators per region name and uses it to create views, place them in
 * regions of the Composite WPF region manager, activate them by order and tear them down.
 * AddViewsToRegion fills ViewsByRegionName first. The instantiate methods then read it, resolve
 * each view from the Unity container or the activator's own factory, and add the view to the
 * region found through GetRegionManagerFromView. Each view is stamped with its activator and given
 * its context before Create is called. Shells created through InstantiateShell are also tracked by
 * instance name, so RemoveShell, GetAllShellViews and the dump methods can reach them. The dump
 * methods write nested HTML lists of regions and views to a file and to the log, and can draw red
 * outlines over shell windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Collections;
using Microsoft.Practices.Composite.Regions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using System.IO;
using Microsoft.Practices.Composite.Modularity;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    /// <summary>
    /// One instance holds both the activator registrations and the shell references. Registration
    /// and instantiation only see each other's data when they go through the same instance.
    /// </summary>
    internal class ViewManager : IViewManager
    {
        /// <summary>
        /// Child logger named ViewManager, derived from the injected logger in the constructor.
        /// Most public methods write a debug trace or an info line on failure through it.
        /// </summary>
        private readonly ILogger log;
        /// <summary>
        /// Container used to resolve view types, the IViewOrderManager that ranks activation, and
        /// the fallback IRegionManager.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Shell views keyed by the instance name given to InstantiateShell. Only InstantiateShell
        /// adds entries and only RemoveShell removes them; GetAllShellViews and DumpViewTreeToLog
        /// enumerate it.
        /// </summary>
        private IDictionary<string, IView> shellViewByInstantiateName = new Dictionary<string, IView>();

        /// <summary>
        /// The child logger is created before its first use, and the registry starts empty, so no
        /// region is known until AddViewsToRegion is called for it.
        /// </summary>
        public ViewManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ViewManager");

            this.log.Debug("ViewManager()");

            ViewsByRegionName = new Dictionary<string, ObservableCollection<ViewActivator>>();
        }

        /// <summary>
        /// Activators registered per region name. The setter is private, but the dictionary and
        /// collections it returns can still be changed by callers. The instantiate and dump methods
        /// read it as it stands at call time.
        /// </summary>
        public IDictionary<string, ObservableCollection<ViewActivator>> ViewsByRegionName { get; private set; }


        /// <summary>
        /// Appends to the region's activator collection, creating it on first use. A second call
        /// for the same region adds to the existing list rather than replacing it, and an activator
        /// passed twice is kept twice, so InstantiateViewsInRegion would create it twice. An empty
        /// list still creates the entry, which makes InstantiateViewsInRegion return an empty set
        /// for that region instead of null.
        /// </summary>
        public void AddViewsToRegion(string regionName, IList<ViewActivator> viewActivators)
        {
            log.DebugFormat("AddViewsToRegion({0}, [{1}])", regionName, viewActivators.Count);

            ObservableCollection<ViewActivator> viewActivatorsList = null;
            if (!ViewsByRegionName.TryGetValue(regionName, out viewActivatorsList))
            {
                // The chained assignment stores the new collection in the dictionary and keeps it
                // in the local for the loop below.
                ViewsByRegionName[regionName] = viewActivatorsList = new DispatchedObservableCollection<ViewActivator>();
            }

            foreach (ViewActivator viewActivator in viewActivators)
            {
                viewActivatorsList.Add(viewActivator);
            }
        }

        /// <summary>
        /// Instantiate an view and set it's parent with the specified parent region
        /// </summary>
        /// <param name="regionName">Parent region</param>
        /// <param name="activatorShellViewName">The name of the View used to lookup the good shell view</param>
        /// <param name="instanciateShellViewName">The instantiate name of the View</param>
        /// <param name="context"></param>
        /// <returns>Returns the instantiated view associated with the view activator (if needed)</returns>
        public InstantiatedView InstantiateShell(string regionName, string activatorShellViewName, string instanciateShellViewName, object context)
        {
            // The shell is created as a dynamic view with a null parent, so
            // GetRegionManagerFromView falls back to the container's region manager. If the named
            // region is absent there, a DependencyObject shell is not placed anywhere but still
            // gets that manager, or a new scoped one, attached directly.
            log.DebugFormat("InstantiateWindow({0}, {1})", activatorShellViewName, instanciateShellViewName);

            InstantiatedView instantiatedView = InstantiateDynamicViewInRegion(null, regionName, activatorShellViewName, instanciateShellViewName, context);

            if (instantiatedView != null)
            {
                IView view = instantiatedView.View as IView;
                // Only the first shell under a given instance name is tracked. A later one with
                // the same name is still created and returned, but RemoveShell and the dumps will
                // not see it. A result that is not an IView is never tracked.
                if (view != null && !shellViewByInstantiateName.ContainsKey(instanciateShellViewName))
                {
                    shellViewByInstantiateName.Add(instanciateShellViewName, view);
                }
            }

            return instantiatedView;
        }

        /// <summary>
        /// Remove an previously instantiated view
        /// </summary>
        /// <param name="instanciateShellViewName">The instantiate shell view name</param>
        public void RemoveShell(string instanciateShellViewName)
        {
            log.DebugFormat("RemoveWindow({0})", instanciateShellViewName);

            // A null result means no shell is tracked under this name, and the call then does
            // nothing.
            IView v = shellViewByInstantiateName.TryGetValue(instanciateShellViewName);
            if (v != null)
            {
                // Destroy runs before the entry is removed and before the attached region manager
                // is cleared, so the manager is still set on the view while Destroy runs.
                v.Destroy();

                // Remove reference in the dictionary
                shellViewByInstantiateName.Remove(instanciateShellViewName);

                // Force the detach of all regions
                DependencyObject d = v as DependencyObject;
                if (d != null)
                {
                    RegionManager.SetRegionManager(d, null);
                }
            }
        }

        /// <summary>
        /// Instantiate multiple views and set their parents with the specified parent region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">Parent region</param>
        /// <returns>Returns the list of all instantiated views associated with the view activators (if needed)</returns>
        public InstantiatedViews InstantiateViewsInRegion(object parentView, string regionName)
        {
            // Same as the three-argument overload with a null context, so each view starts from
            // the parent IView's Context, if the parent is an IView.
            return InstantiateViewsInRegion(parentView, regionName, null);
        }

        /// <summary>
        /// Instantiate multiple views and set their parents with the specified parent region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">Parent region</param>
        /// <param name="context">Context to pass to view activators event handler</param>
        /// <returns>Returns the list of all instantiated views associated with the view activators (if needed)</returns>
        public InstantiatedViews InstantiateViewsInRegion(object parentView, string regionName, object context)
        {
            // Creates every activator of the region that is not dynamic-only, in registration
            // order. Returns null when the region is missing from the region manager or has no
            // activators registered. Otherwise it returns a set that can be empty when every
            // activator is dynamic-only, fails its condition or yields no instance.
            log.DebugFormat("InstantiateViewsInRegion(..., {0})", regionName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            // A null result here is how a region missing from the resolved region manager is
            // detected.
            IRegion parentIRegion = regionManager.Regions.TryGetValue(regionName);

            // Check if the parentIRegion exists
            if (parentIRegion != null)
            {
                IView parentIView = parentView as IView;
                object viewContext;

                InstantiatedViews instantiatedViews = new InstantiatedViews();

                if (ViewsByRegionName.ContainsKey(regionName))
                {
                    // The live collection is enumerated; the same collection is enumerated again
                    // inside the loop for the activation-order comparison.
                    ObservableCollection<ViewActivator> viewActivators = ViewsByRegionName[regionName];

                    foreach (ViewActivator viewActivator in viewActivators)
                    {
                        // The context is rebuilt for each activator: an explicit context wins,
                        // otherwise the parent IView's Context, otherwise null. A value replaced
                        // by one activator's StartEvent through its ref parameter does not carry
                        // over to the next activator. StartEvent runs even for dynamic-only
                        // activators.
                        viewContext = context ?? (parentIView == null ? null : parentIView.Context);
                        if (viewActivator.StartEvent != null)
                        {
                            viewActivator.StartEvent(ref viewContext);
                        }
                        // Dynamic-only activators are left for InstantiateDynamicViewInRegion,
                        // which finds activators by name.
                        if (!viewActivator.DynamicOnly)
                        {
                            bool instantiateView = true;
                            if (viewActivator.Condition != null)
                            {
                                // Condition receives the context after StartEvent and may change
                                // it too. A false result skips the view and logs at info level.
                                instantiateView = viewActivator.Condition(ref viewContext);
                            }
                            if (instantiateView)
                            {
                                object viewInstance = null;

                                // If the view type is specified, we use the IOC container to instantiate it
                                if (viewActivator.ViewType != null)
                                {
                                    // Resolving by ViewType takes precedence. The activator's
                                    // GetPresenter factory is used only when there is no ViewType
                                    // or the container returns null.
                                    viewInstance = container.Resolve(viewActivator.ViewType);
                                }

                                // Try to call the creator function specified in the ViewActivator if the view instance doesn't already they exist
                                if (viewInstance == null)
                                {
                                    // GetPresenter is called even when ViewType was set and the
                                    // container returned null; a null from both leads to the info
                                    // log below.
                                    viewInstance = viewActivator.GetPresenter();
                                }

                                // Register the view to it's parent region
                                // Depending the implementation, the view could register themselves or const to the region manager
                                if (viewInstance != null)
                                {
                                    // The activator records the region it was last instantiated
                                    // into, so an activator shared between regions reflects only
                                    // the most recent one.
                                    viewActivator.RegionName = regionName;

                                    // Set the reference
                                    DependencyObject viewObject = viewInstance as DependencyObject;
                                    if (viewObject != null)
                                    {
                                        // The attached ViewActivatorProperty lets later code map a
                                        // view found in a region back to its activator. The
                                        // activation scan in InstantiateDynamicViewInRegion and
                                        // the dumps rely on it.
                                        viewObject.SetValue(ViewManagerHelper.ViewActivatorProperty, viewActivator);
                                    }

                                    // The chained assignment in the Add call below sets ViewName
                                    // to the activator's name. The region manager returned by Add
                                    // is kept on the result, and the CreateNewRegionManager flag
                                    // decides whether that manager is a new scoped one.
                                    InstantiatedView instantiatedView = new InstantiatedView();
                                    instantiatedView.View = viewInstance;

                                    // Add the view to it's parent region
                                    instantiatedView.RegionManager = parentIRegion.Add(viewInstance, instantiatedView.ViewName = viewActivator.ViewName, viewActivator.CreateNewRegionManager);

                                    // The view is activated unless another activator of the same
                                    // region has a strictly higher order from IViewOrderManager.
                                    // Activators that were not instantiated or have ActivateView
                                    // off still take part in the comparison. Example: orders A=1,
                                    // B=3, C=2 give only B an Activate call. With B=3 and C=3,
                                    // both are activated, C after B, because ties do not block.
                                    if (viewActivator.ActivateView)
                                    {
                                        bool activateView = true;
                                        // IViewOrderManager is resolved from the container for
                                        // each comparison rather than cached. It receives the
                                        // activator's ActivateOrder as input along with the region
                                        // and view names.
                                        int viewActivatorOrder = container.Resolve<IViewOrderManager>().GetActivateOrder(regionName, viewActivator.ViewName, viewActivator.ActivateOrder);
                                        foreach (ViewActivator viewActivatorItem in viewActivators)
                                        {
                                            if (viewActivatorItem != viewActivator)
                                            {
                                                int crtOrder = container.Resolve<IViewOrderManager>().GetActivateOrder(regionName, viewActivatorItem.ViewName, viewActivatorItem.ActivateOrder);
                                                if (crtOrder > viewActivatorOrder)
                                                {
                                                    activateView = false;
                                                    break;
                                                }
                                            }
                                        }
                                        if (activateView)
                                        {
                                            parentIRegion.Activate(viewInstance);
                                        }
                                    }

                                    // Add instantiated view to return value
                                    instantiatedViews.Add(instantiatedView);

                                    // It the called view is an IView, then we pass the context to it
                                    IView newIView = viewInstance as IView;
                                    // Context is assigned and Create called only after the view is
                                    // in the region and possibly activated, so Create runs with
                                    // the view already placed.
                                    if (newIView != null)
                                    {
                                        newIView.Context = viewContext;
                                        newIView.Create();
                                    }
                                }
                                else
                                {
                                    // Reached when neither ViewType resolution nor GetPresenter
                                    // gave an instance; nothing is added and the loop continues.
                                    log.InfoFormat("Cannot find static view '{0}' for region {1}", viewActivator.ViewName ?? "NoName", regionName);
                                }
                            }
                            else
                            {
                                log.InfoFormat("Cannot instanciate the view '{0}' for region {1} because the ViewActivator.Condition return FALSE", viewActivator.ViewName ?? "NoName", regionName);
                            }
                        }
                    }

                    return instantiatedViews;
                }

                // Reached when the region exists in the region manager but no activators were ever
                // registered for it.
                log.InfoFormat("Cannot find the region '{0}' in ViewsByRegionName", regionName);
                return null;
            }

            log.InfoFormat("Cannot find the region '{0}'", regionName);
            return null;
        }

        /// <summary>
        /// Instantiate a dynamic view and set it's parent with the specified parent region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">Parent region</param>
        /// <param name="dynamicViewName">The name of the View used to lookup the good dynamic view</param>
        /// <param name="instantiateViewName">The instantiate name of the View</param>
        /// <returns>Returns the instantiated view associated with the view activator (if needed)</returns>
        public InstantiatedView InstantiateDynamicViewInRegion(object parentView, string regionName, string dynamicViewName, string instantiateViewName)
        {
            // Overload with a null context, so the parent IView's Context is used when there is
            // one.
            return InstantiateDynamicViewInRegion(parentView, regionName, dynamicViewName, instantiateViewName, null);
        }

        /// <summary>
        /// Instantiate a dynamic view and set it's parent with the specified parent region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">Parent region</param>
        /// <param name="dynamicViewName">The name of the View used to lookup the good dynamic view</param>
        /// <param name="instantiateViewName">The instantiate name of the View</param>
        /// <param name="context">Context to pass to view activators event handler</param>
        /// <returns>Returns the instantiated view associated with the view activator (if needed)</returns>
        public InstantiatedView InstantiateDynamicViewInRegion(object parentView, string regionName, string dynamicViewName, string instantiateViewName, object context)
        {
            // Finds one activator by ViewName and places its view under a separate instance name,
            // which is the name the region stores it under. Unlike InstantiateViewsInRegion, it
            // ignores DynamicOnly and Condition. It still returns a view when the region is absent
            // from the region manager, by attaching a manager to the view itself. Each failure
            // path logs and returns null.
            log.DebugFormat("InstantiateDynamicViewInRegion(..., region: {0}, view: {1}, instantiateView: {2})", regionName, dynamicViewName, instantiateViewName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);

            // Look for the view activator matching the dynamic view name
            ObservableCollection<ViewActivator> viewActivators;
            if (ViewsByRegionName.TryGetValue(regionName, out viewActivators))
            {
                // FirstOrDefault returns the earliest activator with that name, so a later
                // activator sharing the name cannot be created here. A null dynamicViewName
                // matches an activator whose ViewName is null.
                ViewActivator viewActivator = viewActivators.FirstOrDefault(va => va.ViewName == dynamicViewName);

                if (viewActivator != null)
                {
                    IView parentAsView = parentView as IView;
                    // Same context rule as InstantiateViewsInRegion: the explicit context, else
                    // the parent IView's Context, else null, possibly replaced by StartEvent.
                    object viewContext = context ?? (parentAsView == null ? null : parentAsView.Context);
                    if (viewActivator.StartEvent != null)
                    {
                        viewActivator.StartEvent(ref viewContext);
                    }

                    object viewInstance = null;

                    // If the view type is specified, we use the IOC container to instantiate it
                    if (viewActivator.ViewType != null)
                    {
                        // ViewType resolution is tried first and GetPresenter only on a null
                        // result, as in InstantiateViewsInRegion.
                        viewInstance = container.Resolve(viewActivator.ViewType);
                    }

                    // Try to call the creator function specified in the ViewActivator if the view instance doesn't already they exist
                    if (viewInstance == null)
                    {
                        viewInstance = viewActivator.GetPresenter();
                    }

                    // Register the view to it's parent region
                    // Depending the implementation, the view could register themselves or const to the region manager
                    if (viewInstance != null)
                    {
                        viewActivator.RegionName = regionName;

                        // Set the reference
                        DependencyObject d = viewInstance as DependencyObject;
                        if (d != null)
                        {
                            d.SetValue(ViewManagerHelper.ViewActivatorProperty, viewActivator);
                        }

                        InstantiatedView instantiatedView = new InstantiatedView();
                        instantiatedView.View = viewInstance;

                        IRegion regionParent;
                        // Uses the region manager found from the parent view; the else branch
                        // handles a region name that manager does not know.
                        if (regionManager.Regions.TryGetValue(regionName, out regionParent))
                        {
                            // Add the view to it's parent region
                            instantiatedView.RegionManager = regionParent.Add(viewInstance, instantiatedView.ViewName = instantiateViewName, viewActivator.CreateNewRegionManager);
                            // Add has already been given the CreateNewRegionManager flag. The
                            // manager it returned is also attached to the view, so
                            // GetRegionManagerFromView on the view or its logical descendants
                            // finds that manager.
                            if (viewActivator.CreateNewRegionManager)
                            {
                                DependencyObject dViewInstance = viewInstance as DependencyObject;
                                if (dViewInstance != null)
                                {
                                    RegionManager.SetRegionManager(dViewInstance, instantiatedView.RegionManager);
                                }
                            }

                            // Activate the view with the highest activate order
                            DependencyObject viewToActivate = null;
                            // Scans every view now in the region, not only the new one, and picks
                            // the highest order among views whose attached activator has
                            // ActivateView set. Because maxPriority starts at 0 and the test is
                            // >=, the later view wins a tie and a view whose order is below 0 is
                            // never chosen. Example: orders 2, 5, 5 in region order select the
                            // second 5; orders -1 and -3 select nothing.
                            int maxPriority = 0;
                            foreach (object view in regionParent.Views)
                            {
                                DependencyObject dView = view as DependencyObject;
                                if (dView != null)
                                {
                                    // Views without the attached activator, such as those added to
                                    // the region by other code, are ignored by the scan.
                                    ViewActivator va = dView.GetValue(ViewManagerHelper.ViewActivatorProperty) as ViewActivator;

                                    if (va != null && va.ActivateView)
                                    {
                                        int priority = container.Resolve<IViewOrderManager>().GetActivateOrder(regionName, va.ViewName, va.ActivateOrder);
                                        if (priority >= maxPriority)
                                        {
                                            viewToActivate = dView;
                                            maxPriority = priority;
                                        }
                                    }
                                }
                            }
                            if (viewToActivate != null)
                            {
                                bool doActivate = true;
                                // A context dictionary holding the key Unactivate suppresses this
                                // activation. The key is removed here, so it affects this call
                                // only, and the context the view receives below no longer contains
                                // it.
                                if (viewContext != null)
                                {
                                    IDictionary<string, object> vc = viewContext as IDictionary<string, object>;
                                    if (vc != null)
                                    {
                                        if (vc.ContainsKey("Unactivate"))
                                        {
                                            doActivate = false;
                                            vc.Remove("Unactivate");
                                        }
                                    }
                                }
                                if (doActivate)
                                {
                                    regionParent.Activate(viewToActivate);
                                }
                            }
                        }
                        else
                        {
                            // The region is not in the manager found from the parent, so the view
                            // is added to no region. A DependencyObject view still gets a manager
                            // attached: a new one created from that manager when
                            // CreateNewRegionManager is set, otherwise the same manager.
                            DependencyObject dViewInstance = viewInstance as DependencyObject;
                            if (dViewInstance != null)
                            {
                                instantiatedView.RegionManager = viewActivator.CreateNewRegionManager
                                    ? regionManager.CreateRegionManager()
                                    : regionManager;
                                RegionManager.SetRegionManager(dViewInstance, instantiatedView.RegionManager);
                            }
                            else
                            {
                                // A view that is not a DependencyObject is returned here with no
                                // region and no region manager.
                                log.InfoFormat("Cannot find the region '{0}' in the RegionManager", regionName);
                            }
                        }

                        // It the called view is an IView, then we pass the context to it
                        IView newIView = viewInstance as IView;
                        // Context and Create are applied on both branches, after placement and any
                        // activation.
                        if (newIView != null)
                        {
                            newIView.Context = viewContext;
                            newIView.Create();
                        }

                        return instantiatedView;
                    }

                    // Reached when neither ViewType resolution nor GetPresenter produced an
                    // instance for the found activator.
                    log.InfoFormat("Cannot instanciate the dynamic view '{0}' for region {1}", viewActivator.ViewName ?? "NoName", regionName);
                }
                else
                {
                    log.InfoFormat("Cannot find the dynamic view '{0}' for region {1}", dynamicViewName ?? "NoName", regionName);
                }
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}' in the ViewManager", regionName);
            }

            return null;
        }

        /// <summary>
        /// Remove all views in an region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">The region</param>
        public void RemoveAllViewsInRegion(object parentView, string regionName)
        {
            // Destroys and removes every IView in the region. Views that do not implement IView
            // are left in place.
            log.DebugFormat("RemoveAllViewsInRegion(..., {0})", regionName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                // The view collection is copied first because region.Remove changes it during the
                // loop.
                object[] Views = region.Views.ToArray();
                foreach (var View in Views)
                {
                    IView v = View as IView;
                    if (v != null)
                    {
                        // A throwing Destroy is logged and the view is still removed, so one
                        // throwing view does not keep the others in the region.
                        try
                        {
                            v.Destroy();
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception in View.Destroy()", ex);
                        }
                        region.Remove(View);
                    }
                }
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }
        }

        /// <summary>
        /// Remove a single view in an region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">Parent region</param>
        /// <param name="viewName">The name of the View</param>
        public void RemoveViewInRegion(object parentView, string regionName, string viewName)
        {
            // Unlike RemoveAllViewsInRegion, a view that is not an IView is removed as well,
            // without Destroy. An exception from Destroy is not caught and leaves the view in the
            // region.
            log.DebugFormat("RemoveViewInRegion(..., {0}, {1})", regionName, viewName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                var v = region.GetView(viewName);
                if (v != null)
                {
                    IView view = v as IView;
                    if (view != null)
                    {
                        view.Destroy();
                    }
                    region.Remove(v);
                }
                else
                {
                    log.InfoFormat("Cannot find the view '{0}' region '{1}'", viewName, regionName);
                }
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }
        }

        /// <summary>
        /// Get a single view in an region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">The region</param>
        /// <param name="viewName">The name of the View</param>
        public object GetViewInRegion(object parentView, string regionName, string viewName)
        {
            // Returns null for a missing region, a missing view, or a lookup that throws
            // ArgumentException; only the missing region is logged.
            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                object v = null;
                try
                {
                    // An ArgumentException from the name lookup is treated the same as a view not
                    // found.
                    v = region.GetView(viewName);
                }
                catch (ArgumentException)
                {
                    //  no problem
                }
                if (v != null)
                {
                    return v;
                }
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }
            return null;
        }

        /// <summary>
        /// Get all views in an region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">The parent region</param>
        public object[] GetAllViewsInRegion(object parentView, string regionName)
        {
            // Returns an array copy, never null: it is empty when the region is missing or its
            // Views is null.
            log.DebugFormat("GetViewsInRegion(..., {0})", regionName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                if (region.Views != null)
                {
                    return region.Views.ToArray();
                }
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }

            return new object[] {};
        }

        /// <summary>
        /// Get all shell views
        /// </summary>
        /// <param name="filterName">Filter name (You should use the name of the type of the IShellView inherit)</param>
        public object[] GetAllShellViews(string filterName)
        {
            // A null filter returns every tracked shell. Otherwise an entry is kept once for each
            // interface of the shell's runtime type whose simple Name equals the filter,
            // regardless of namespace. Each element is the dictionary pair of instance name and
            // view, not the view alone.
            log.DebugFormat("GetAllShellViews(..., {0})", filterName);

            var result = new List<object>();
            foreach (var c in shellViewByInstantiateName)
            {
                if (filterName == null)
                {
                    result.Add(c);
                }
                else
                {
                    var interfaces = c.Value.GetType().GetInterfaces();
                    for (int i = 0; i < interfaces.Length; i++)
                    {
                        if (filterName.ToString() == interfaces[i].Name.ToString())
                        {
                            result.Add(c);
                        }
                    }
                }
            }
            // Copies the list into an object array element by element; the order follows the
            // dictionary's enumeration.
            var resultArray = new object[result.Count];
            {
                int i = 0;
                while (i < result.Count)
                {
                    resultArray[i] = result[i++];
                }
            }

            return resultArray;
        }

        /// <summary>
        /// Set active a view in the specified region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">The parent region</param>
        /// <param name="viewName">The name of the View to activate</param>
        /// <returns>Return the activated view</returns>
        public object ActivateViewInRegion(object parentView, string regionName, string viewName)
        {
            // Equivalent to passing fallbackToFirstView as false, so a missing view gives null.
            return ActivateViewInRegion(parentView, regionName, viewName, false);
        }

        /// <summary>
        /// Set active a view in the specified region
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="regionName">The parent region</param>
        /// <param name="viewName">The name of the View to activate</param>
        /// <param name="fallbackToFirstView">Fallback to the first view if the searched view name couldn't be found</param>
        /// <returns>Return the activated view</returns>
        public object ActivateViewInRegion(object parentView, string regionName, string viewName, bool fallbackToFirstView)
        {
            // Activates and returns the named view. When the name is not found and fallback is on,
            // the region's first view is activated instead. An empty region, a missing region or a
            // missing view without fallback logs and returns null.
            log.DebugFormat("ActivateViewInRegion(..., {0}, {1})", regionName, viewName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                object view = region.GetView(viewName);
                if (view != null)
                {
                    region.Activate(view);
                    return view;
                }

                if (fallbackToFirstView)
                {
                    // Fallback to the first view
                    view = region.Views.FirstOrDefault();
                    if (view != null)
                    {
                        region.Activate(view);
                        return view;
                    }
                }

                log.InfoFormat("Cannot find and activate the view '{0}' in region '{1}'", viewName, regionName);
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }

            return null;
        }

        public object DeactivateViewInRegion(object parentView, string regionName, string viewName)
        {
            // Follows the non-fallback path of ActivateViewInRegion but calls Deactivate,
            // returning the view or null after logging.
            log.DebugFormat("DeactivateViewInRegion(..., {0}, {1})", regionName, viewName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                object view = region.GetView(viewName);
                if (view != null)
                {
                    region.Deactivate(view);
                    return view;
                }

                log.InfoFormat("Cannot find and deactivate the view '{0}' in region '{1}'", viewName, regionName);
            }
            else
            {
                log.InfoFormat("Cannot find the region '{0}'", regionName);
            }

            return null;
        }


        /// <summary>
        /// Set the region manager for a control isn't in the logical tree from the parent view region manager
        /// </summary>
        /// <param name="parentView"></param>
        /// <param name="target">The control</param>
        public void SetRegionManagerForControl(object parentView, DependencyObject target)
        {
            // Attaches the manager resolved from the parent view, so a later
            // GetRegionManagerFromView on target or its logical descendants finds it directly
            // instead of walking target's own tree.
            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            RegionManager.SetRegionManager(target, regionManager);
        }

        /// <summary>
        /// Unset the region manager for a control isn't in the logical tree from the parent view region manager
        /// </summary>
        /// <param name="target">The control</param>
        public void UnsetRegionManagerForControl(DependencyObject target)
        {
            // Clears the value set by SetRegionManagerForControl. Lookups from target then walk
            // its logical ancestors or fall back to the container.
            RegionManager.SetRegionManager(target, null);
        }

        public IViewsCollection GetActiveViewsInRegion(object parentView, string regionName)
        {
            // Returns the region's own ActiveViews collection. A missing region gives null with
            // only the debug trace.
            log.DebugFormat("GetActiveViewsInRegion(..., {0})", regionName);

            IRegionManager regionManager = GetRegionManagerFromView(parentView);
            IRegion region;
            if (regionManager.Regions.TryGetValue(regionName, out region))
            {
                return region.ActiveViews;
            }

            return null;
        }


        private IRegionManager GetRegionManagerFromView(object parentView)
        {
            // Resolves the manager attached to the view, else the first one attached to an
            // ancestor in the WPF logical tree, else the container's IRegionManager. A null
            // parent, or one that is not a DependencyObject, goes straight to the container. Every
            // region method in this class starts with this lookup.
            IRegionManager regionManager = null;

            if (parentView != null)
            {
                DependencyObject dependencyObject = parentView as DependencyObject;
                if (dependencyObject != null)
                {
                    regionManager = RegionManager.GetRegionManager(dependencyObject);
                    if (regionManager == null)
                    {
                        // Retrieve the parent and search from the parent
                        DependencyObject parent;
                        // The walk follows logical parents only; an element with no logical parent
                        // ends it, and the container fallback below applies.
                        while ((parent = LogicalTreeHelper.GetParent(dependencyObject)) != null)
                        {
                            dependencyObject = parent;
                            regionManager = RegionManager.GetRegionManager(dependencyObject);
                            if (regionManager != null) break;
                        }
                    }
                }
            }

            if (regionManager == null)
            {
                regionManager = container.Resolve<IRegionManager>();
            }

            return regionManager;
        }

        private static string GetIndentation(int level)
        {
            // Returns one tab per level, e.g. level 3 gives three tabs; zero or negative levels
            // give an empty string.
            string result = "";
            for (int i = 0; i < level; i++)
            {
                result += "\t";
            }
            return result;
        }

        /// <summary>
        /// One region host found in the logical tree: the control carrying the region name and
        /// whether it is an ItemsControl, which the dumps label as multi-view.
        /// </summary>
        private class RegionInfo
        {
            public DependencyObject dependencyObject;
            public bool canShowSeveralViews;
        }

        private void FindChildrenWithRegionManager(DependencyObject dependencyObject, Dictionary<string, RegionInfo> regionContainerByregionName)
        {
            // Collects region hosts below dependencyObject, keyed by region name. The walk does
            // not look inside a host, because regions under views placed in that host are reached
            // when the dumps recurse into those views. Dictionary.Add throws ArgumentException if
            // two hosts in the walked subtree share a name.
            if (dependencyObject == null)
            {
                return;
            }

            IEnumerable children = LogicalTreeHelper.GetChildren(dependencyObject);
            foreach (var child in children)
            {
                DependencyObject childDependencyObject = child as DependencyObject;
                if (childDependencyObject != null)
                {
                    // A child with no region name is searched further down. A region name value
                    // that is not a string is neither recorded nor descended into.
                    object regionNameAsObject = childDependencyObject.GetValue(RegionManager.RegionNameProperty);
                    if (regionNameAsObject != null)
                    {
                        string regionName = regionNameAsObject as string;
                        if (regionName != null)
                        {
                            RegionInfo regionInfo = new RegionInfo();
                            regionInfo.dependencyObject = childDependencyObject;
                            if (childDependencyObject is ItemsControl)
                            {
                                regionInfo.canShowSeveralViews = true;
                            }

                            regionContainerByregionName.Add(regionName, regionInfo);
                        }
                    }
                    else
                    {
                        FindChildrenWithRegionManager(childDependencyObject, regionContainerByregionName);
                    }
                }
            }
        }

        public void DumpChildView(object view, int level, Panel panel, Window shellWindow, StreamWriter streamWriter)
        {
            // Writes the regions under a live view as nested HTML lists and log lines, then each
            // view currently in each region, recursing into those views two levels deeper. Regions
            // come from the logical tree and views from the region manager the view resolves to. A
            // host that manager does not know is listed without views. When both panel and
            // shellWindow are given, each known region is also outlined on the overlay canvas.
            String indentationBase = GetIndentation(level);
            String indentationRegion = GetIndentation(level + 1);
            String indentationView = GetIndentation(level + 2);

            DependencyObject dependencyObject = view as DependencyObject;

            Dictionary<string, RegionInfo> regionContainerByregionName = new Dictionary<string, RegionInfo>();
            FindChildrenWithRegionManager(dependencyObject, regionContainerByregionName);

            // Resolved once per call, so every region found under this view is looked up in the
            // same manager.
            IRegionManager regionManager = GetRegionManagerFromView(view);

            // The opening list tag is written only when a first region is found, so a view without
            // regions emits no empty list.
            bool regionTag = false;
            foreach (var regionName in regionContainerByregionName.Keys)
            {
                RegionInfo regionInfo = regionContainerByregionName[regionName];
                if (regionInfo != null)
                {
                    if (!regionTag)
                    {
                        regionTag = true;
                        streamWriter.WriteLine("{0}<ul>", indentationBase);
                    }

                    if (regionInfo.canShowSeveralViews)
                    {
                        log.InfoFormat("{0}* Region: {1} (Multi-view)", indentationRegion, regionName);
                        streamWriter.WriteLine("{0}<li><strong>Region:</strong> {1} (Multi-view)</li>", indentationRegion, regionName);
                    }
                    else
                    {

                        log.InfoFormat("{0}* Region: {1}", indentationRegion, regionName);
                        streamWriter.WriteLine("{0}<li><strong>Region:</strong> {1}</li>", indentationRegion, regionName);
                    }

                    IRegion region;
                    if (regionManager.Regions.TryGetValue(regionName, out region))
                    {
                        if (panel != null && shellWindow != null)
                        {
                            // Dump window rendering
                            DependencyObject tagetRegionControl = regionInfo.dependencyObject;
                            FrameworkElement tagetRegionControlAsFrameworkElement = tagetRegionControl as FrameworkElement;
                            if (tagetRegionControlAsFrameworkElement != null)
                            {
                                try
                                {
                                    // TransformToAncestor gives the region's top-left corner in
                                    // shell window coordinates. It throws when the control is not
                                    // a visual descendant of that window; the catch writes that to
                                    // the debug output and skips only the outline.
                                    GeneralTransform generalTransform = tagetRegionControlAsFrameworkElement.TransformToAncestor(shellWindow);
                                    Point point;
                                    if (generalTransform.TryTransform(new Point(0, 0), out point))
                                    {
                                        var rectangle = new System.Windows.Controls.Border();
                                        rectangle.BorderThickness = new Thickness(2);
                                        rectangle.BorderBrush = Brushes.Red;
                                        rectangle.HorizontalAlignment = HorizontalAlignment.Left;
                                        rectangle.VerticalAlignment = VerticalAlignment.Top;
                                        // Each nesting level shrinks the outline by 4 and shifts
                                        // it by 2, so nested outlines stay visible inside their
                                        // parents. Example: a 300x200 region at (10,20) at level 2
                                        // gets a 292x192 border at (14,24), and its label sits at
                                        // (16,26), inside the 2-pixel border.
                                        rectangle.Width = tagetRegionControlAsFrameworkElement.ActualWidth - 4 * level;
                                        rectangle.Height = tagetRegionControlAsFrameworkElement.ActualHeight - 4 * level;
                                        rectangle.ClipToBounds = false;
                                        panel.Children.Add(rectangle);
                                        System.Windows.Controls.Canvas.SetLeft(rectangle, point.X + 2 * level);
                                        System.Windows.Controls.Canvas.SetTop(rectangle, point.Y + 2 * level);

                                        var textBlock = new System.Windows.Controls.TextBlock();
                                        textBlock.Foreground = Brushes.Red;
                                        textBlock.Background = Brushes.White;
                                        textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                                        textBlock.VerticalAlignment = VerticalAlignment.Top;
                                        textBlock.FontWeight = FontWeights.Bold;
                                        textBlock.FontSize = 9;
                                        textBlock.Text = regionName;
                                        textBlock.ClipToBounds = false;
                                        panel.Children.Add(textBlock);
                                        System.Windows.Controls.Canvas.SetLeft(textBlock, point.X + 2 * level + rectangle.BorderThickness.Left);
                                        System.Windows.Controls.Canvas.SetTop(textBlock, point.Y + 2 * level + rectangle.BorderThickness.Top);
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Debug.WriteLine(e);
                                }
                            }
                        }

                        bool viewTag = false;
                        foreach (var viewInRegion in region.Views)
                        {
                            var viewRegionType = viewInRegion.GetType();
                            string viewAsAString = null;

                            // The view name defaults to the class name. A view implementing an
                            // interface derived from IView is labeled with that interface. If an
                            // activator of this region has that interface as ViewType, its
                            // ViewName replaces the class name. With several such interfaces, the
                            // last one examined sets the label.
                            string viewName = viewRegionType.Name;

                            var interfaces = viewRegionType.GetInterfaces();
                            foreach (var ifaceType in interfaces)
                            {
                                if (ifaceType != typeof(IView) && typeof(IView).IsAssignableFrom(ifaceType))
                                {
                                    viewAsAString = ifaceType.Name;

                                    ViewActivator viewActivator = ViewsByRegionName[regionName].FirstOrDefault(va => va.ViewType == ifaceType);
                                    if (viewActivator != null)
                                    {
                                        viewName = viewActivator.ViewName;
                                    }
                                }
                            }

                            if (!viewTag)
                            {
                                viewTag = true;
                                streamWriter.WriteLine("{0}<ul>", indentationRegion);
                            }

                            log.InfoFormat("{0}* View: {1} ({2}) (Module: {3})", indentationView, viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name);
                            streamWriter.WriteLine("{0}<li><strong>View:</strong> {1} ({2}) (Module: {3})</li>", indentationView, viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name);

                            // Recursion uses level + 2 so the view's own regions indent beneath
                            // its list item.
                            DumpChildView(viewInRegion, level + 2, panel, shellWindow, streamWriter);
                        }
                        if (viewTag)
                        {
                            streamWriter.WriteLine("{0}</ul>", indentationRegion);
                        }
                    }
                }
            }

            if (regionTag)
            {
                streamWriter.WriteLine("{0}</ul>", indentationBase);
            }
        }

        public void DumpViewTreeToLog(bool displayUIOverlayRegion)
        {
            // The name carries the current time as a file time and is relative to the process's
            // current directory, so repeated calls normally write separate files.
            using (StreamWriter streamWriter = new StreamWriter(string.Format("DumpViewTree-{0}.htm", DateTime.Now.ToFileTime())))
            {
                streamWriter.WriteLine("<ul>");
                int level = 0;

                // Each tracked shell becomes a top-level Window item, labeled with its instance
                // name and its last IView-derived interface found. Its region tree is then written
                // by DumpChildView starting at level 0.
                foreach (var shellDescriptor in shellViewByInstantiateName)
                {
                    var viewRegionType = shellDescriptor.Value.GetType();
                    string viewAsAString = null;

                    string viewName = shellDescriptor.Key;

                    var interfaces = viewRegionType.GetInterfaces();
                    foreach (var ifaceType in interfaces)
                    {
                        if (ifaceType != typeof(IView) && typeof(IView).IsAssignableFrom(ifaceType))
                        {
                            viewAsAString = ifaceType.Name;
                        }
                    }

                    log.Info(string.Format("* Window: {0} ({1}) (Module: {2})", viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name));
                    streamWriter.WriteLine("<li><strong>Window:</strong> {0} ({1}) (Module: {2})</li>", viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name);

                    Window shellWindow = null;
                    Window overlayUiWindow = null;
                    Panel overlayUiContainer = null;

                    // Only shells that are Windows get an overlay: a borderless, transparent,
                    // topmost window with the shell's position and size, and a Canvas that
                    // DumpChildView draws outlines onto. It is shown after the dump, once all
                    // outlines are on the canvas, and nothing here closes it.
                    if (displayUIOverlayRegion)
                    {
                        shellWindow = shellDescriptor.Value as Window;
                        if (shellWindow != null)
                        {
                            overlayUiWindow = new WindowWithAdorner();
                            overlayUiWindow.Left = shellWindow.Left;
                            overlayUiWindow.Top = shellWindow.Top;
                            overlayUiWindow.Width = shellWindow.Width;
                            overlayUiWindow.Height = shellWindow.Height;
                            overlayUiWindow.Topmost = true;
                            overlayUiWindow.WindowStyle = WindowStyle.None;
                            overlayUiWindow.ResizeMode = ResizeMode.NoResize;
                            overlayUiWindow.AllowsTransparency = true;
                            overlayUiWindow.Background = Brushes.Transparent;
                            overlayUiWindow.ClipToBounds = false;
                            overlayUiContainer = new System.Windows.Controls.Canvas();
                            overlayUiContainer.ClipToBounds = false;
                            overlayUiWindow.Content = overlayUiContainer;
                        }
                    }

                    // overlayUiContainer and shellWindow are both null unless an overlay was
                    // built, which turns off drawing in DumpChildView for this shell.
                    DumpChildView(shellDescriptor.Value, level, overlayUiContainer, shellWindow, streamWriter);

                    if (overlayUiWindow != null)
                    {
                        overlayUiWindow.Show();
                    }
                }

                streamWriter.WriteLine("</ul>");
            }

            // After the live dump, a Yes answer writes the registration-based dump and then shuts
            // the application down.
            if (MessageBox.Show("Dump full tree view (restart is required)?", "Dump full tree view?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                DumpFullViewTreeToLog();

                Application.Current.Shutdown();
            }
        }

        private void DumpChild(object view, int level, StreamWriter streamWriter)
        {
            // Like DumpChildView but driven by registrations rather than live regions. For each
            // region host under the view, it lists that region's registered activators, creates
            // each one's view and recurses into it. It draws nothing and does no region manager
            // lookup, so the output reflects what is registered rather than what is displayed.
            String indentationBase = GetIndentation(level);
            String indentationRegion = GetIndentation(level + 1);
            String indentationView = GetIndentation(level + 2);

            DependencyObject dependencyObject = view as DependencyObject;

            Dictionary<string, RegionInfo> regionContainerByregionName = new Dictionary<string, RegionInfo>();
            FindChildrenWithRegionManager(dependencyObject, regionContainerByregionName);

            bool regionTag = false;
            foreach (var regionName in regionContainerByregionName.Keys)
            {
                RegionInfo regionInfo = regionContainerByregionName[regionName];
                if (regionInfo != null)
                {
                    if (!regionTag)
                    {
                        regionTag = true;
                        streamWriter.WriteLine("{0}<ul>", indentationBase);
                    }

                    if (regionInfo.canShowSeveralViews)
                    {
                        log.InfoFormat("{0}* Region: {1} (Multi-view)", indentationRegion, regionName);
                        streamWriter.WriteLine("{0}<li><strong>Region:</strong> {1} (Multi-view)</li>", indentationRegion, regionName);
                    }
                    else
                    {

                        log.InfoFormat("{0}* Region: {1}", indentationRegion, regionName);
                        streamWriter.WriteLine("{0}<li><strong>Region:</strong> {1}</li>", indentationRegion, regionName);
                    }

                    // A null result means no activators are registered for this host's region
                    // name, and the region is listed without a view sublist.
                    IList<ViewActivator> viewActivators = ViewsByRegionName.TryGetValue(regionName);
                    if (viewActivators != null)
                    {
                        bool viewTag = false;
                        foreach (var viewActivator in viewActivators)
                        {
                            var viewRegionType = viewActivator.ViewType;
                            try
                            {
                                object viewInRegion = null;
                                string viewName = viewActivator.ViewName;
                                string viewAsAString = null;
                                object viewInRegistrationInRegion = null;

                                // Without ViewType, the Callback result supplies both the instance
                                // and its type. The label is the first interface derived from
                                // IView, else the first interface whose name ends in View, else
                                // ??? below. With ViewType, the container resolves an instance and
                                // the label is the type's own name.
                                if (viewRegionType == null)
                                {
                                    if (viewActivator.Callback != null)
                                    {
                                        viewInRegistrationInRegion = viewActivator.Callback();
                                        if (viewInRegistrationInRegion != null)
                                        {
                                            viewRegionType = viewInRegistrationInRegion.GetType();

                                            var interfaces = viewRegionType.GetInterfaces();
                                            foreach (var ifaceType in interfaces)
                                            {
                                                if (ifaceType != typeof(IView) && typeof(IView).IsAssignableFrom(ifaceType))
                                                {
                                                    viewAsAString = ifaceType.Name;
                                                    break;
                                                }
                                            }
                                            if (viewAsAString == null)
                                            {
                                                foreach (var ifaceType in interfaces)
                                                {
                                                    if (ifaceType.Name.EndsWith("View"))
                                                    {
                                                        viewAsAString = ifaceType.Name;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    viewInRegion = container.Resolve(viewRegionType);
                                    viewAsAString = viewRegionType.Name;
                                }

                                if (viewAsAString == null)
                                {
                                    viewAsAString = "???";
                                }

                                if (!viewTag)
                                {
                                    viewTag = true;
                                    streamWriter.WriteLine("{0}<ul>", indentationRegion);
                                }

                                // When no type is known, because there is no ViewType and no
                                // Callback result, no line is written for the activator, though
                                // the opening sublist tag may already have been emitted.
                                if (viewRegionType != null)
                                {
                                    log.InfoFormat("{0}* View: {1} ({2}) (Module: {3})", indentationView, viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name);
                                    streamWriter.WriteLine("{0}<li><strong>View:</strong> {1} ({2}) (Module: {3})</li>", indentationView, viewName, viewAsAString ?? "??", viewRegionType.Assembly.GetName().Name);
                                }

                                // The Callback instance is used for recursion when present,
                                // otherwise the resolved one, each two levels deeper. An exception
                                // for one activator goes to the debug output and the loop moves
                                // on.
                                if (viewInRegistrationInRegion != null)
                                {
                                    DumpChild(viewInRegistrationInRegion, level + 2, streamWriter);
                                }
                                else if (viewInRegion != null)
                                {
                                    DumpChild(viewInRegion, level + 2, streamWriter);
                                }
                            }
                            catch (Exception e)
                            {
                                System.Diagnostics.Debug.WriteLine(e);
                            }
                        }
                        if (viewTag)
                        {
                            streamWriter.WriteLine("{0}</ul>", indentationRegion);
                        }
                    }
                }
            }

            if (regionTag)
            {
                streamWriter.WriteLine("{0}</ul>", indentationBase);
            }
        }

        private void DumpFullViewTreeToLog()
        {
            // Starts only from regions whose names begin with Root, ignoring case, and treats each
            // of their activators as a window. Each activator's ViewType is resolved from the
            // container and dumped through DumpChild at level 0. Any exception for one activator,
            // including one from resolving or naming its type, goes to the debug output, and the
            // loop continues.
            using (StreamWriter streamWriter = new StreamWriter(string.Format("DumpFullTreeView-{0}.htm", DateTime.Now.ToFileTime())))
            {
                streamWriter.WriteLine("<ul>");
                int level = 0;

                foreach (var region in ViewsByRegionName.Keys)
                {
                    if (region.StartsWith("Root", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var viewActivators = ViewsByRegionName.TryGetValue(region);
                        if (viewActivators != null)
                        {
                            foreach (var viewActivator in viewActivators)
                            {
                                var viewRegionType = viewActivator.ViewType;

                                try
                                {
                                    object viewInRegion = container.Resolve(viewRegionType);
                                    string viewName = viewActivator.ViewName;

                                    log.Info(string.Format("* Window: {0} ({1}) (Module: {2})", viewName, viewRegionType.Name ?? "??", viewRegionType.Assembly.GetName().Name));
                                    streamWriter.WriteLine("<li><strong>Window:</strong> {0} ({1}) (Module: {2})</li>", viewName, viewRegionType.Name ?? "??", viewRegionType.Assembly.GetName().Name);

                                    DumpChild(viewInRegion, level, streamWriter);
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Debug.WriteLine(e);
                                }
                            }
                        }
                    }
                }

                streamWriter.WriteLine("</ul>");
            }
        }
    }
}
