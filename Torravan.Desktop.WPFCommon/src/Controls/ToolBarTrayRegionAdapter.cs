/*
 * Puts each toolbar that becomes active in the region into a ToolBarTray at a sorted position and
 * removes it when it is no longer active. Adapt subscribes to the region's ActiveViews change
 * notifications. CreateRegion supplies an AllActiveRegion, so views added to the region become
 * active and reach the handler. A new toolbar is placed by its positive view order from
 * IViewOrderManager, or otherwise by a SortIndex property read through reflection. All toolbars
 * are then laid out on band 0 in collection order.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Reflection;
using System;
using System.Windows;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Toolbar tray Region Adapter for CompositeUI regions
    /// </summary>
    public class ToolBarTrayRegionAdapter : RegionAdapterBase<ToolBarTray>
    {
        /// <summary>
        /// Resolved from the shared container on the first Add notification and reused for the
        /// adapter's lifetime.
        /// </summary>
        private IViewOrderManager viewOrderManager = null;

        /// <summary>
        /// Ctor
        /// </summary>
        public ToolBarTrayRegionAdapter()
        {
        }

        /// <summary>
        /// Adapts the toolbar tray as WPF region.
        /// </summary>
        /// <param name="region">A new <see cref="Region"/>.</param>
        /// <param name="toolBarTray">ToolBarTray object to be adapted.</param>
        protected override void Adapt(IRegion region, ToolBarTray toolBarTray)
        {
            ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged +=
                (sender, e) =>
                {
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:

                            if (viewOrderManager == null)
                            {
                                viewOrderManager = ContainerAccessPoint.Container.Resolve<IViewOrderManager>();
                            }

                            // The foreach casts each new item to ToolBar, so every view activated
                            // in this region must be a ToolBar or the cast throws.
                            foreach (ToolBar newItem in e.NewItems)
                            {
                                int toolBarInteger = 0;
                                bool isToolBarIntegerSet = false;


                                // An empty tray skips both sorting passes, and the toolbar is
                                // simply appended.
                                if (toolBarTray.ToolBars.Count > 0)        
                                {
                                    bool IsInserted = true;
                                    if (newItem != null)
                                    {
                                        int viewOrderNum = viewOrderManager.GetViewOrder(newItem, 0);
                                        // A positive view order selects this pass and clears
                                        // IsInserted, so the SortIndex pass is skipped and the
                                        // toolbar is appended when no later position is found.
                                        // Example: with existing orders 2 and 5 and a new order of
                                        // 3, the first larger order is 5 at index 1, giving 2, 3,
                                        // 5.
                                        if (viewOrderNum > 0)
                                        {
                                            IsInserted = false;
                                            for (int i = 0; i < toolBarTray.ToolBars.Count; i++)            // сортируем по второму хинту (позиции на тулбаре)
                                            {
                                                var itm = toolBarTray.ToolBars[i];
                                                if (itm != null)
                                                {
                                                    int itemViewOrderNum = viewOrderManager.GetViewOrder(itm, 0);
                                                    // Because the test is strict, a toolbar with an
                                                    // equal order goes after the existing one. Existing
                                                    // toolbars with order 0 or less never exceed a
                                                    // positive value, so they are passed over.
                                                    if (viewOrderNum < itemViewOrderNum)
                                                    {
                                                        toolBarInteger = i;
                                                        isToolBarIntegerSet = true;
                                                        break;
                                                    }
                                                }
                                           }
                                        }
                                    }

                                    if (IsInserted && !isToolBarIntegerSet)
                                        {
                                        // Reached when the view order is 0 or less. A null or
                                        // non-int SortIndex counts as 0 through the int? cast, and
                                        // a toolbar without the property skips this pass and is
                                        // appended.
                                        PropertyInfo pinfo = newItem.GetType().GetProperty("SortIndex"); //сортируем по свойству SortIndex
                                        if (pinfo != null)
                                            {
                                            int sortIndex = (pinfo.GetValue(newItem, null) as int?).GetValueOrDefault();
                                            for (int i = 0; i < toolBarTray.ToolBars.Count; i++)
                                            {
                                                var itm = toolBarTray.ToolBars[i];
                                                var pinfoItem = itm.GetType().GetProperty("SortIndex");
                                                // Existing toolbars without a SortIndex property are
                                                // passed over, and the new toolbar goes before the
                                                // first one whose value is strictly larger.
                                                if (pinfoItem != null)
                                                {
                                                    int itemSortIndex = (pinfoItem.GetValue(itm, null) as int?).GetValueOrDefault();
                                                    if (sortIndex < itemSortIndex)
                                                    {
                                                        toolBarInteger = i;
                                                        isToolBarIntegerSet = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!isToolBarIntegerSet)
                                {
                                    toolBarTray.ToolBars.Add(newItem);
                                }
                                else
                                {
                                    toolBarTray.ToolBars.Insert(toolBarInteger, newItem);
                                }

                                // Every toolbar, including the one just placed, is set to band 0
                                // with BandIndex equal to its position, so the tray shows them in
                                // one row in collection order.
                                for (int i = 0; i < toolBarTray.ToolBars.Count; i++)
                                {
                                    toolBarTray.ToolBars[i].Band = 0;
                                    toolBarTray.ToolBars[i].BandIndex = i;
                                }
                            }
                            break;
                        // Only Add and Remove are handled; other change actions leave the tray
                        // unchanged. Removal does not renumber BandIndex for the toolbars that
                        // remain.
                        case NotifyCollectionChangedAction.Remove:
                            foreach (ToolBar oldItem in e.OldItems)
                            {
                                toolBarTray.ToolBars.Remove(oldItem);
                            }
                            break;
                    }
                };
              }

        /// <summary>
        /// When implemented in a derived class, creates a new instance of <see cref="IRegion"/> used by the derived adapter.
        /// </summary>
        /// <returns>A new instance of <see cref="IRegion"/>.</returns>
        protected override IRegion CreateRegion()
        {
            // AllActiveRegion treats every added view as active, and that is what raises the Add
            // notifications handled in Adapt.
            return new AllActiveRegion();
        }
    }
}
