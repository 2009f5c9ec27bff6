using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torravan.Enterprise.Model.Common
{

    /// <summary>
    /// This class represents a read only IDictionary implementation.
    /// The entire content of this dictionary is stored in another dictionary provided to the class constructor.
    /// As long as that dictionary is not accessible to the external code (for example because it is a private field of a class)
    /// calling Add, Remove, or setting the item value is not possible.
    /// </summary>
    public sealed class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        /// <summary>
        /// Shared with the caller, not copied, so changes the caller makes to the source show
        /// through this wrapper.
        /// </summary>
        private IDictionary<TKey, TValue> _dictionary;

        #endregion


        #region Constructor.

        /// <summary>
        /// This class is a read only wrapper of an existing dictionary.
        /// The dictionary provided to the ReadOnlyDictionary constructor is used as the source.
        /// If the source dictionary will never be exposed to the external code, the ReadOnlyDictionary instance
        /// guarantees that the content of a dictionary will not be changed.
        /// </summary>
        public ReadOnlyDictionary(IDictionary<TKey, TValue> source)
        {
            // A null source is accepted here; the first member call on it then throws.
            _dictionary = source;
        } 

        #endregion  


        #region IEnumerable<KeyValuePair<TKey,TValue>> Members.

        /// <summary>
        /// Enumerates the live source, so changing the source during enumeration fails as the
        /// source's own enumerator does.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            //Because IDictionary inherits from IEnumerable<KeyValuePair<>> we have
            //to implement the type safe GetEnumerator.
            foreach(KeyValuePair<TKey,TValue> element in _dictionary)
            {
                yield return element;
            }

        }

        #endregion


        #region ICollection<KeyValuePair<TKey,TValue>> Members


        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _dictionary.CopyTo(array, arrayIndex);
        }

        #endregion


        #region IDictionary<TKey,TValue> Members


        public TValue this[TKey key]
        {
            get { return _dictionary[key]; }
        }

        /// <summary>
        /// Each call takes a snapshot, so the returned collection does not follow later changes to
        /// the source and cannot be used to change it.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                //We need to create a new generic collection every 
                //time we fetch the keys since collection is an unknown type: we need a copy.
                IList<TKey> keys = new ReadOnlyCollection<TKey>(new List<TKey>(_dictionary.Keys));
                return keys;
            }
        }
       
        public ICollection<TValue> Values
        {
            get
            {
                //Same as Keys...
                IList<TValue> values = new ReadOnlyCollection<TValue>(new List<TValue>(_dictionary.Values));
                return values;
            }
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }


        /// <summary>
        /// Always true, even though the underlying source may be writable.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Mutators are explicit interface implementations, so they are hidden on the class type
        /// and throw NotSupportedException when reached through the interface.
        /// </summary>
        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            
            throw new System.NotSupportedException();
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// Reading through the interface goes to the public indexer, so a missing key throws as the
        /// source does.
        /// </summary>
        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get
            {
                return this[key];
            }
            set
            {
                throw new System.NotSupportedException();        
            }
        }


        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            throw new System.NotSupportedException();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new System.NotSupportedException();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            throw new System.NotSupportedException();
        }
        
        #endregion


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
       

        #endregion
    }
}
