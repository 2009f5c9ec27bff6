/*
 * Defines the key-value pair classes, with OrderedKeyValue adding a sequence number, and
 * OrderedHashmap, a TypedHashmap<OrderedKeyValue> that stamps every pair created through its
 * AddValue override with a rising number. GetAllKeys and GetAllValues walk the bucket tree
 * recursively from root, collecting keys or values into a SortedDictionary keyed by that number,
 * so results come back in the order the pairs were created rather than in bucket order.
 * Synchronized returns a nested wrapper that holds another OrderedHashmap and forwards calls to
 * it, most of them inside a lock on that map's SyncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Collections.Internal
{
    /// <summary>
    /// A key and its value kept as public fields.
    /// </summary>
    [Serializable()]
    public class KeyValue
    {
        public object Key;
        public object Value;
    }

    [Serializable()]
    public class OrderedKeyValue : KeyValue
    {
        /// <summary>
        /// Must be unique within one map, because the collectors use it as a SortedDictionary key
        /// and SortedDictionary.Add throws ArgumentException on a duplicate.
        /// </summary>
        public int Order;
    }

    [Serializable()]
    public class OrderedHashmap : TypedHashmap<OrderedKeyValue>
    {
        public OrderedHashmap()
            : base()
        {
        }

        protected OrderedHashmap(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public OrderedHashmap(IEqualityComparer comparer)
            : base(comparer)
        {
        }

        /// <summary>
        /// Adds every pair of bucket b and of all its descendant buckets to al, keyed by Order; the
        /// visiting order does not matter because al keeps its keys sorted.
        /// </summary>
        private void GetAllKeysRec(TypedHashmap<OrderedKeyValue>.Bucket b, ref SortedDictionary<int, object> al)
        {
            if (b.pairs != null)
            {
                foreach (OrderedKeyValue kv in b.pairs)
                {
                    al.Add(kv.Order, kv.Key);
                }
            }

            if (b.child != null)
            {
                // Visits child slots 0 to 3, skipping empty ones.
                for (int i = 0; i < 4 /* 2 in 2-nd power */; i++)
                {
                    if (b.child[i] != null)
                    {
                        GetAllKeysRec(b.child[i], ref al);
                    }
                }
            }
        }

        protected override object[] GetAllKeys()
        {
            // A root without a child array yields an empty array without walking the tree.
            if (root.child == null)
            {
                return new object[0];
            }

            // Example: pairs created as A, B, C get Order 0, 1, 2; even if C sits in a shallower
            // bucket than A, the sorted result is A, B, C.
            SortedDictionary<int, object> al = new SortedDictionary<int, object>();
            GetAllKeysRec(root, ref al);

            // Values of a SortedDictionary come out in ascending key order, which here is creation
            // order.
            return al.Values.ToArray();
        }

        /// <summary>
        /// Same walk as GetAllKeysRec, collecting values instead of keys, so for an unchanged map
        /// GetAllKeys and GetAllValues line up index by index.
        /// </summary>
        private void GetAllValuesRec(TypedHashmap<OrderedKeyValue>.Bucket b, ref SortedDictionary<int, object> al)
        {
            if (b.pairs != null)
            {
                foreach (OrderedKeyValue kv in b.pairs)
                {
                    al.Add(kv.Order, kv.Value);
                }
            }

            if (b.child != null)
            {
                for (int i = 0; i < 4 /* 2 in 2-nd power */; i++)
                {
                    if (b.child[i] != null)
                    {
                        GetAllValuesRec(b.child[i], ref al);
                    }
                }
            }
        }

        protected override object[] GetAllValues()
        {
            if (root.child == null)
            {
                return new object[0];
            }

            SortedDictionary<int, object> al = new SortedDictionary<int, object>();
            GetAllValuesRec(root, ref al);

            return al.Values.ToArray();
        }

        /// <summary>
        /// Wraps the key and value in an OrderedKeyValue stamped with the next number, then stores
        /// it through the two-argument AddValue overload.
        /// </summary>
        protected override void AddValue(Bucket b, object key, object value)
        {
            OrderedKeyValue okv = new OrderedKeyValue();
            okv.Key = key;
            okv.Value = value;
            // Post-increment: the first pair gets 0, the next 1, and so on; the counter belongs to
            // this instance and is never lowered in this class.
            okv.Order = currentOrder++;

            AddValue(b, okv);
        }

        /// <summary>
        /// Next sequence number to hand out; starts at 0 as the default for an int field.
        /// </summary>
        private int currentOrder;

        /// <summary>
        /// The new modifier hides the inherited Synchronized, so passing an OrderedHashmap returns
        /// an OrderedHashmap; null throws ArgumentNullException.
        /// </summary>
        public static new OrderedHashmap Synchronized(OrderedHashmap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            return new SyncHashmap(map);
        }

        // This wrapper class exposes a wrapped object to callers
        // in a synchronized manner.
        [Serializable()]
        private new class SyncHashmap : OrderedHashmap
        {
            /// <summary>
            /// The wrapped map the overrides forward to; its SyncRoot is the lock the wrapper
            /// takes.
            /// </summary>
            protected OrderedHashmap map;

            /// <summary>
            /// Keeps a reference to the given map, not a copy, so changes made through either are
            /// seen by both.
            /// </summary>
            internal SyncHashmap(OrderedHashmap map)
            {
                this.map = map;
            }

            /// <summary>
            /// Rebuilds the wrapped map from the same serialization data through OrderedHashmap's
            /// protected deserialization constructor.
            /// </summary>
            protected SyncHashmap(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                map = new OrderedHashmap(info, context);
            }

            public override IEqualityComparer KeyComparer
            {
                get
                {
                    return map.KeyComparer;
                }

                set
                {
                    map.KeyComparer = value;
                }
            }

            public override void Add(Object key, Object value)
            {
                lock (map.SyncRoot)
                {
                    map.Add(key, value);
                }
            }

            public override void Clear()
            {
                lock (map.SyncRoot)
                {
                    map.Clear();
                }
            }

            public override bool Contains(Object key)
            {
                // The lookup takes the lock, because it may prune empty buckets.
                lock (map.SyncRoot)
                {
                    return map.Contains(key);
                }
            }

            public override void CopyTo(System.Array array, int arrayIndex)
            {
                lock (map.SyncRoot)
                {
                    map.CopyTo(array, arrayIndex);
                }
            }

            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                map.GetObjectData(info, context);
            }

            public override void OnDeserialization(Object sender)
            {
                lock (map.SyncRoot)
                {
                    map.OnDeserialization(sender);
                }
            }

            public override void Remove(Object key)
            {
                lock (map.SyncRoot)
                {
                    map.Remove(key);
                }
            }

            public override int Count
            {
                get
                {
                    return map.Count;
                }
            }

            /// <summary>
            /// Reports true regardless of what the wrapped map reports.
            /// </summary>
            public override bool IsSynchronized
            {
                get
                {
                    return true;
                }
            }

            public override Object this[Object key]
            {
                get
                {
                    // The lookup takes the lock, because it may prune empty buckets.
                    lock (map.SyncRoot)
                    {
                        return map[key];
                    }
                }

                set
                {
                    lock (map.SyncRoot)
                    {
                        map[key] = value;
                    }
                }
            }

            public override ICollection Keys
            {
                get
                {
                    lock (map.SyncRoot)
                    {
                        return map.Keys;
                    }
                }
            }

            /// <summary>
            /// Returning the wrapped map's lock lets callers group several calls under the same
            /// lock the wrapper uses.
            /// </summary>
            public override Object SyncRoot
            {
                get
                {
                    return map.SyncRoot;
                }
            }

            public override ICollection Values
            {
                get
                {
                    lock (map.SyncRoot)
                    {
                        return map.Values;
                    }
                }
            }

            protected override object[] GetAllKeys()
            {
                lock (map.SyncRoot)
                {
                    return map.GetAllKeys();
                }
            }

            protected override object[] GetAllValues()
            {
                lock (map.SyncRoot)
                {
                    return map.GetAllValues();
                }
            }

            public override object[] GetValues(object key)
            {
                lock (map.SyncRoot)
                {
                    return map.GetValues(key);
                }
            }

            public override IDictionaryEnumerator GetEnumerator()
            {
                // The lock ends when the enumerator is returned; callers lock SyncRoot around the
                // loop to iterate without concurrent changes.
                lock (map.SyncRoot)
                {
                    return map.GetEnumerator();
                }
            }

            public override int GetValuesCount(object key)
            {
                lock (map.SyncRoot)
                {
                    return map.GetValuesCount(key);
                }
            }


            protected override void AddValue(Bucket b, object key, object value)
            {
                // Runs the wrapped map's AddValue under its lock, so the sequence number comes
                // from the wrapped map's counter, not the wrapper's.
                lock (map.SyncRoot)
                {
                    map.AddValue(b, key, value);
                }
            }
            public override bool IsFixedSize
            {
                get { return map.IsFixedSize; }
            }

            public override bool IsReadOnly
            {
                get { return map.IsReadOnly; }
            }

            protected override bool EqualsTo(object obj)
            {
                // A wrapper argument is unwrapped so two wrappers compare their inner maps; any
                // other object is compared with the wrapped map as given.
                lock (map.SyncRoot)
                {
                    SyncHashmap hu = obj as SyncHashmap;
                    if (hu != null)
                    {
                        return map.Equals(hu.map);
                    }

                    return map.Equals(obj);
                }
            }

            protected override int CalcHashCode()
            {
                lock (map.SyncRoot)
                {
                    return map.GetHashCode();
                }
            }

            public override string ToString()
            {
                lock (map.SyncRoot)
                {
                    return map.ToString();
                }
            }
        }
    }
}
