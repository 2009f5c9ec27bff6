/*
 * A separator that can be ordered by SortIndex among the other items of its menu. SetSortIndex
 * stores the new index and raises PropertyChanged for "SortIndex", and a SortableViewsCollection
 * holding the separator answers that by re-reading its views in order.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.Separator
{
    /// <summary>
    /// A separator line placed in its menu by its sort index.
    /// </summary>
    public class SeparatorMenuItem : System.Windows.Controls.Separator, ISeparatorMenuItem, ISortableItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Until SetSortIndex is called, the separator sorts at 500, after items with lower indexes
        /// and before items with higher ones.
        /// </summary>
        private int sortIndex = 500;

        public int SortIndex
        {
            get { return sortIndex; }
        }

        public void SetSortIndex(int iSortIndex)
        {
            sortIndex = iSortIndex;
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs("SortIndex"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
