/*
 * Attached property that, set true on a TreeViewItem, scrolls that item into view each time it
 * becomes selected. Changing the property hooks or unhooks a Selected handler, and the handler
 * calls BringIntoView on the selected item.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.StandardResponse
{
    public static class TreeViewItemBehavior
    {
        /// <summary>
        /// Defaults to false. The change callback runs only when the value actually changes, so
        /// setting true twice does not attach the handler twice.
        /// </summary>
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(TreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var item = depObj as TreeViewItem;
            // Set on anything other than a TreeViewItem, the property has no effect.
            if (item == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
                item.Selected += OnTreeViewItemSelected;
            else
                item.Selected -= OnTreeViewItemSelected;
        }

        static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Only react to the Selected event raised by the TreeViewItem
            // whose IsSelected property was modified.  Ignore all ancestors
            // who are merely reporting that a descendant's Selected fired.
            if (!ReferenceEquals(sender, e.OriginalSource))
                return;

            // Once sender equals the original source, tvi is the item whose own selection changed.
            TreeViewItem tvi = e.OriginalSource as TreeViewItem;
            if (tvi != null)
                tvi.BringIntoView();
        }
    }
}
