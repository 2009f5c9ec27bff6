/*
 * Provides an ItemsControl whose item containers are SectionItem, and a Composite WPF region
 * adapter that lets a region use such a control as its host. The adapter creates an
 * AllActiveRegion and mirrors additions to and removals from the region's active views into the
 * control's Items collection.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Composite.Regions;
using System.Collections.Specialized;


namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Adds no members beyond a parameterless constructor. It serves as the base class of
    /// SectionControl.
    /// </summary>
    public class SortableItemsControl : System.Windows.Controls.ItemsControl
    {
        public SortableItemsControl()
        {
        }
    }

    /// <summary>
    /// Tells designers and tools that ItemContainerStyle targets SectionItem.
    /// </summary>
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(SectionItem))]
    public class SectionControl : SortableItemsControl
    {
        static SectionControl()
        {
        }

        public SectionControl()
        {
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SectionItem();
        }

        /// <summary>
        /// A SectionItem item is used directly as its own container. Any other item is wrapped in a
        /// new SectionItem.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SectionItem;
        }
    }

    public class SectionControlRegionAdapter : RegionAdapterBase<SectionControl>
    {
        public SectionControlRegionAdapter()
        {
        }

        protected override void Adapt(IRegion region, SectionControl sectionControl)
        {
            // Only Add and Remove are handled. Other actions such as Reset or Replace leave Items
            // unchanged.
            region.ActiveViews.CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Each view in the region must be a SectionItem, since the foreach cast
                        // throws InvalidCastException for any other type.
                        foreach (SectionItem item in e.NewItems)
                            sectionControl.Items.Add(item);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (SectionItem item in e.OldItems)
                            sectionControl.Items.Remove(item);
                        break;
                }
            };
        }

        /// <summary>
        /// AllActiveRegion treats every view added to the region as active, so each one reaches
        /// ActiveViews and is mirrored into the control.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

    }
}
