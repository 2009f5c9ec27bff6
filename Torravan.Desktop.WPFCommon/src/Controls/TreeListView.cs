using System.Windows.Controls;


namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// TreeListView
    /// </summary>
    public class TreeListView : TreeView
    {
        /// <summary>
        /// The view (a GridView) whose columns the template's header row and the item rows show
        /// </summary>
        public static readonly System.Windows.DependencyProperty ViewProperty =
            System.Windows.DependencyProperty.Register("View", typeof(ViewBase), typeof(TreeListView));

        /// <summary>
        /// View
        /// </summary>
        public ViewBase View
        {
            get { return (ViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// Get Container For Item Override
        /// </summary>
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a TreeListViewItem, so Level works at all depths.
            return new TreeListViewItem();
        }

        /// <summary>
        /// Is Item it's Own Container Override
        /// </summary>
        protected override bool  IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }

    /// <summary>
    /// TreeListView
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
        private int _level = -1;

        /// <summary>
        /// Give a Level
        /// </summary>
        public int Level
        {
            get
            {
                // The value -1 marks an uncomputed level, which is then cached; a container moved
                // to another parent keeps its old level.
                if (_level == -1)
                {
                    var parent = ItemsControlFromItemContainer(this) as TreeListViewItem;
                    // Root items are level 0, and each nested level adds 1, so a grandchild is
                    // level 2.
                    _level = ((parent != null) ? parent.Level +1 : 0);
                }
                return _level;
            }
        }

        /// <summary>
        /// Get Container For Item Override
        /// </summary>
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            // Nested items get TreeListViewItem containers too, which keeps the parent chain
            // usable for Level.
            return new TreeListViewItem();
        }

        /// <summary>
        /// Is Item it's Own Container Override
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
