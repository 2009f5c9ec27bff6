using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// The views of a region by ascending SortIndex, views that are no ISortableItem last, each in
    /// the order they were added. Any change, a SortIndex change included, is reported as a Reset.
    /// </summary>
    public class SortableViewsCollection : ViewsCollection, IViewsCollection
    {
        public SortableViewsCollection(ObservableCollection<ItemMetadata> list, Predicate<ItemMetadata> filter)
            : base(list, filter)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (INotifyPropertyChanged item in e.NewItems.OfType<INotifyPropertyChanged>()) item.PropertyChanged += Item_PropertyChanged;
            if (e.OldItems != null)
                foreach (INotifyPropertyChanged item in e.OldItems.OfType<INotifyPropertyChanged>()) item.PropertyChanged -= Item_PropertyChanged;
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SortIndex") ManualSort();
        }

        /// <summary>
        /// Has the views read again in order, e.g. after sort indexes were given without notice.
        /// </summary>
        public void ManualSort()
        {
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public new IEnumerator<object> GetEnumerator()
        {
            var views = new List<object>();
            using (IEnumerator<object> unsorted = base.GetEnumerator())
                while (unsorted.MoveNext()) views.Add(unsorted.Current);
            return views.OrderBy(view => view is ISortableItem ? ((ISortableItem)view).SortIndex : int.MaxValue).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
