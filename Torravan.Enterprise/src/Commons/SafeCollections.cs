/*
 * Wraps a Dictionary and a List in locks so that several threads can share one collection. Each
 * wrapper owns a private lock object and holds it around each single read or write of the inner
 * collection. That same object is exposed as SyncRoot, so callers can lock on it when several
 * calls must act as one. Enumerators and the Keys and Values views come straight from the inner
 * collection and are used after the lock is released, so a caller that iterates while others write
 * must hold SyncRoot itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Torravan.Enterprise.Commons
{
    [Serializable]
    public class SafeIDictionary<TKey, TValue> : IDictionary<TKey, TValue>, System.Collections.ICollection
    {
        /// <summary>
        /// Lock object used by the lock-guarded members below. SyncRoot also returns it, so outside
        /// code can lock on the same object.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Parameterless construction uses CustomComparer for key matching; the copy constructor
        /// replaces this instance.
        /// </summary>
        private IDictionary<TKey, TValue> m_dict =
            new Dictionary<TKey, TValue>(new CustomComparer<TKey>());

        public SafeIDictionary(IDictionary<TKey, TValue> dic)
        {
            lock (syncRoot)
            {
                // The copy is built with TKey's default comparer rather than CustomComparer, so
                // key matching can differ from an instance made with the parameterless
                // constructor. A null dic makes the Dictionary constructor throw
                // ArgumentNullException.
                m_dict = new Dictionary<TKey, TValue>(dic);
            }
        }

        public SafeIDictionary()
        {
        }

        #region SpecificInterface

        public void Add(TKey key, TValue value)
        {
            lock (syncRoot)
            {
                // Adding a key that already exists is silently ignored and the first value is
                // kept. Example: Add(k, 1) then Add(k, 2) leaves 1 stored; use the indexer to
                // overwrite.
                if (!m_dict.ContainsKey(key))
                    m_dict.Add(key, value);
            }
        }

        public bool ContainsKey(TKey key)
        {
            lock (syncRoot)
            {
                return m_dict.ContainsKey(key);
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                lock (syncRoot)
                {
                    // Returns the Dictionary's live key view, not a copy; it reflects later writes
                    // and is read after the lock is gone.
                    return m_dict.Keys;
                }
            }
        }

        public bool Remove(TKey key)
        {
            lock (syncRoot)
            {
                return m_dict.Remove(key);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (syncRoot)
            {
                return m_dict.TryGetValue(key, out value);
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                lock (syncRoot)
                {
                    // Live value view, with the same rules as Keys.
                    return m_dict.Values;
                }
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (syncRoot)
                {
                    // Throws KeyNotFoundException for a missing key; TryGetValue avoids that.
                    return m_dict[key];
                }
            }

            set
            {
                lock (syncRoot)
                {
                    // Adds the key if absent, otherwise overwrites its value.
                    m_dict[key] = value;
                }
            }
        }

        #endregion

        #region ICollection<KeyValuePair<TKey, TValue>> Members

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            lock (syncRoot)
            {
                // Unlike Add(key, value), this path throws ArgumentException when the key already
                // exists.
                m_dict.Add(item);
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                m_dict.Clear();
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (syncRoot)
            {
                // Matches on both key and value; the values are compared with TValue's default
                // equality comparer.
                return m_dict.Contains(item);
            }
        }

        void System.Collections.ICollection.CopyTo(Array array, int arrayIndex)
        {
            lock (syncRoot)
            {
                // A null array is ignored rather than rejected; other argument checks are left to
                // the Dictionary.
                if (array != null)
                {
                    ((System.Collections.ICollection)m_dict).CopyTo(array, arrayIndex);
                }
            }
        }


        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (syncRoot)
            {
                if (array != null)
                {
                    m_dict.CopyTo(array, arrayIndex);
                }
            }
        }

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    return m_dict.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            // Every mutator is supported, so this reports false.
            get { return false; }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (syncRoot)
            {
                // Removes the entry only when both its key and its value match.
                return m_dict.Remove(item);
            }
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey, TValue>> Members

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The enumerator is taken without the lock and walks the live Dictionary; a write from
            // another thread during enumeration makes the next MoveNext throw
            // InvalidOperationException.
            return m_dict.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_dict.GetEnumerator();
        }

        #endregion

        #region ICollection Members


        public bool IsSynchronized
        {
            get
            {
                // syncRoot is readonly and set at construction, so this reports true.
                bool isSynchronized = false;
                if (syncRoot != null)
                {
                    isSynchronized = true;
                }

                return isSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }


        #endregion

        #region Serialization Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stores the live Keys and Values views under the names Keys and Values.
            info.AddValue("Keys", Keys);
            info.AddValue("Values", Values);
        }

        #endregion
    }

    /// <summary>
    /// List-backed counterpart of SafeIDictionary. Add and Remove are virtual so subclasses can
    /// extend them, and m_dict is protected, which lets subclasses reach the list directly without
    /// taking the lock.
    /// </summary>
    [Serializable]
    public class SafeICollection<TValue> : ICollection<TValue>, System.Collections.ICollection
    {
        private readonly object syncRoot = new object();

        /// <summary>
        /// Despite its name, this field holds a List&lt;TValue&gt;, so duplicates are allowed.
        /// </summary>
        protected IList<TValue> m_dict =
            new List<TValue>();

        #region ICollection<TValue> Members

        public virtual void Add(TValue item)
        {
            lock (syncRoot)
            {
                m_dict.Add(item);
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                m_dict.Clear();
            }
        }

        public bool Contains(TValue item)
        {
            lock (syncRoot)
            {
                return m_dict.Contains(item);
            }
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            m_dict.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    return m_dict.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                lock (syncRoot)
                {
                    // Reports the inner List's flag, which is false for a List<TValue>.
                    return m_dict.IsReadOnly;
                }
            }
        }

        public virtual bool Remove(TValue item)
        {
            lock (syncRoot)
            {
                // Removes only the first element equal to item.
                return m_dict.Remove(item);
            }
        }



        #endregion

        #region IEnumerable<TValue> Members

        public IEnumerator<TValue> GetEnumerator()
        {
            return m_dict.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_dict.GetEnumerator();
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Fills a temporary TValue array in list order and then calls Array.CopyTo. The target
        /// array's element type must accept TValue values and have room from index onward, or
        /// Array.CopyTo throws.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (index < 0)
            {
                throw new ArgumentNullException("index");
            }
            int i = 0;
            TValue[] temparray = new TValue[m_dict.Count];
            foreach (TValue t in m_dict)
            {
                temparray[i++] = t;
            }
            temparray.CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            // Reports true without checking any state.
            get { return true; }
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        #endregion
    }
}
