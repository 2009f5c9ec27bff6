using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Collections.Internal
{
    /// <summary>
    /// Public facade over a HashmapBase that accepts only string keys and Int32, string, byte[],
    /// UtfValue and nested collections as values. Null is always rejected.
    /// </summary>
    [Serializable]
    public class KeyValueCollectionBase<T> : ISerializable, IDictionary, ICollection, IEnumerable, ICloneable, IDeserializationCallback where T : HashmapBase, new()
    {
        #region Constructors & deconstructor

        /// <summary>
        /// Creates new instance of <see cref="KeyValueCollection"/> class with default values.
        /// </summary>
        public KeyValueCollectionBase()
            : this((IEqualityComparer)StringComparer.Ordinal)
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="KeyValueCollection"/> class as copy of another instance.
        /// </summary>
        /// <param name="col">Instance of <see cref="KeyValueCollection"/> to copy.</param>
        public KeyValueCollectionBase(KeyValueCollectionBase<T> col) : this(col, col.KeyComparer)
        {
        }

        /// <summary>
        /// Root map
        /// </summary>
        internal T map = new T();

        public KeyValueCollectionBase(IEqualityComparer comparer)
        {
            map.KeyComparer = comparer;
        }

        /// <summary>
        /// The comparer is set before Add(col), so copied entries are stored under the new
        /// comparer.
        /// </summary>
        public KeyValueCollectionBase(KeyValueCollectionBase<T> col, IEqualityComparer comparer)
            : this(comparer)
        {
            Add(col);
        }

        protected KeyValueCollectionBase(SerializationInfo info, StreamingContext context)
        {
            map.Deserialize(info, context);
        }

        protected KeyValueCollectionBase(T map)
        {
            this.map = map;
        }

        #endregion

        #region Public Properties

        public IEqualityComparer KeyComparer
        {
            get { return map.KeyComparer; }
            set { map.KeyComparer = value; }
        }


        #endregion

        #region IDictionary members wrapping

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">
        /// The value as non-modifiable instance of <see cref="object">System.Object</see>. 
        /// Some consumers may require Int32, String, or KeyValueCollection types here while others handle<see cref="object">object</see> instances. 
        /// </param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        /// <exception cref="ArgumentException">If <c>value</c> consists some unsupported type of object.</exception>
        public void Add(string key, object value)
        {
            ThrowKeyIsNull(key);
            if (value != null)
            {
                if (value is NullableInt)
                {
                    // A NullableInt is unwrapped and stored as a plain Int32. UtfValue is kept as
                    // is.
                    Add(key, (NullableInt)value);
                    return;
                }
                if (value is UtfValue)
                {
                    Add(key, (UtfValue)value);
                    return;
                }
                else if (value is Int32 || value is string || value is byte[])
                {
                    map.Add(key, value);
                    return;
                }
                else if (value is KeyValueCollectionBase<T>)
                {
                    Add(key, (KeyValueCollectionBase<T>)value);
                    return;
                }
            }
            else
            {
                throw new ArgumentNullException("value", "null is not supported by KeyValueCollection");
            }
            // Reached for any value type not listed above, including a nested collection of a
            // different map type.
            throw new ArgumentException("Type " + value.GetType() + " is not supported by KeyValueCollection");
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">Instance of <see cref="KeyValueCollection"/>.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        /// <exception cref="ArgumentException">If <c>value</c> consists some unsupported type of object.</exception>
        public void Add(string key, KeyValueCollectionBase<T> value)
        {
            this.ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            map.Add(key, value);
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">an instance of <see cref="int">System.Int32</see>.</param>
        /// <exception cref="ArgumentException">If <c>key</c> is a null reference.</exception>
        public void Add(string key, Int32 value)
        {
            this.ThrowKeyIsNull(key);
            map.Add(key, value);
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">an instance of <see cref="NullableInt">NullableInt</see> type.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        public void Add(string key, NullableInt value)
        {
            this.ThrowKeyIsNull(key);
            if (value == null || value.IsNull)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            map.Add(key, value.Value);
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">an instance on <see cref="string">String</see> type.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        public void Add(string key, string value)
        {
            this.ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            map.Add(key, value);
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">an instance on <see cref="string">String</see> type.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        public void Add(string key, UtfValue value)
        {
            this.ThrowKeyIsNull(key);
            if (value == (UtfValue)null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            if(value.Value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            map.Add(key, value);
        }

        /// <summary>
        /// Adds a new entry with the specified key and value into the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">an instance on <see cref="byte">System.Byte[]</see> type.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        public void Add(string key, byte[] value)
        {
            this.ThrowKeyIsNull(key);
            if (value == null)
            {
                throw new ArgumentNullException("value", "value is null");
            }
            map.Add(key, value);
        }

        /// <summary>
        /// Adds an entries of specified <c>IDictionary</c> instance into the current instance.
        /// </summary>
        /// <param name="col"></param>
        public void Add(IDictionary col)
        {
            if (col == null)
            {
                return;
            }
            // Adding a collection to itself would enumerate the map while it grows.
            if(col == this)
            {
                throw new ArgumentException("kvlist can not add itself", "col");
            }
            foreach (DictionaryEntry entry in col)
            {
                // Cloneable values are copied so nested collections are not shared with the
                // source. Keys must be strings, or the cast throws.
                if(entry.Value is ICloneable)
                {
                    Add((string)entry.Key, ((ICloneable)entry.Value).Clone());
                }
                else
                {
                    Add((string)entry.Key, entry.Value);
                }
                
            }
        }

        /// <summary>
        /// Returns the value associated with the specified key from this <c>KeyValueCollection</c> instance.
        /// </summary>
        /// <param name="key">The value's key to return.</param>
        /// <returns>The value associated with specified key or null value if none is found.</returns>
        public object Get(string key)
        {
            return map[key];
        }

        /// <summary>
        /// Gets the value indicating whether a specific key is already in this <c>KeyValueCollection</c> instance.
        /// </summary>
        /// <param name="key">Key to check for.</param>
        /// <returns>True if the key exists in this collection. False otherwise.</returns>
        public bool ContainsKey(string key)
        {
            return map.Contains(key);
        }

        /// <summary>
        /// Accepts a bare key, a KeyValue or a DictionaryEntry; the last two check both key and
        /// value.
        /// </summary>
        public bool Contains(Object key)
        {
            if (key is String) return map.Contains(key);
            var kvPair = key as KeyValue;
            if (kvPair != null) return Contains(kvPair.Key, kvPair.Value);
            if (key is DictionaryEntry)
            {
                var entry = (DictionaryEntry)key;
                return Contains(entry.Key, entry.Value);
            }
            return map.Contains(key);
        }

        /// <summary>
        /// Returns a value associated with the specified key from this <c>KeyValueCollection</c> instance.
        /// </summary>
        /// <param name="key">The key of the value to return.</param>
        /// <returns>The value associated with specified key.</returns>
        public int GetAsInt(string key)
        {
            // Throws if the key is missing, because null cannot be unboxed to int.
            return (int)map[key];
        }

        /// <summary>
        /// Returns the value associated with the specified key from this <c>KeyValueCollection</c> instance.
        /// </summary>
        /// <param name="key">The key of the value to return.</param>
        /// <returns>The value associated with specified key or null if none is found (or it is not a string).</returns>
        public string GetAsString(string key)
        {
            object obj = map[key];
            // UtfValue entries are unwrapped, so callers get a string either way.
            if(obj is UtfValue)
            {
                return ((UtfValue)obj).Value;
            } else
            {
                return obj as string;
            }
        }

        public UtfValue GetAsUtfValue(string key)
        {
            return (UtfValue)map[key];
        }

        /// <summary>
        /// Returns a value associated with the specified key from this <c>KeyValueCollection</c> instance assuming value is a byte array.
        /// </summary>
        /// <param name="key">The key of the value to return.</param>
        /// <returns>The value associated with specified key or null if none is found.</returns>
        public byte[] GetAsBinary(string key)
        {
            return (byte[])map[key];
        }


        /// <summary>
        /// Return values of all entries with specified key
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>Set of value</returns>
        public object[] GetValues(string key)
        {
            return map.GetValues(key);
        }

        /// <summary>
        /// Count of all entries with specified key
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>Count of values</returns>
        public int GetValuesCount(string key)
        {
            return map.GetValuesCount(key);
        }

        /// <summary>
        /// Returns the value indicating whether the collection contains any entries.
        /// </summary>
        public bool HasKeys()
        {
            return map.Count > 0;
        }

        /// <summary>
        /// Removes all entries with the specified key from the current instance.
        /// </summary>
        /// <param name="key">The key to remove.</param>
        public void Remove(string key)
        {
            map.Remove(key);
        }

        public void Set(string key, Int32 value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        public void Set(string key, NullableInt value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        public void Set(string key, string value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }
        public void Set(string key, UtfValue value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        public void Set(string key, byte[] value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        public void Set(string key, KeyValueCollection value)
        {
            this.ThrowKeyIsNull(key);
            Set(key, (object)value);
        }

        private void ThrowKeyIsNull(string key)
        {
            if(key == null)
            {
                throw new ArgumentNullException("key", "key is null.");
            }
        }

        /// <summary>
        /// Sets the specified key and value to the current instance while removing all entries with the specified key from the current instance.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">The value as an instance of <see cref="object">Object</see>. Some consumers may require either the<see cref="int">Int32</see> or <see cref="string">String</see> types.</param>
        /// <exception cref="ArgumentNullException">If <c>key</c> or <c>value</c> is a null reference.</exception>
        /// <exception cref="ArgumentException">If value is of unknown type.</exception>
        public void Set(string key, object value)
        {
            this.ThrowKeyIsNull(key);
            if(value == null)
            {
                throw new ArgumentNullException("value", "value is null.");
            }

            // A NullableInt that is null, or any other type, ends at the ArgumentException below.
            if (value is Int32 || value is string || value is KeyValueCollection || value is byte[])
            {
                this.BaseSet(key, value);
                return;
            }

            if(value is UtfValue)
            {
                if(((UtfValue)value).Value == null)
                {
                    throw new ArgumentNullException("value", "value is null.");
                }
                this.BaseSet(key, value);
                return;
            }

            if (value is NullableInt && !((NullableInt)value).IsNull)
            {
                BaseSet(key, ((NullableInt)value).Value);
                return;
            }

            throw new ArgumentException("Wrong value type.", "value");
        }

        /// <summary>
        /// Sets the specified key and value to the underlying map.
        /// </summary>
        /// <param name="key">The key of the value to add.</param>
        /// <param name="value">The value as an instance of <see cref="object">Object</see>.</param>
        private void BaseSet(string key, object value)
        {
            map[key] = value;
        }

        /// <summary>
        /// Returns all the available keys as a string array.
        /// </summary>
        /// <returns>A new instance of <see cref="string">String[]</see> containing all available keys.</returns>
        public string[] AllKeys
        {
            get
            {
                // Throws InvalidCastException if any key stored through IDictionary.Add is not a
                // string.
                return (string[])new ArrayList(map.Keys).ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Returns all the available values as an array of objects.
        /// </summary>
        /// <returns>A new instance of <see cref="object">Object[]</see> containing all available values.</returns>
        public object[] AllValues
        {
            get
            {
                return new ArrayList(map.Values).ToArray();
            }
        }

        /// <summary>
        /// Gets the first value associated with the specified key or sets the value for the key.
        /// </summary>
        /// <param name="key">The key of the value.</param>
        public object this[string key]
        {
            get
            {
                return map[key];
            }
            set
            {
                Set(key, value);
            }
        }

        #endregion

        #region Overrides

        internal static bool CompareByteArrays(byte[] source, byte[] dest)
        {
            if (Object.ReferenceEquals(source, dest))
            {
                return true;
            }
            if (source == null || dest == null)
            {
                return false;
            }
            // Arrays of different length are unequal. The loop below then compares byte by byte
            // using long indexes.
            if (source.LongLength != dest.LongLength)
            {
                return false;
            }
            for (long i = 0; i < source.LongLength; i++)
            {
                if (source[i] != dest[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares with another instance of <see cref="KeyValueCollectionBase{T}"/>.
        /// </summary>
        /// <param name="obj">Another instance to compare with.</param>
        /// <returns>Returns True if specified instances are equal. False otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
                return true;

            KeyValueCollectionBase<T> other = obj as KeyValueCollectionBase<T>;
            if (other == null)
                return false;

            if (map is KvListTableImpl)
            {
                return map.Equals(other.map);
            }

            // A cheap count check before the key and value arrays are built.
            if (other.map.Count != map.Count)
            {
                return false;
            }

            HashmapBase ownMap = map;
            HashmapBase otherMap = other.map;
            if (ownMap != null && otherMap != null)
            {
                // Keys and values are compared position by position, so equal contents in a
                // different traversal order are reported as unequal.
                object[] ownKeys = ownMap.Keys as object[];
                object[] otherKeys = otherMap.Keys as object[];
                if (ownKeys == null || otherKeys == null || ownKeys.Length != otherKeys.Length)
                {
                    return false;
                }
                for (int i = 0; i < ownKeys.Length; i++)
                {
                    if (!ownKeys[i].Equals(otherKeys[i]))
                    {
                        return false;
                    }
                }

                object[] ownValues = ownMap.Values as object[];
                object[] otherValues = otherMap.Values as object[];
                if (ownValues == null || otherValues == null || ownValues.Length != otherValues.Length)
                {
                    return false;
                }
                for (int i = 0; i < ownValues.Length; i++)
                {
                    // Byte arrays are compared by content, because Equals on arrays is reference
                    // equality.
                    bool same = ownValues[i] is byte[]
                        ? CompareByteArrays(ownValues[i] as byte[], otherValues[i] as byte[])
                        : ownValues[i].Equals(otherValues[i]);
                    if (!same)
                    {
                        return false;
                    }
                }
                return true;
            }

            // Fallback multiset check used when Keys or Values are not object arrays. It checks
            // both directions, with counts per key.
            foreach (DictionaryEntry entry in this)
            {
                object[] otherEntries = other.GetValues((string)entry.Key);
                if (GetValuesCount((string)entry.Key) != otherEntries.Length || !other.Contains(entry.Value, otherEntries))
                {
                    return false;
                }
            }

            foreach (DictionaryEntry entry in other)
            {
                if (!Contains(entry.Key, entry.Value))
                {
                    return false;
                }
            }
            return true;
        }

        private bool Contains(object key, object value)
        {
            return Contains(value,GetValues((string)key));
        }

        private bool Contains(object value, object[] values)
        {
            foreach (object val in values)
            {
                if (value == null && val == null)
                    return true;
                if (value != null)
                {
                    if (value is byte[])
                    {
                        if (CompareByteArrays(value as byte[], val as byte[]))
                            return true;
                    }
                    else if (value.Equals(val))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Override of the default <see cref="object">Object</see> class method.
        /// </summary>
        /// <returns>The computed hash code value.</returns>
        public override int GetHashCode()
        {
            if (map is KvListTableImpl)
            {
                return map.GetHashCode();
            }

            int hash = typeof(KeyValueCollectionBase<T>).GetHashCode();
            int multiplier = 37;
            foreach (DictionaryEntry entry in this)
            {
                string entryKey = (string)entry.Key;
                // Every key is mixed in with XOR, so for unordered maps the multiplier stays 37
                // and the hash does not depend on order.
                hash ^= entryKey.GetHashCode() * multiplier.GetHashCode();

                // Ordered maps take the position of an entry into account.
                if (map is OrderedHashmap)
                {
                    multiplier++;
                }
                if (map is OrderedHashmapImpl)
                {
                    multiplier++;
                }

                object entryValue = entry.Value;
                byte[] bytes = entryValue as byte[];
                if (bytes != null)
                {
                    byte[] digest = HashCalculator.ComputeHash(bytes);
                    for (int i = 0; i < digest.Length; i++)
                    {
                        // The digest bytes are spread across the four byte positions of the int,
                        // so arrays with equal content give equal hashes.
                        hash ^= digest[i] << (i % 4) * 8;
                    }
                }
                else
                {
                    hash ^= entryValue.GetHashCode();
                }
            }
            return hash;
        }

        public override string ToString()
        {
            Processor.KeyValuePrinter printer = Processor.KeyValuePrinter.DefaultPrinter;
            return printer.ToString<T>(this);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            map.GetObjectData(info, context);
        }

        #endregion

        #region IDictionary, ICollection, IEnumerable, ICloneable overrides

        /// <summary>
        /// Goes straight to the map, skipping the key and value type checks of the public Add
        /// overloads.
        /// </summary>
        void IDictionary.Add(Object key, Object value)
        {
            map.Add(key, value);
        }

        public void Clear()
        {
            map.Clear();
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return map.GetEnumerator();
        }

        public bool IsFixedSize
        {
            get { return map.IsFixedSize; }
        }

        public bool IsReadOnly
        {
            get { return map.IsReadOnly; }
        }

        public ICollection Keys
        {
            get { return map.Keys; }
        }

        void IDictionary.Remove(Object key)
        {
            map.Remove(key);
        }

        public ICollection Values
        {
            get { return map.Values; }
        }

        object IDictionary.this[Object key]
        {
            get
            {
                return map[key];
            }
            set
            {
                // Goes straight to the map setter, skipping Set's value validation.
                map[key] = value;
            }
        }

        public void CopyTo(Array array, int index)
        {
            map.CopyTo(array, index);
        }

        public int Count
        {
            get { return map.Count; }
        }

        public bool IsSynchronized
        {
            get { return map.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return map.SyncRoot; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return map.GetEnumerator();
        }

        public void OnDeserialization(object sender)
        {
            map.OnDeserialization(sender);
        }

        public virtual object Clone()
        {
            // The copy takes the same comparer and deep-copies cloneable values through
            // Add(IDictionary).
            return new KeyValueCollectionBase<T>(this);
        }

        #endregion
    }
}
