/*
 * Keeps a multimap that remembers insertion order. Each stored entry is an OrderedValue carrying
 * its key, its value and an Order number taken from a rising counter, and entries whose keys fall
 * into the same Hashtable slot are held together in a List. The Hashtable groups string keys
 * case-insensitively, and KeyComparer then decides which entries in a slot actually match a key,
 * so reads, Set and Remove all find the slot first and filter it second. Keys, Values,
 * enumeration, CopyTo and serialization rebuild a flat array sorted by Order, so they yield
 * entries in the order they were added or last replaced. A nested enumerator walks such snapshots,
 * and the wrapper returned by Synchronized forwards calls to another instance while holding its
 * SyncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Security.Permissions;
using OrderedValue = Torravan.Platform.Commons.Collections.Internal.OrderedKeyValue;

namespace Torravan.Platform.Commons.Collections.Internal
{
    [Serializable]
    public class OrderedHashmapImpl : HashmapBase
    {
        /// <summary>
        /// Snapshots keys and values when built and again on Reset, so later changes to the map are
        /// not seen. Both arrays are sorted by Order, so index i of each belongs to the same entry
        /// as long as the map did not change between the two calls.
        /// </summary>
        [Serializable]
        private class OrderedHashmapImplEnumerator : IDictionaryEnumerator
        {
            private readonly OrderedHashmapImpl _map;
            /// <summary>
            /// Starts at -1 so the first MoveNext lands on index 0; Entry, Key and Value throw
            /// before that and once the index passes the end.
            /// </summary>
            private int _curIdx = -1;
            private object[] _alKeys;
            private object[] _alVals;

            public OrderedHashmapImplEnumerator(OrderedHashmapImpl hm)
            {
                _map = hm;
                _alKeys = _map.GetAllKeys();
                _alVals = _map.GetAllValues();
            }


            public DictionaryEntry Entry
            {
                get
                {
                    ValidateIndex();
                    return new DictionaryEntry(_alKeys[_curIdx], _alVals[_curIdx]);
                }
            }

            public object Key
            {
                get
                {
                    ValidateIndex();
                    return _alKeys[_curIdx];
                }
            }

            public object Value
            {
                get
                {
                    ValidateIndex();
                    return _alVals[_curIdx];
                }
            }

            public object Current
            {
                get
                {
                    return Entry;
                }
            }

            public bool MoveNext()
            {
                _curIdx++;
                // Advances first, then reports whether the new index is inside the snapshot; with
                // 2 entries, successive calls return true, true, false.
                return (_alKeys != null) && (_curIdx < _alKeys.Length);

            }

            public void Reset()
            {
                _curIdx = -1;
                _alKeys = _map.GetAllKeys();
                _alVals = _map.GetAllValues();
            }

            private void ValidateIndex()
            {
                if (_curIdx < 0 || _curIdx >= _alKeys.Length)
                    throw new InvalidOperationException(
                        "Enumerator is before or after the collection.");
            }
        }

        /// <summary>
        /// Wraps another map and routes every call to it. Most mutating and reading calls lock the
        /// wrapped map's SyncRoot. Contains, Count and the indexer getter also take the lock.
        /// </summary>
        [Serializable]
        private class SyncHashmapImpl : OrderedHashmapImpl
        {
            private readonly OrderedHashmapImpl _map;
            /// <exclude/>
            internal SyncHashmapImpl(OrderedHashmapImpl mapImpl)
            {
                _map = mapImpl;
            }

            /// <summary>
            /// Builds a fresh inner map from the same SerializationInfo, so the wrapper has
            /// something to forward to after deserialization.
            /// </summary>
            protected SyncHashmapImpl(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                _map = new OrderedHashmapImpl(info, context);
            }

            public override IEqualityComparer KeyComparer
            {
                get => _map.KeyComparer;
                set => _map.KeyComparer = value;
            }

            public override void Add(object key, object value)
            {
                lock (_map.SyncRoot)
                    _map.Add(key, value);
            }

            public override void Clear()
            {
                lock (_map.SyncRoot)
                    _map.Clear();
            }

            public override bool Contains(object key)
            {
                lock (_map.SyncRoot)
                    return _map.Contains(key);
            }

            public override void CopyTo(Array array, int arrayIndex)
            {
                lock (_map.SyncRoot)
                    _map.CopyTo(array, arrayIndex);
            }

            /// <summary>
            /// Writes only the inner map's data, that is its comparer and entries.
            /// </summary>
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                _map.GetObjectData(info, context);
            }

            public override void OnDeserialization(object sender)
            {
                lock (_map.SyncRoot)
                    _map.OnDeserialization(sender);
            }

            public override void Remove(object key)
            {
                lock (_map.SyncRoot)
                    _map.Remove(key);
            }

            public override int Count
            {
                get
                {
                    lock (_map.SyncRoot)
                        return _map.Count;
                }
            }

            public override bool IsSynchronized => true;

            public override object this[object key]
            {
                get
                {
                    lock (_map.SyncRoot)
                        return _map[key];
                }
                set
                {
                    lock (_map.SyncRoot)
                        _map[key] = value;
                }
            }

            public override ICollection Keys
            {
                get
                {
                    ICollection all;
                    // The inner map's Keys is a newly built array, so the result taken under the
                    // lock stays usable after the lock is released.
                    lock (_map.SyncRoot)
                        all = _map.Keys;
                    return all;
                }
            }

            /// <summary>
            /// Hands out the inner map's lock object, so callers who lock SyncRoot on the wrapper
            /// share the lock the wrapper itself takes.
            /// </summary>
            public override object SyncRoot => _map.SyncRoot;

            public override ICollection Values
            {
                get
                {
                    ICollection all;
                    lock (_map.SyncRoot)
                        all = _map.Values;
                    return all;
                }
            }

            protected override object[] GetAllKeys()
            {
                return _map.GetAllKeys();
            }

            protected override object[] GetAllValues()
            {
                return _map.GetAllValues();
            }

            protected override bool EqualsTo(object obj)
            {
                bool ret;
                lock (_map.SyncRoot)
                {
                    // When the other object is also a wrapper, its inner map is compared instead
                    // of the wrapper.
                    if (obj is SyncHashmapImpl syncMap)
                    {
                        ret = _map.Equals(syncMap._map);
                    }
                    else
                    {
                        ret = _map.Equals(obj);
                    }
                }
                return ret;
            }

            protected override int CalcHashCode()
            {
                int ret;
                lock (_map.SyncRoot)
                {
                    ret = _map.GetHashCode();
                }
                return ret;
            }

            public override IDictionaryEnumerator GetEnumerator()
            {
                IDictionaryEnumerator ret;
                lock (_map.SyncRoot)
                {
                    // The enumerator takes its snapshot in its constructor, so building it under
                    // the lock yields a consistent copy that MoveNext and Entry then read.
                    ret = _map.GetEnumerator();
                }
                return ret;
            }

            public override object[] GetValues(object key)
            {
                object[] values;
                lock (_map.SyncRoot)
                {
                    values = _map.GetValues(key);
                }
                return values;
            }

            public override int GetValuesCount(object key)
            {
                int count;
                lock (_map.SyncRoot)
                {
                    count = _map.GetValuesCount(key);
                }
                return count;
            }

            public override bool IsFixedSize => _map.IsFixedSize;

            public override bool IsReadOnly => _map.IsReadOnly;

            public override string ToString()
            {
                string ret;
                lock (_map.SyncRoot)
                {
                    ret = _map.ToString();
                }
                return ret;
            }
        }

        /// <summary>
        /// Lock object handed out by SyncRoot; the class never locks it itself, and only the
        /// Synchronized wrapper does.
        /// </summary>
        private readonly object _syncRoot = new object();
        private int _countItems;
        /// <summary>
        /// Source of every Order value. Add and the in-place replacement in Set each take the next
        /// number, and Clear does not reset it, so Orders stay distinct and later entries sort
        /// after earlier ones.
        /// </summary>
        private int _sequenceNumber;
        /// <summary>
        /// String keys that differ only in case share one slot. A slot holds either a single
        /// OrderedValue or a List&lt;OrderedValue&gt;, and KeyComparer tells the entries in it
        /// apart.
        /// </summary>
        private readonly Hashtable _hashtable = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public OrderedHashmapImpl()
        {
        }

        /// <summary>
        /// Leaves the table empty; OnDeserialization fills it later from sInfo.
        /// </summary>
        public OrderedHashmapImpl(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override object SyncRoot => _syncRoot;

        public override IDictionaryEnumerator GetEnumerator()
        {
            return new OrderedHashmapImplEnumerator(this);
        }

        public override void OnDeserialization(object sender)
        {
            // Runs only while the table is empty, so any entry added before this call stops the
            // restore. Each saved entry is re-added through Add in saved order, which gives it a
            // new Order but keeps the relative order, and sInfo is then cleared.
            if (_hashtable.Count == 0)
            {
                if (sInfo == null)
                {
                    throw new SerializationException("Invalid OnDeserialization");
                }
                KeyComparer = (IEqualityComparer)sInfo.GetValue("KeyComparer", typeof(IEqualityComparer));

                var entries = (DictionaryEntry[])sInfo.GetValue("Entries", typeof(DictionaryEntry[]));

                foreach (var entry in entries)
                {
                    Add(entry.Key, entry.Value);
                }

                sInfo = null;
            }
        }

        /// <summary>
        /// Copies only values, not DictionaryEntry pairs, in Order sequence.
        /// </summary>
        public override void CopyTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            // An index at or beyond the array length throws even when the map is empty, for
            // example index 0 into a zero-length array. A remainder that is too short makes
            // Array.CopyTo throw.
            if (index >= array.Length)
            {
                throw new ArgumentException("index is greater then array.Length.", "index");
            }
            var values = GetAllValues();
            if (values != null && values.Length > 0)
                values.CopyTo(array, index);
        }


        public override int Count => GetCountUsedRecords();

        /// <summary>
        /// Walks every slot, adding 1 for a single entry or the list length for a list slot; slots
        /// {A} and [b, B] give 3.
        /// </summary>
        private int GetCountUsedRecords()
        {
            int count = 0;
            foreach (DictionaryEntry entry in _hashtable)
            {
                if (entry.Value is OrderedValue)
                {
                    count++;
                }
                else if (entry.Value is List<OrderedValue> list)
                {
                    count += list.Count;
                }
            }
            return count;
        }
        public override bool IsSynchronized => false;

        /// <summary>
        /// Drops the whole slot before anything else, unless it holds a single entry whose key does
        /// not match under KeyComparer. For a list slot, entries whose keys do not
        /// match under KeyComparer are put back, while the matching ones are removed.
        /// </summary>
        public override void Remove(object key)
        {
            object obj = _hashtable[key];
            if (obj == null)
            {
                return;
            }

            if (obj is OrderedValue && !KeyComparer.Equals(((OrderedValue)obj).Key, key))
            {
                return;
            }

            _hashtable.Remove(key);

            if (obj is OrderedValue)
            {
                Interlocked.Decrement(ref _countItems);
                return;
            }

            var values = obj as List<OrderedValue>;
            if (values == null)
            {
                return;
            }

            _countItems -= values.Count;

            // The slot was dropped above, so non-matching entries go back under the same key with
            // their original Order and keep their place in enumeration. With a case-sensitive
            // KeyComparer and a slot [A (Order 1), a (Order 2)], Remove("a") leaves [A] with Order
            // 1.
            List<OrderedValue> newValues = new List<OrderedValue>();
            foreach (OrderedValue orderedValue in values)
            {
                if (!KeyComparer.Equals(orderedValue.Key, key))
                {
                    newValues.Add(orderedValue);
                }
            }
            if (newValues.Count > 0)
            {
                _hashtable[key] = newValues;
            }
        }

        public override object this[object key]
        {
            // GetWithoutComparer takes the slot's first entry without asking KeyComparer, and
            // GetWithComparer returns only an entry whose key matches under KeyComparer.
            get => KeyComparer.Equals(StringComparison.OrdinalIgnoreCase) ? GetWithoutComparer(key) : GetWithComparer(key);
            set => Set(key, value);
        }

        private object GetWithComparer(object key)
        {
            object obj = _hashtable[key];

            if (obj == null)
            {
                return null;
            }

            if (obj is OrderedValue)
            {
                return KeyComparer.Equals(((OrderedValue)obj).Key, key) ? ((OrderedValue)obj).Value : null;
            }

            // A null or empty list slot is deleted here, so this read can change the table;
            // GetWithoutComparer and GetValues do the same.
            var l = _hashtable[key] as List<OrderedValue>;
            if (l == null || l.Count == 0)
            {
                _hashtable.Remove(key);
                return null;

            }
            // Returns the first match in list order and ignores later entries with an equal key,
            // which GetValues would also return.
            foreach (OrderedValue v in l)
            {
                if (KeyComparer.Equals(v.Key, key))
                {
                    return v.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// No KeyComparer check is made, so with case-insensitive slots a lookup of "a" can return
        /// the value stored for "A".
        /// </summary>
        private object GetWithoutComparer(object key)
        {
            object obj = _hashtable[key];

            if (obj == null)
            {
                return null;
            }

            if (obj is OrderedValue value)
            {
                return value.Value;
            }
            
            var l = _hashtable[key] as List<OrderedValue>;
            if (l == null || l.Count == 0)
            {
                _hashtable.Remove(key);
                return null;
            }

            // l[0] is the front of the list, which is the oldest entry unless Set replaced it in
            // place.
            return l[0].Value;
        }

        /// <summary>
        /// Replaces the value of the first entry matching key, or adds one. A replaced entry gets a
        /// fresh Order and moves to the end of enumeration: after Add("a",1), Add("b",2) and
        /// this["a"]=3, Keys yields b, a.
        /// </summary>
        private void Set(object key, object value)
        {
            object obj = _hashtable[key];

            if (obj == null)
            {
                Add(key, value);
                return;
            }

            if (obj is OrderedValue)
            {
                // A single entry whose key does not match under KeyComparer is kept, and Add turns
                // the slot into a list that holds both.
                if (KeyComparer.Equals(((OrderedValue)obj).Key, key))
                    _hashtable.Remove(key);
                Add(key, value);
                return;
            }
            
            var orderedValues = _hashtable[key] as List<OrderedValue>;
            if (orderedValues == null || orderedValues.Count == 0)
            {
                _hashtable.Remove(key);
                Add(key, value);
                return;
            }

            var newOrdValue = new OrderedValue { Order = Interlocked.Increment(ref _sequenceNumber), Value = value, Key = key };

            // Only the first matching entry is replaced; further duplicates created by Add keep
            // their old values.
            for (int i = 0; i < orderedValues.Count; i++)
            {
                if (!KeyComparer.Equals(orderedValues[i].Key, key))
                    continue;
                orderedValues[i] = newOrdValue;
                return;
            }

            // Nothing in the slot matched, so the new entry is appended next to the others.
            orderedValues.Add(newOrdValue);
        }

        /// <summary>
        /// Collects every value whose key matches under KeyComparer, in list order, and returns an
        /// empty array rather than null when nothing matches.
        /// </summary>
        public override object[] GetValues(object key)
        {
            object obj = _hashtable[key];

            if (obj == null)
            {
                return new object[0];
            }

            if (obj is OrderedValue)
            {
                return KeyComparer.Equals(((OrderedValue)obj).Key, key) ? new object[] { ((OrderedValue)obj).Value } : new object[0];
            }

            var l = _hashtable[key] as List<OrderedValue>;
            if (l == null || l.Count == 0)
            {
                _hashtable.Remove(key);
                return new object[0];
            }

            var list = new ArrayList(l.Count);
            foreach (OrderedValue v in l)
            {
                if (KeyComparer.Equals(v.Key, key))
                {
                    list.Add(v.Value);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Always appends a new entry, even when an equal key is already present, so the map keeps
        /// duplicates. A second entry in a slot turns a single OrderedValue into the list [old,
        /// new].
        /// </summary>
        public override void Add(object key, object value)
        {
            var ov = new OrderedValue { Order = Interlocked.Increment(ref _sequenceNumber), Value = value, Key = key };

            Interlocked.Increment(ref _countItems);
            object obj = _hashtable[key];
            if (obj == null)
            {
                _hashtable[key] = ov;
                return;
            }

            List<OrderedValue> valuesList;
            if (obj is OrderedValue)
            {
                _hashtable.Remove(key);
                valuesList = new List<OrderedValue> { (OrderedValue)obj };
                _hashtable[key] = valuesList;
            }
            else
            {
                valuesList = obj as List<OrderedValue>;
                // A slot holding anything other than an OrderedValue or a list is replaced by a
                // new empty list, and that object is discarded.
                if (valuesList == null)
                {
                    _hashtable.Remove(key);
                    valuesList = new List<OrderedValue>();
                    _hashtable[key] = valuesList;
                }
            }

            valuesList.Add(ov);
        }

        public override void Clear()
        {
            _hashtable.Clear();
            // _sequenceNumber is left as it is, so entries added after Clear continue the Order
            // numbering.
            Interlocked.Exchange(ref _countItems, 0);
        }

        public override bool IsFixedSize => false;

        public override ICollection Values => GetAllValues();

        protected override object[] GetAllValues()
        {
            // Flattens all slots into a SortedDictionary keyed by Order and returns its values in
            // ascending order; entries with Orders 5, 2 and 9 come back as 2, 5, 9.
            // SortedDictionary.Add throws on a repeated Order, which the counter keeps from
            // happening.
            var sorted = new SortedDictionary<int, object>();
            foreach (DictionaryEntry entry in _hashtable)
            {
                if (entry.Value is OrderedValue)
                {
                    sorted.Add(((OrderedValue)entry.Value).Order, ((OrderedValue)entry.Value).Value);
                }
                else
                {
                    var orderedValues = entry.Value as List<OrderedValue>;
                    if (orderedValues == null)
                        continue;
                    foreach (var orderedValue in orderedValues)
                    {
                        sorted.Add(orderedValue.Order, orderedValue.Value);
                    }
                }
            }
            return sorted.Values.ToArray();
        }

        public override bool IsReadOnly => false;

        public override ICollection Keys => GetAllKeys();

        protected override object[] GetAllKeys()
        {
            // Same walk as GetAllValues but keeps keys, so for an unchanged map the two arrays
            // line up index by index.
            var sorted = new SortedDictionary<int, object>();
            foreach (DictionaryEntry entry in _hashtable)
            {
                if (entry.Value is OrderedValue)
                {
                    sorted.Add(((OrderedValue)entry.Value).Order, ((OrderedValue)entry.Value).Key);
                }
                else
                {
                    var orderedValues = entry.Value as List<OrderedValue>;
                    if (orderedValues == null)
                        continue;
                    foreach (var orderedValue in orderedValues)
                    {
                        sorted.Add(orderedValue.Order, orderedValue.Key);
                    }
                }
            }
            return sorted.Values.ToArray();
        }

        public override bool Contains(object key)
        {
            // A key counts as present only when an entry in its slot matches under KeyComparer,
            // not merely when the slot exists.
            return GetValues(key).Length > 0;
        }
        /// <summary>
        /// Writes KeyComparer and an Entries array of key/value pairs in Order sequence, sized by
        /// Count; OnDeserialization reads both names back.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            DictionaryEntry[] entries = new DictionaryEntry[Count];
            int i = 0;

            info.AddValue("KeyComparer", KeyComparer, typeof(IEqualityComparer));

            foreach (DictionaryEntry entry in this)
            {
                entries[i++] = new DictionaryEntry(entry.Key, entry.Value);
            }

            info.AddValue("Entries", entries);
        }


        protected override bool EqualsTo(object obj)
        {
            // Equal when the other object is an OrderedHashmapImpl and ArrEqual accepts both its
            // Order-sorted keys and its Order-sorted values; KeyComparer is not part of the
            // comparison.
            if (!(obj is OrderedHashmapImpl otheHashtable))
            {
                return false;
            }

            return ArrEqual(GetAllKeys(), otheHashtable.GetAllKeys()) &&
                   ArrEqual(GetAllValues(), otheHashtable.GetAllValues());
        }

        /// <summary>
        /// Wraps map without copying it, so changes made directly on map stay visible through the
        /// wrapper, whose calls lock map.SyncRoot.
        /// </summary>
        public static OrderedHashmapImpl Synchronized(OrderedHashmapImpl map)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }

            return new SyncHashmapImpl(map);
        }
    }
}
