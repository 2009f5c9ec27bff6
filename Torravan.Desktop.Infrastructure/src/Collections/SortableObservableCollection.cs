using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torravan.Desktop.Infrastructure.Collections
{
    /// <summary>
    /// Observable collection that can be put in order; each item that changes place is reported
    /// as a Move. Items that compare equal keep their order.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort()
        {
            Sort(Comparer<T>.Default);
        }

        public void Sort(IComparer<T> comparer)
        {
            List<T> sorted = this.OrderBy(item => item, comparer).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int index = ((List<T>)Items).IndexOf(sorted[i], i);
                if (index != i)
                {
                    Move(index, i);
                }
            }
        }
    }
}
