/*
 * Declares thin subclasses of the tab, menu and context menu controls, plus a TabControl variant
 * that can report an empty measured size. It also adds a region adapter for the Composite library
 * that binds an ItemsControl to a region in which every view is active. The adapter moves any
 * items already declared in the control into the region, then uses the region's views as the
 * control's items source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class SortableTabControl : TabControlEx
    {
        public SortableTabControl()
        {
        }
    }

    /// <summary>
    /// Special TabControl that applies the Size of the TabControl only if its children has no DesiredSize
    /// </summary>
    public class SortableTabControlChildrenDesiredSize : SortableTabControl
    {
        public SortableTabControlChildrenDesiredSize()
        {
            // By default, the size measured by the base class is returned unchanged.
            ApplyChildrenDesiredSize = true;
        }


        public bool ApplyChildrenDesiredSize { get; set; }

        /// <summary>
        /// When ApplyChildrenDesiredSize is false, the children are still measured by the base
        /// call, but the control reports Size.Empty to its parent.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size outputSize = base.MeasureOverride(availableSize);

            if (!ApplyChildrenDesiredSize)
            {
                outputSize = Size.Empty;
            }

            return outputSize;
        }
    }

	public class SortableContextMenu : ContextMenu
	{
		public SortableContextMenu() : base() { }
	}

	public class SortableMenuItem : MenuItem
	{
		public SortableMenuItem() : base() { }
	}

    public class SortableItemsControlRegionAdapter : Microsoft.Practices.Composite.Wpf.Regions.RegionAdapterBase<System.Windows.Controls.ItemsControl>
    {
        protected override void Adapt(Microsoft.Practices.Composite.Regions.IRegion region, System.Windows.Controls.ItemsControl regionTarget)
        {
            // An items source, whether set directly or through a binding, would compete with the
            // region's views, so adapting is refused.
            if (regionTarget.ItemsSource != null || System.Windows.Data.BindingOperations.GetBinding(regionTarget, System.Windows.Controls.ItemsControl.ItemsSourceProperty) != null)
            {
                throw new System.InvalidOperationException("ItemsControlHasItemsSourceException");
            }

            // Declared items are copied into the region in order and then cleared, because WPF
            // refuses to set ItemsSource while Items holds entries.
            if (regionTarget.Items.Count > 0)
            {
                foreach (object item in regionTarget.Items)
                {
                    region.Add(item);
                }
                regionTarget.Items.Clear();
            }

            regionTarget.ItemsSource = region.Views;
        }

        protected override Microsoft.Practices.Composite.Regions.IRegion CreateRegion()
        {
            return new AllSortableActiveRegion();
        }
    }

    /// <summary>
    /// Views is created lazily with a filter that accepts every item, and ActiveViews returns that
    /// same collection, so every added view counts as active; deactivating throws.
    /// </summary>
    public class AllSortableActiveRegion : Microsoft.Practices.Composite.Wpf.Regions.Region
    {
		private Microsoft.Practices.Composite.Regions.IViewsCollection _views;
		public override Microsoft.Practices.Composite.Regions.IViewsCollection Views
		{
			get
			{
				if (_views == null)
				{
					_views = new SortableViewsCollection(this.ItemMetadataCollection, x => true);
				}
				return _views;
			}
		}

		public override Microsoft.Practices.Composite.Regions.IViewsCollection ActiveViews
		{
			get { return this.Views; }
		}

		public override void Deactivate(object view)
		{
			throw new System.InvalidOperationException("DeactiveNotPossibleException");
		}
    }
}
