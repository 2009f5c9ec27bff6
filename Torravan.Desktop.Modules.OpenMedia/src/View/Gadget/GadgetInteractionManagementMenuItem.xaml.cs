/*
 * Menu item that acts as a host for other views registered under the
 * GadgetInteractionManagementMenuItemsRegion region of the view manager. Create reveals the inner
 * menu item when that region has registrations, and fills it from the region while it is visible.
 * Destroy removes those views and clears the items, but only if items were set. Size changes force
 * a layout pass and reapply the default style of each child item.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.Gadget
{
    /// <summary>
    /// Interaction logic for GadgetInteractionManagementMenuItem.xaml
    /// </summary>
    public partial class GadgetInteractionManagementMenuItem : MenuItem, IGadgetInteractionManagementMenuItem
    {
        private readonly IViewManager viewManager;
        public GadgetInteractionManagementMenuItem(IViewManager viewManager)
        {
            this.viewManager = viewManager;
            InitializeComponent();
        }

        public object Context { get; set; }

        #region IView Members

        public void Create()
        {

            // Having any registration under the region name is what makes the inner item visible.
            // Without it, the item keeps whatever visibility the markup gave it.
            if (viewManager.ViewsByRegionName.ContainsKey("GadgetInteractionManagementMenuItemsRegion"))
            {
                MyInteractionManagementMenuItem.Visibility = Visibility.Visible;
            }

            // Views are instantiated whenever the item is visible, whether it was made visible
            // just now or was visible already.
            if (MyInteractionManagementMenuItem.Visibility.Equals(Visibility.Visible))
            {
                viewManager.InstantiateViewsInRegion(this, @"GadgetInteractionManagementMenuItemsRegion");
            }
        }

        public void Destroy()
        {
            // When ItemsSource is null there is nothing to tear down, so Destroy does nothing.
            if (MyInteractionManagementMenuItem.ItemsSource != null)
            {
                if (MyInteractionManagementMenuItem.Visibility.Equals(Visibility.Visible))
                {
                    viewManager.RemoveAllViewsInRegion(this, @"GadgetInteractionManagementMenuItemsRegion");
                }
                // ItemsSource is cleared even when the item is hidden and no region views were
                // removed.
                MyInteractionManagementMenuItem.ItemsSource = null;
            }
        }

        #endregion

        /// <summary>
        /// Default position 620, after the 600 and 610 entries of the sibling gadget menu items.
        /// </summary>
        private int sortIndex = 620;

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            OnPropertyChanged(@"SortIndex");
        }

        public int SortIndex
        {
            get { return sortIndex; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first keeps the null check and the invocation on the same
            // delegate.
            PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        private void MyInteractionManagementMenuItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var itemsControl = sender as MenuItem;
            if (itemsControl != null)
            {
                itemsControl.UpdateLayout();
                if (itemsControl.Items != null)
                {
                    // Every child must be a MenuItem, because the foreach casts each item.
                    // UpdateLayout runs first so the restyle applies to the measured children.
                    foreach (MenuItem item in itemsControl.Items)
                    {
                        item.UpdateDefaultStyle();
                    }
                }
            }
        }
    }
}
