/*
 * Thread-shared dictionary that tells subscribers which pair changed. Every write builds its event
 * arguments from the values it sees inside the lock, so the reported old value is the one actually
 * replaced. The pair-based members forward to the key-based ones and raise the same events. Reads
 * of a single value take the same lock as the writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Torravan.Desktop.Infrastructure.Collections
{
    /// <summary>
    /// Dictionary that reports changes: Add, Replace (of a different value) and Remove carry the KeyValuePair, Clear a
    /// Reset. Changes are made under SyncRoot, and reported after it is released.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection, INotifyCollectionChanged
    {
        /// <summary>
        /// Keys, Values and the enumerator hand out this dictionary's own views, so they reflect
        /// later writes.
        /// </summary>
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        private readonly object syncRoot = new object();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TValue this[TKey key]
        {
            get { lock (syncRoot) return dictionary[key]; }
            set
            {
                NotifyCollectionChangedEventArgs e;
                lock (syncRoot)
                {
                    TValue old;
                    // One lookup both reads the old value and tells an add from a replace.
                    bool held = dictionary.TryGetValue(key, out old);
                    // An unchanged value is no change: its readers (a view writing back what it was told) hear of it no more.
                    if (held && EqualityComparer<TValue>.Default.Equals(old, value)) return;
                    var item = new KeyValuePair<TKey, TValue>(key, value);
                    // Example: with "a" mapped to 1, setting it to 2 reports Replace with new item
                    // ("a", 2) and old item ("a", 1). Setting it to 2 again returns before any
                    // event.
                    e = held
                        ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, new KeyValuePair<TKey, TValue>(key, old))
                        : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item);
                    dictionary[key] = value;
                }
                OnCollectionChanged(e);
            }
        }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key makes Dictionary.Add throw inside the lock, before any event is
            // raised.
            lock (syncRoot) dictionary.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public bool Remove(TKey key)
        {
            TValue old;
            lock (syncRoot)
            {
                // A missing key returns false without an event; the old value is kept for the
                // Remove arguments.
                if (!dictionary.TryGetValue(key, out old)) return false;
                dictionary.Remove(key);
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, old)));
            return true;
        }

        public void Clear()
        {
            lock (syncRoot) dictionary.Clear();
            // Reset is raised even when the dictionary was already empty.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) { lock (syncRoot) return dictionary.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { lock (syncRoot) return dictionary.TryGetValue(key, out value); }
        public ICollection<TKey> Keys { get { return dictionary.Keys; } }
        public ICollection<TValue> Values { get { return dictionary.Values; } }
        public int Count { get { return dictionary.Count; } }
        public bool IsReadOnly { get { return false; } }
        /// <summary>
        /// Callers may lock on this object to keep writers out across several calls, for example
        /// while enumerating.
        /// </summary>
        public object SyncRoot { get { return syncRoot; } }
        public bool IsSynchronized { get { return false; } }

        public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        public bool Contains(KeyValuePair<TKey, TValue> item) { lock (syncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item); }
        /// <summary>
        /// Contains compares the value with the default comparer, so a pair whose value differs
        /// removes nothing and returns false.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) { return Contains(item) && Remove(item.Key); }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { lock (syncRoot) ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex); }
        void ICollection.CopyTo(Array array, int index) { lock (syncRoot) ((ICollection)dictionary).CopyTo(array, index); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return dictionary.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Copying the delegate first keeps an unsubscribe between the test and the call from
            // making it null.
            var handler = CollectionChanged;
            if (handler != null) handler(this, e);
        }
    }
}
