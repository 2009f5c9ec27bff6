/*
 * Replaces the collection's change notifications with two DispatchEvent objects. Subscribing to
 * CollectionChanged or PropertyChanged registers the handler with the matching object, and every
 * notification the base class raises is passed to that object's Fire instead of the base events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;

namespace Torravan.Desktop.Infrastructure.Collections
{
    public class DispatchedObservableCollection<Titem> : ObservableCollection<Titem>
    {
        private DispatchEvent collectionChanged = new DispatchEvent();
        private DispatchEvent propertyChanged = new DispatchEvent();
        public DispatchedObservableCollection()
        {

        }
        public DispatchedObservableCollection(IEnumerable<Titem> collection)
            : base(collection)
        {

        }
        public DispatchedObservableCollection(List<Titem> list)
            : base(list)
        {

        }
        public DispatchedObservableCollection(Dispatcher dispatcher)
        {
        }
        /// <summary>
        /// Base OnCollectionChanged is not called, so handlers reach the event only through
        /// collectionChanged.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            collectionChanged.Fire(this, e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            propertyChanged.Fire(this, e);
        }

        public override event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { collectionChanged.Add(value); }
            remove { collectionChanged.Remove(value); }
        }

        /// <summary>
        /// ObservableCollection exposes INotifyPropertyChanged.PropertyChanged by forwarding to
        /// this protected event, so interface subscribers also land in propertyChanged.
        /// </summary>
        protected override event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged.Add(value); }
            remove { propertyChanged.Remove(value); }
        }
    }
}
