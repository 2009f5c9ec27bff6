using System;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Commons.Collections
{
    /// <summary>
    /// KeyValueCollection - collection of key/value pair. Key must be a string.
    /// Value types that can be used - string, int, byte[]. Collections can be nested.
    /// </summary>
    [Serializable]
    public class KeyValueCollection : NameObjectCollectionBase, ISerializable, IDictionary
    {
        /// <summary>
        /// Create new instance of <see cref="KeyValueCollection"/>.
        /// </summary>
        public KeyValueCollection() : base(StringComparer.Ordinal)
        {
        }
        /// <summary>
        /// Create new instance of <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="col">Collection to be added</param>
        public KeyValueCollection(KeyValueCollection col) : base(StringComparer.Ordinal)
        {
            // Copies every entry of col in order through Add, so the same type checks apply; a
            // null col leaves the collection empty.
            this.Add(col);
        }
        /// <summary>
        /// Create new instance of <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="comparer">We use it ignore case or not. Description see <see cref="StringComparer"/></param>
        /// <remarks>You have to set StringComparer.OrdinalIgnoreCase</remarks>
        public KeyValueCollection(IEqualityComparer comparer) : base(comparer)
        {
        }
        /// <summary>
        /// Create new instance of <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="capacity">How many elements are reserved ahead of time.</param>
        public KeyValueCollection(int capacity) : base(capacity, StringComparer.Ordinal)
        {
        }
        /// <summary>
        /// Create new instance of <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="capacity">How many elements are reserved ahead of time.</param>
        /// <param name="col">Collection to be added</param>
        public KeyValueCollection(int capacity, KeyValueCollection col) :
            base((col.Count > capacity) ? col.Count : capacity, StringComparer.Ordinal)
        {
            // The base capacity is the larger of capacity and col.Count, so copying col never
            // grows the table on construction. A null col throws before this body runs because
            // col.Count is read in the base call.
            this.Add(col);
        }

        /// <summary>
        /// Add a collection to collection
        /// </summary>
        /// <param name="value">The value to be added</param>
        public void Add(object value)
        {
            // Only a KeyValueCollection is accepted here; any other object, including null, raises
            // ArgumentException rather than being merged.
            var collection = value as KeyValueCollection;
            if (collection != null)
            {
                Add(collection);
            }
            else
                throw new ArgumentException("Parameter must be Torravan.Enterprise.Commons.KeyValueCollection type", "value");
        }

        /// <summary>
        /// Add a collection to collection
        /// </summary>
        /// <param name="value">The value to be added</param>
        /// <exception cref="ArgumentException">value cannot be the same as the current collection</exception>
        public void Add(KeyValueCollection value)
        {
            if (value != null)
            {
                // Merging a collection into itself would read and append the same list while it
                // grows, so it is rejected.
                if (value == this)
                {
                    throw new ArgumentException("kvlist can not added to itself", "value");
                }
                // Each entry goes through Add(string, object), so duplicate keys are appended
                // rather than replaced and unsupported value types throw part way, leaving earlier
                // entries added.
                for (int i = 0; i < value.Count; i++)
                {
                    // value[i] resolves to the int indexer, so entries are read by position and
                    // duplicates under one key are all copied.
                    Add(value.GetKey(i), value[i]);
                }
            }
        }

        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">The value cannot be null</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null. <br/>
        /// <paramref name="value"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">value cannot be the same as the current collection</exception>
        public void Add(string key, KeyValueCollection value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            // Only direct self-insertion is caught; a collection nested deeper that holds this one
            // is not checked.
            if (this == value)
            {
                throw new ArgumentException("value", "Circular reference not allowed");
            }
            BaseAdd(key, value);
        }
        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">The value cannot be null</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null. <br/>
        /// <paramref name="value"/> is null.
        /// </exception>
        public void Add(string key, NullableInt value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            // The NullableInt is stored unwrapped as a plain int, so reads never see a
            // NullableInt. An empty NullableInt fails this cast instead of being stored.
            BaseAdd(key, (int)value);
        }

        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">The value too</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null</exception>
        public void Add(string key, int value)
        {
            ThrowKeyIsNull(key);
            BaseAdd(key, value);
        }

        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">Must be a KeyValueCollection, NullableInt, string, byte[] or int type</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null. <br/>
        /// <paramref name="value"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">Type is not presented</exception>
        public void Add(string key, object value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "null is not supported by KeyValueCollection");
            }

            // The exact-type test means a subclass of KeyValueCollection skips this self-check but
            // still reaches Add(key, collection) below, which repeats it.
            if (value.GetType().Equals(typeof(KeyValueCollection)))
            {
                if (this == value)
                {
                    throw new ArgumentException("value", "Circular reference not allowed");
                }
            }

            // NullableInt is unwrapped before the type test below, because the stored values are
            // limited to int, string, byte[], UtfValue and nested collections.
            NullableInt nullableInt = value as NullableInt;
            if (nullableInt != null)
            {
                BaseAdd(key, (int)nullableInt);
                return;
            }
            // UtfValue is accepted even though the typed Add overloads do not cover it.
            if (value is int || value is string || value is byte[]||value is UtfValue)
            {
                BaseAdd(key, value);
            }
            else
            {
                KeyValueCollection collection = value as KeyValueCollection;
                if (collection != null)
                {
                    Add(key, collection);
                }
                else
                    throw new ArgumentException("Type " + value.GetType() + " is not supported by KeyValueCollection");
            }
        }
        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">The value cannot be null</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null. <br/>
        /// <paramref name="value"/> is null.
        /// </exception>
        public void Add(string key, byte[] value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            BaseAdd(key, value);
        }
        /// <summary>
        /// Adds key/value pair to collection.
        /// </summary>
        /// <param name="key">Key must be a string and cannot be null</param>
        /// <param name="value">The value cannot be null</param>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is null. <br/>
        /// <paramref name="value"/> is null.
        /// </exception>
        public void Add(string key, string value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            BaseAdd(key, value);
        }
        /// <summary>
        /// Resets the collection
        /// </summary>
        public void Clear()
        {
            BaseClear();
        }

        /// <summary>
        /// determines whether the KeyValueCollection contains a specific key
        /// </summary>
        /// <param name="key">Key as string type</param>
        public bool ContainsKey(string key)
        {
            // Because null values are never stored, a null from BaseGet means the key is absent.
            // The comparer given at construction decides matching, ordinal by default.
            return (BaseGet(key) != null);
        }
        /// <summary>
        /// Copies the elements of the current Collection instance to a one-dimensional Array instance, starting at the specified index in the destination array
        /// </summary>
        public void CopyTo(Array destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination", "destination is null.");
            }

            // An index equal to destination.Length is rejected too, so an empty destination array
            // always throws.
            if (index >= destination.Length)
            {
                throw new ArgumentException("index is greater then dest.Length.", "index");
            }

            // Copies only what fits. For example, 5 values into a 10-slot array at index 7 copies
            // 3 of them. Only values are copied, not keys or entries.
            long num = destination.Length - index;
            if (this.AllValues.Length < num)
            {
                num = this.AllValues.Length;
            }
            Array.Copy(this.AllValues, 0L, destination, (long)index, num);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">Object to compare with the current Instance</param>
        /// <returns>Ture or false</returns>
        public override bool Equals(object obj)
        {
            KeyValueCollection dest = obj as KeyValueCollection;
            if (dest == null)
            {
                return false;
            }
            // Counts and hash codes are checked first; entries are then matched one to one by key
            // and value, regardless of order.
            return dest.AllKeys.Length == this.AllKeys.Length &&
                dest.AllValues.Length == this.AllValues.Length &&
                this.GetHashCode() == dest.GetHashCode() &&
                EntriesMatch(dest);
        }

        private bool EntriesMatch(KeyValueCollection dest)
        {
            bool[] used = new bool[dest.Count];
            for (int i = 0; i < Count; i++)
            {
                bool found = false;
                for (int j = 0; j < dest.Count; j++)
                {
                    if (!used[j] && String.Equals(GetKey(i), dest.GetKey(j), StringComparison.Ordinal) &&
                        ValuesEqual(Get(i), dest.Get(j)))
                    {
                        used[j] = true;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool ValuesEqual(object a, object b)
        {
            byte[] ba = a as byte[];
            byte[] bb = b as byte[];
            if (ba != null || bb != null)
            {
                return ba != null && bb != null && ba.SequenceEqual(bb);
            }
            return Object.Equals(a, b);
        }

        /// <summary>
        /// Obtains element by its index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Value of element</returns>
        public object Get(int index)
        {
        
            return BaseGet(index);
        }
        /// <summary>
        /// Obtains element by its key
        /// </summary>
        /// <param name="key">Key of element</param>
        /// <returns>Value of element or null</returns>
        public object Get(string key)
        {
            return BaseGet(key);
        }
        /// <summary>
        /// Obtains element by its key
        /// </summary>
        /// <param name="key">Key of element</param>
        /// <returns>Value of element or null</returns>
        public byte[] GetAsBinary(string key)
        {
            var obj = BaseGet(key);
            return (obj != null && obj.GetType().Equals(typeof(byte[]))) ? (byte[])obj : null;
        }
        /// <summary>
        /// Obtains element by its key
        /// </summary>
        /// <param name="key">Key of element</param>
        /// <returns>Value of element or 0</returns>
        public int GetAsInt(string key)
        {
            var obj = BaseGet(key);
            return (obj != null && obj.GetType().Equals(typeof(int))) ? (int)obj : 0;
        }
        /// <summary>
        /// Obtains element by its key
        /// </summary>
        /// <param name="key">Key of element</param>
        /// <returns>Value of element or null</returns>
        public KeyValueCollection GetAsKeyValueCollection(string key)
        {
            var obj = BaseGet(key);
            return (obj != null && obj.GetType().Equals(typeof(KeyValueCollection))) ? (KeyValueCollection)obj : null;
        }
        /// <summary>
        /// Obtains element by its key
        /// </summary>
        /// <param name="key">Key of element</param>
        /// <returns>Value of element or null</returns>
        public string GetAsString(string key)
        {
            var obj = BaseGet(key);
            return (obj != null && obj.GetType().Equals(typeof(string))) ? (string)obj : null;
        }
        /// <summary>
        /// Serves as a hash function for a particular type
        /// </summary>
        /// <returns>A hash code for the current Object, K.</returns>
        public override int GetHashCode()
        {
            // XOR makes the hash independent of entry order, and a key or value appearing twice
            // cancels itself out.
            int hashCode = typeof(KeyValueCollection).GetHashCode();
            for (int i = 0; i < Count; i++)
            {
                string key = GetKey(i);
                hashCode ^= key.GetHashCode();

                // Arrays hash by reference, so binary values are folded byte by byte to make equal
                // contents hash the same. For example, bytes 1, 2 and 3 contribute 1^2^3 = 0.
                byte[] bytes = (Get(i) as byte[]);
                if (bytes != null)
                {
                    foreach (byte bt in bytes)
                    {
                        hashCode ^= bt;
                    }
                    continue;
                }
                if (Get(i) != null)
                    hashCode ^= Get(i).GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Obtains element key
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Key of element</returns>
        public string GetKey(int index)
        {
            return BaseGetKey(index);
        }

        /// <summary>
        /// Returns all value by key
        /// </summary>
        /// <param name="key">Key of element</param>
        public object[] GetValues(string key)
        {
            var list = new ArrayList();
            for (int i = 0; i < this.Count; i++)
            {
                // String.Compare here uses the culture-sensitive, case-sensitive comparison, not
                // the comparer the collection was built with, so with an ignore-case comparer this
                // may find fewer matches than the key lookup does.
                if (String.Compare(this.GetKey(i), key) == 0)
                {
                    list.Add(this[i]);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Gets a value indicating whether the NameObjectCollectionBase instance contains entries whose keys are not null.
        /// </summary>
        public bool HasKeys()
        {
            return BaseHasKeys();
        }
        /// <summary>
        /// Removes element
        /// </summary>
        /// <param name="key">Key of element</param>
        public void Remove(string key)
        {
            // Removes every entry stored under the key, not only the first.
            BaseRemove(key);
        }

        private void Set(string key, byte[] value)
        {
            ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void Set(string key, KeyValueCollection value)
        {
            ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void Set(string key, NullableInt value)
        {
            ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void Set(string key, int value)
        {
            ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void Set(string key, object value)
        {
            ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null.");
            }
            // Set replaces the first entry with this key, or appends one if the key is absent,
            // unlike Add, which always appends.
            if (value is int || value is string || value is KeyValueCollection || value is byte[] || value is UtfValue)
            {
                BaseSet(key, value);
                return;
            }

            // NullableInt is the only other accepted type and is stored unwrapped as an int.
            if (!(value is NullableInt))
            {
                throw new ArgumentException("Wrong value type.", "value");
            }
            // An empty NullableInt fails this cast rather than being stored.
            BaseSet(key, (int)(NullableInt)value);
        }

        private void Set(string key, string value)
        {
            ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void ThrowKeyIsNull(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "key is null.");
            }
        }
        /// <summary>
        /// Gets the keys of entries.
        /// </summary>
        /// <returns>Array with keys</returns>
        public string[] AllKeys
        {
            get
            {
                return BaseGetAllKeys();
            }
        }
        /// <summary>
        /// Gets the values of entries.
        /// </summary>
        /// <returns>Array with value</returns>
        public object[] AllValues
        {
            get
            {
                return BaseGetAllValues();
            }
        }
        /// <summary>
        /// Gets or sets the entry with specified key.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return BaseGet(key);
            }
            set
            {
                // Assignment goes through the type-checked Set, so the indexer enforces the same
                // value types as Add.
                ThrowKeyIsNull(key);
                Set(key, value);
            }
        }
        /// <summary>
        /// Gets the entry with specified index.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return BaseGet(index);
            }
        }

        /// <summary>
        /// Implement the ISerializable interface
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //Need to save Key as string in serialization process!
            DictionaryEntry[] entriesArray = new DictionaryEntry[this.Count];
            // Each entry is copied with its key cast to string before saving.
            var startIndex = 0;
            foreach(DictionaryEntry entry in this)
                entriesArray[startIndex++] = new DictionaryEntry((string) entry.Key, entry.Value);                
            // Saved under "Entries" beside the base class data.
            info.AddValue("Entries", entriesArray);

            base.GetObjectData(info, context);
        }

        #region Надстройка поверх NameObjectCollection
        
        /// <summary>
        /// Returns an enumerator that iterates through a collection. 
        /// Must be implemented for .NET serialization!!!
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through a collection. </returns>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration yields DictionaryEntry items by position, not keys as the base class
            // would, so foreach over this type sees key/value pairs.
            return new KeyValueDictionaryEnumeratorImpl(this);
        }
        private class KeyValueDictionaryEnumeratorImpl : IDictionaryEnumerator
        {
            private KeyValueCollection coll;
            /// <summary>
            /// Starts before the first element, so MoveNext must run before Current is read.
            /// </summary>
            private int curIdx = -1;

            public KeyValueDictionaryEnumeratorImpl(KeyValueCollection coll)
            {
                this.coll = coll;
            }

            #region IEnumerator Members
            public bool MoveNext()
            {
                curIdx++;
                // Count is read on each call, so entries added during enumeration are included;
                // there is no version check.
                return (curIdx < coll.Count);
            }

            public void Reset()
            {
                curIdx = -1;
            }

            private void ValidateIndex()
            {
                // Reading Current, Key or Value before the first MoveNext or after it returns
                // false throws.
                if (curIdx < 0 || curIdx >= coll.Count)
                {
                    throw new InvalidOperationException("Enumerator is before or after the collection.");
                }
            }

            public object Current
            {
                get
                {
                    return this.Entry;
                }
            }

            #endregion
            #region IDictionaryEnumerator Members

            public DictionaryEntry Entry
            {
                get
                {
                    ValidateIndex();
                    return new DictionaryEntry(coll.GetKey(curIdx), coll.Get(curIdx));
                }
            }

            public object Key
            {
                get
                {
                    ValidateIndex();
                    return coll.GetKey(curIdx);
                }
            }

            public object Value
            {
                get
                {
                    ValidateIndex();
                    return coll.Get(curIdx);
                }
            }

            #endregion
        }
        #endregion


        #region IDictionary Members

        /// <summary>
        /// Gets a value indicating whether the <see cref="KeyValueCollection"/> has a fixed size.
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="KeyValueCollection"/> is read-only.
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #region from ICollection

        /// <summary>
        /// Gets a collection containing the keys in the <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <returns>An <see cref="ICollection"/> containing the keys in the <see cref="KeyValueCollection"/>.</returns>
        public ICollection Keys
        {
            get { return AllKeys; }
        }

        /// <summary>
        /// Removes the element by key
        /// </summary>
        /// <param name="key">Key of element to remove</param>
        public void Remove(object key)
        {
            // A non-string key throws InvalidCastException from this cast.
            Remove((string)key);
        }
        /// <summary>
        /// Gets a collection containing the values in the <see cref="KeyValueCollection"/>
        /// </summary>
        /// <returns>An <see cref="ICollection"/> containing values</returns>
        public ICollection Values
        {
            get { return AllValues; }
        }
        /// <summary>
        /// Gets or sets the element with the specified key.
        /// </summary>
        public object this[object key]
        {
            get
            {
                // A key that is not a string throws InvalidCastException from this cast.
                return this[(string)key];
            }
            set
            {
                this[(string)key] = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns an <see cref="IDictionaryEnumerator"/> for the <see cref="KeyValueCollection"/>
        /// </summary>
        /// <returns>An <see cref="IDictionaryEnumerator"/> that iterates throug the <see cref="KeyValueCollection"/> .</returns>
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return new KeyValueDictionaryEnumeratorImpl(this);
        }

        /// <summary>
        /// Adds an element with the provided key and value to the <see cref="KeyValueCollection"/>.
        /// </summary>
        /// <param name="key">The key of the element to add. It must be of type string.</param>
        /// <param name="value">The value of the element to add.</param>
        public void Add(object key, object value)
        {
            // Routed through the type-checked Add(string, object), so IDictionary callers get the
            // same value rules.
            this.Add((string)key, value);
        }

        /// <summary>
        /// Determines whether the <see cref="KeyValueCollection"/> contains a specific key
        /// </summary>
        /// <param name="key">Key as <see cref="String"/> type.</param>
        /// <returns>true if the <see cref="KeyValueCollection"/> contains an element with the key; otherwise, false. </returns>
        public bool Contains(object key)
        {
            return this.ContainsKey((string)key);
        }

        #endregion
    }
}
