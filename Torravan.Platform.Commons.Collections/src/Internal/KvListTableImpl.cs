/*
 * Wraps an OrderedHashtable so it can be used through the HashmapBase interface: the dictionary
 * members of KvListTableImpl forward to the one inner table, which also supplies the lock object.
 * Serialization writes the key comparer and a DictionaryEntry array under fixed names, and
 * OnDeserialization reads the same names back and rebuilds the table from them. Synchronized
 * returns a nested subclass that holds another KvListTableImpl and forwards to it, wrapping most
 * calls in a lock on that table's SyncRoot. A caller that locks the wrapper's SyncRoot therefore
 * shares one lock with the wrapper's own members.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Torravan.Platform.Commons.Collections.Internal
{
    /// <summary>
    /// Implements a hash table with key-and-value pairs organized into buckets based on
    /// the hash code of the key of each key-and-value pair.
    /// </summary>
    [Serializable]
    public class KvListTableImpl : HashmapBase
    {
        #region variables
        /// <summary>
        /// Holds the entries and supplies SyncRoot, the comparer, equality and hashing; this class
        /// stores no entries anywhere else.
        /// </summary>
        private readonly OrderedHashtable _hashtableImpl;

        #endregion // variables


        #region constructors
        public KvListTableImpl()
        {
            // String keys are matched by StringComparer.OrdinalIgnoreCase here, so "Key" and "KEY"
            // compare equal under this default comparer.
            _hashtableImpl = new OrderedHashtable(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Stores the given table by reference, not a copy, so this instance and any other holder
        /// of the same table see the same entries and share its lock.
        /// </summary>
        internal KvListTableImpl(OrderedHashtable hashtable)
        {
            _hashtableImpl = hashtable;
        }

        /// <summary>
        /// The table starts empty and uses the default comparer; the saved comparer and entries are
        /// applied later by OnDeserialization, which reads them from sInfo.
        /// </summary>
        public KvListTableImpl(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _hashtableImpl = new OrderedHashtable(StringComparer.OrdinalIgnoreCase);
        }

        #endregion // constructors


        /// <summary>
        /// Returns the inner table's lock object, so locks taken here and in SyncHashmapImpl guard
        /// the same table.
        /// </summary>
        public override object SyncRoot
        {
            get
            {
                return _hashtableImpl.SyncRoot;
            }
        }

        #region IDictionary
        /// <summary>
        /// GetObjectData's foreach over this goes through this enumerator to collect the
        /// DictionaryEntry items it saves.
        /// </summary>
        public override IDictionaryEnumerator GetEnumerator()
        {
            return _hashtableImpl.GetEnumerator();
        }

        /// <summary>
        /// OnDeserialization sets the saved comparer through this property, so a subclass override
        /// of it also sees the restored value.
        /// </summary>
        public override IEqualityComparer KeyComparer
        {
            get
            {
                return _hashtableImpl.EqualityComparer;
            }

            set
            {
                _hashtableImpl.EqualityComparer = value;
            }
        }

        public override void OnDeserialization(Object sender)
        {
            // Restores only while the table is still empty, so a later call after the entries are
            // back changes nothing.
            if (_hashtableImpl.Count == 0)
            {
                // An empty table with no saved info has nothing to restore from, which is treated
                // as an error.
                if (sInfo == null)
                {
                    throw new SerializationException("Invalid OnDeserialization");
                }

                // The comparer is set before any Add so that each restored key is matched with the
                // comparer it was saved with rather than the constructor's case-insensitive
                // default.
                KeyComparer = (IEqualityComparer)sInfo.GetValue("KeyComparer", typeof(IEqualityComparer));
                // The names "KeyComparer" and "Entries" must match the ones GetObjectData writes.
                DictionaryEntry[] array = (DictionaryEntry[])sInfo.GetValue("Entries", typeof(DictionaryEntry[]));
                foreach (DictionaryEntry elem in array)
                {
                    // Entries are re-added in array order, which is the order the enumerator
                    // yielded them when they were saved.
                    Add(elem.Key, elem.Value);
                }

                // Clearing the saved info releases it once the entries are in the table.
                sInfo = null;
            }
        }

        public override void CopyTo(Array array, int index)
        {
            _hashtableImpl.CopyTo(array, index);
        }

        public override int Count
        {
            get
            {
                return _hashtableImpl.Count;
            }
        }

        public override bool IsSynchronized
        {
            get
            {
                return _hashtableImpl.IsSynchronized;
            }
        }

        public override void Remove(Object key)
        {
            _hashtableImpl.Remove(key);
        }

        public override Object this[Object key]
        {
            get
            {
                // The key is passed to the table as given, so keys of any type are looked up.
                return _hashtableImpl[key];
            }

            set
            {
                _hashtableImpl.Set(key, value);
            }
        }

        public override object[] GetValues(Object key)
        {
            return _hashtableImpl.GetValues(key);
        }

        public override void Add(Object key, Object value)
        {
            _hashtableImpl.Add(key, value);
        }

        public override void Clear()
        {
            _hashtableImpl.Clear();
        }

        /// <summary>
        /// Reports a resizable table; IsReadOnly likewise reports false, so callers may add and
        /// remove entries.
        /// </summary>
        public override bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Values and Keys hand back the object[] from GetAllValues and GetAllKeys, which serves as
        /// the ICollection.
        /// </summary>
        public override ICollection Values
        {
            get
            {
                return GetAllValues();
            }
        }

        protected override object[] GetAllValues()
        {
            return _hashtableImpl.GetAllValues();
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override ICollection Keys
        {
            get
            {
                return GetAllKeys();
            }
        }

        protected override object[] GetAllKeys()
        {
            return _hashtableImpl.GetAllKeys();
        }

        public override bool Contains(Object key)
        {
            return _hashtableImpl.Contains(key);
        }

        /// <summary>
        /// Under .NET Framework code access security, callers must hold serialization formatter
        /// permission before the table's data is written out.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The array is sized from Count before enumeration, so the enumerator must yield
            // exactly Count entries; a table with 3 entries gives an array of length 3, filled at
            // indexes 0, 1 and 2.
            DictionaryEntry[] array = new DictionaryEntry[Count];
            int index = 0;

            info.AddValue("KeyComparer", KeyComparer, typeof(IEqualityComparer));

            foreach (DictionaryEntry e in this)
            {
                // Each entry is copied into a fresh DictionaryEntry holding the same key and value
                // references.
                array[index++] = new DictionaryEntry(e.Key, e.Value);
            }

            info.AddValue("Entries", array);
        }
        #endregion

        /// <summary>
        /// Hashing and equality both come from the inner table, so two instances sharing one table
        /// produce the same hash code.
        /// </summary>
        protected override int CalcHashCode()
        {
            return _hashtableImpl.GetHashCode();
        }

        protected override bool EqualsTo(object obj)
        {
            // A synchronized wrapper is unwrapped first, so this table is compared with the table
            // inside the wrapper's Map.
            SyncHashmapImpl hu = obj as SyncHashmapImpl;
            if (hu != null)
            {
                return _hashtableImpl.Equals(hu.Map._hashtableImpl);
            }

            KvListTableImpl u = obj as KvListTableImpl;
            // Any other type, or null, is unequal.
            if (u == null)
            {
                return false;
            }

            return _hashtableImpl.Equals(u._hashtableImpl);
        }

        /// <summary>
        /// Throws ArgumentNullException on null; otherwise returns a new wrapper around the same
        /// map, not a copy, so changes made through either are visible through both.
        /// </summary>
        public static KvListTableImpl Synchronized(KvListTableImpl map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }

            return new SyncHashmapImpl(map);
        }

        // This wrapper class exposes a wrapped object to callers
        // in a synchronized manner.
        [Serializable()]
        private class SyncHashmapImpl : KvListTableImpl
        {
            /// <summary>
            /// The wrapped table the overrides forward to; its SyncRoot is the lock taken by the
            /// locking members.
            /// </summary>
            [NonSerialized]
            internal readonly KvListTableImpl Map;

            internal SyncHashmapImpl(KvListTableImpl mapImpl)
            {
                Map = mapImpl;
            }

            /// <summary>
            /// Rebuilds Map through the KvListTableImpl deserialization constructor, so Map starts
            /// empty and is filled by OnDeserialization, which this class forwards under the lock.
            /// </summary>
            protected SyncHashmapImpl(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                Map = new KvListTableImpl(info, context);
            }

            public override IEqualityComparer KeyComparer
            {
                get
                {
                    return Map.KeyComparer;
                }

                set
                {
                    Map.KeyComparer = value;
                }
            }

            protected override bool EqualsTo(object obj)
            {
                // If the other object is also a wrapper, the two inner maps are compared;
                // otherwise Map is compared with obj as given.
                lock (Map.SyncRoot)
                {
                    SyncHashmapImpl hu = obj as SyncHashmapImpl;
                    if (hu != null)
                    {
                        return Map.Equals(hu.Map);
                    }

                    return Map.Equals(obj);
                }
            }

            protected override int CalcHashCode()
            {
                lock (Map.SyncRoot)
                {
                    return Map.GetHashCode();
                }
            }

            public override void Add(Object key, Object value)
            {
                lock (Map.SyncRoot)
                {
                    Map.Add(key, value);
                }
            }

            public override void Clear()
            {
                lock (Map.SyncRoot)
                {
                    Map.Clear();
                }
            }

            public override bool Contains(Object key)
            {
                return Map.Contains(key);
            }

            public override void CopyTo(System.Array array, int arrayIndex)
            {
                lock (Map.SyncRoot)
                {
                    Map.CopyTo(array, arrayIndex);
                }
            }

            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                Map.GetObjectData(info, context);
            }

            public override void OnDeserialization(Object sender)
            {
                lock (Map.SyncRoot)
                {
                    Map.OnDeserialization(sender);
                }
            }

            public override void Remove(Object key)
            {
                lock (Map.SyncRoot)
                {
                    Map.Remove(key);
                }
            }

            public override int Count
            {
                get
                {
                    lock (Map.SyncRoot)
                    {
                        return Map.Count;
                    }
                }
            }

            /// <summary>
            /// Reports true regardless of what Map reports for its own table.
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
                    lock (Map.SyncRoot)
                    {
                        return Map[key];
                    }
                }

                set
                {
                    lock (Map.SyncRoot)
                    {
                        Map[key] = value;
                    }
                }
            }

            public override ICollection Keys
            {
                get
                {
                    // The lock is held only while the collection is obtained, not while the caller
                    // reads it later.
                    lock (Map.SyncRoot)
                    {
                        return Map.Keys;
                    }
                }
            }

            /// <summary>
            /// Returning Map's lock object means a caller that locks this SyncRoot around several
            /// calls blocks the wrapper's locked members for that time.
            /// </summary>
            public override Object SyncRoot
            {
                get
                {
                    return Map.SyncRoot;
                }
            }

            public override ICollection Values
            {
                get
                {
                    lock (Map.SyncRoot)
                    {
                        return Map.Values;
                    }
                }
            }

            protected override object[] GetAllKeys()
            {
                lock (Map.SyncRoot)
                {
                    return Map.GetAllKeys();
                }
            }

            protected override object[] GetAllValues()
            {
                lock (Map.SyncRoot)
                {
                    return Map.GetAllValues();
                }
            }

            public override IDictionaryEnumerator GetEnumerator()
            {
                // The lock is released as soon as the enumerator is returned, so iteration itself
                // runs unguarded; a caller needing a stable view locks SyncRoot around the whole
                // loop.
                lock (Map.SyncRoot)
                {
                    return Map.GetEnumerator();
                }
            }

            public override object[] GetValues(Object key)
            {
                lock (Map.SyncRoot)
                {
                    return Map.GetValues(key);
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    return Map.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return Map.IsReadOnly;
                }
            }

            public override int GetValuesCount(Object key)
            {
                lock (Map.SyncRoot)
                {
                    return Map.GetValuesCount(key);
                }
            }

            public override string ToString()
            {
                lock (Map.SyncRoot)
                {
                    return Map.ToString();
                }
            }
        }
    }
}
