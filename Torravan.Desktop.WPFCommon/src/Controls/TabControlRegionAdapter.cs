using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;
using System.Windows.Data;
using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Tab Control Region Adapter for CompositeUI regions
    /// </summary>
    public class TabControlRegionAdapter : RegionAdapterBase<TabControl>
    {
        private IViewOrderManager viewOrderManager = null;

        /// <summary>
        /// Ctor
        /// </summary>
        public TabControlRegionAdapter()
        {
        }

        /// <summary>
        /// Adapts the tab control as WPF region.
        /// </summary>
        /// <param name="region">A new <see cref="Region"/> to be attached to the tab control.</param>
        /// <param name="regionTarget">ItemsControl object to be adapted.</param>
        protected override void Adapt(IRegion region, TabControl regionTarget)
        {
            // The TabControl link is set only when the region is the sortable kind that
            // CreateRegion returns.
            SortableTabControlActiveRegion sortableTabControlActiveRegion = region as SortableTabControlActiveRegion;
            if (sortableTabControlActiveRegion != null)
            {
                sortableTabControlActiveRegion.TabControl = regionTarget;
            }

            // Exception added to check that the ItemsSourceProperty of regionTarget is not set, 
            // because it will be overwritten at the end of this method
            if (
                regionTarget.ItemsSource != null ||
                BindingOperations.GetBinding(regionTarget, ItemsControl.ItemsSourceProperty) != null)
            {
                // The check runs first, because ItemsSource is replaced at the end and an existing
                // source or binding would be lost.
                throw new InvalidOperationException("ItemsControlHasItemsSourceException");
            }

            // some of the items can be already added in the tab collection.
            if (regionTarget.Items.Count > 0)
            {
                // Items declared in XAML are moved into the region so they still show once
                // ItemsSource replaces Items.
                foreach (var old in regionTarget.Items)
                {
                    region.Add(old);     // Moving items from the Items collection into the collection of Views
                }
                // Items must be emptied before ItemsSource is set, since WPF throws if Items holds
                // entries when ItemsSource is assigned.
                regionTarget.Items.Clear();      // removes those items from the Items collection
            }

            regionTarget.ItemsSource = region.Views;       // Binding the TabControl with the collection of views
                                                           // from the region instance
        }

        /// <summary>
        /// When implemented in a derived class, creates a new instance of <see cref="IRegion"/> used by the derived adapter.
        /// </summary>
        /// <returns>A new instance of <see cref="IRegion"/>.</returns>
        protected override IRegion CreateRegion()
        {
            return new SortableTabControlActiveRegion();
        }
    }

    /// <summary>
    /// A Sortable Tab Control Region for view activation
    /// </summary>
    public class SortableTabControlActiveRegion : AllSortableActiveRegion
    {
        /// <summary>
        /// Gets or sets a tab control
        /// </summary>
        public TabControl TabControl { get; set; }

        /// <summary>
        /// Activates a specified view
        /// </summary>
        /// <param name="view">A specified view</param>
        public override void Activate(object view)
        {
            if (TabControl != null)
            {
                // Reselecting the same item would raise no change, so the selection is cleared and
                // set again to force a SelectionChanged.
                if (TabControl.SelectedItem != view)
                {
                    TabControl.SelectedItem = view;
                }
                else
                {
                    TabControl.SelectedItem = null;
                    TabControl.SelectedItem = view;
                }
            }
            // The base activation runs even with no TabControl attached, so the region state still
            // updates.
            base.Activate(view);
        }
    }
}
