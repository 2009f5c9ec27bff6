using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Collections.ObjectModel;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Infrastructure.ViewManager
{
    /// <summary>
    /// Contract for placing, activating, removing and listing views in named regions. Views are
    /// created from registered ViewActivator entries, and regions are resolved against a parent
    /// view, so the same region name can exist under several parents.
    /// </summary>
    public interface IViewManager
    {
        #region ViewManager's Properties, Methods and Events

        /// <summary>
        /// Gets the view activators for specified region.
        /// </summary>
        IDictionary<string, ObservableCollection<ViewActivator>> ViewsByRegionName { get; }

        /// <summary>
        /// Registers activators under a region name so that later InstantiateViewsInRegion and
        /// InstantiateDynamicViewInRegion calls on that region can build views from them.
        /// </summary>
        void AddViewsToRegion(string regionName, IList<ViewActivator> viewActivators);

        /// <summary>
        /// Instantiates the shell views specified region.
        /// </summary>
        /// <param name="regionName">Name of the region.</param>
        /// <param name="activatorShellViewName">Name of the activator shell view.</param>
        /// <param name="instantiateShellViewName">Name of the instantiate shell view.</param>
        /// <param name="context">The context.</param>
        InstantiatedView InstantiateShell(string regionName, string activatorShellViewName, string instantiateShellViewName, object context);
        /// <summary>
        /// Takes the same instantiated name that was passed to InstantiateShell, not the activator
        /// name, because one activator can produce several shells under different names.
        /// </summary>
        void RemoveShell(string instantiateShellViewName);

        /// <summary>
        /// Instantiates the static shell views specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region.</param>
        InstantiatedViews InstantiateViewsInRegion(object parentView, string regionName);

        /// <summary>
        /// Instantiates the static shell views specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region.</param>
        /// <param name="context">The context.</param>
        InstantiatedViews InstantiateViewsInRegion(object parentView, string regionName, object context);

        /// <summary>
        /// Overload without a context argument. The activator name picks the registration, and the
        /// instantiate name identifies this particular instance for the later Get, Activate and
        /// Remove calls.
        /// </summary>
        InstantiatedView InstantiateDynamicViewInRegion(object parentView, string regionName, string viewActivatorName, string instantiateViewName);

        /// <summary>
        /// Instantiates the dynamic shell specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region.</param>
        /// <param name="viewActivatorName">Name of the view activator.</param>
        /// <param name="instantiateViewName">Name of the instantiate view.</param>
        /// <param name="context">The context.</param>
        InstantiatedView InstantiateDynamicViewInRegion(object parentView, string regionName, string viewActivatorName, string instantiateViewName, object context);

        /// <summary>
        /// Removes all shell views from specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region.</param>
        void RemoveAllViewsInRegion(object parentView, string regionName);

        /// <summary>
        /// Removes the specified shell view from region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region name.</param>
        /// <param name="instantiateViewName">Name of the instantiate view.</param>
        void RemoveViewInRegion(object parentView, string regionName, string instantiateViewName);

        /// <summary>
        /// Gets all shell views in specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region.</param>
        object[] GetAllViewsInRegion(object parentView, string regionName);

        /// <summary>
        /// Searches shells only, across every region, rather than the views of a single parent and
        /// region pair.
        /// </summary>
        object[] GetAllShellViews(string filterName);

        /// <summary>
        /// Gets the specified shell view in specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region name.</param>
        /// <param name="instantiateViewName">Name of the instantiate view.</param>
        object GetViewInRegion(object parentView, string regionName, string instantiateViewName);

        /// <summary>
        /// Activates the specified shell view in specified region.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="regionName">Name of the region name.</param>
        /// <param name="instantiateViewName">Name of the instantiate view.</param>
        /// <returns>The activated view if it was previously instantiated or NULL if nothing is to activate.</returns>
        object ActivateViewInRegion(object parentView, string regionName, string instantiateViewName, bool fallbackToFirst);
        /// <summary>
        /// Overload without fallbackToFirst. Callers that need the first view activated when the
        /// named one is absent must use the four-argument form.
        /// </summary>
        object ActivateViewInRegion(object parentView, string regionName, string instantiateViewName);
        /// <summary>
        /// Counterpart of ActivateViewInRegion. Its object return mirrors the activate call, which
        /// per its documentation yields null when there is nothing to act on.
        /// </summary>
        object DeactivateViewInRegion(object parentView, string regionName, string instantiateViewName);

        /// <summary>
        /// Sets the region manager for control.
        /// </summary>
        /// <param name="parentView">The parent view.</param>
        /// <param name="target">The target.</param>
        void SetRegionManagerForControl(object parentView, DependencyObject target);

        /// <summary>
        /// Unsets the region manager for control.
        /// </summary>
        /// <param name="target">The target.</param>
        void UnsetRegionManagerForControl(DependencyObject target);

        /// <summary>
        /// Dumps the view tree to log.
        /// </summary>
        void DumpViewTreeToLog(bool displayUIOverlayRegion);

        /// <summary>
        /// If a view is in more than one region, retrieves
        /// all the active views in the region manager for a region.
        /// </summary>
        IViewsCollection GetActiveViewsInRegion(object parentView, string regionName);
        #endregion
    }

    /// <summary>
    /// Supplies configured positions for views so regions can sort them. Each query carries a
    /// default that applies when no order is configured for that view.
    /// </summary>
    public interface IViewOrderManager
    {
        /// <summary>
        /// Gets the order of the given view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="defaultOrder">The default order.</param>
        int GetViewOrder(DependencyObject view, int defaultOrder);

        /// <summary>
        /// String form of the lookup, for use when only the region and view names are known and no
        /// view object exists yet.
        /// </summary>
        int GetViewOrder(string regionName, string viewName, int defaultOrder);

        /// <summary>
        /// Returns the order of the given view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="defaultOrder">The default order.</param>
        int GetActivateOrder(DependencyObject view, int defaultOrder);

        /// <summary>
        /// Activation order is kept apart from display order, so a view can appear in one position
        /// and be activated in another.
        /// </summary>
        int GetActivateOrder(string regionName, string viewName, int defaultOrder);
    }
}
