/*
 * Stores key/value pairs, with repeated keys allowed, in a fixed-depth tree of four-way buckets
 * chosen two hash bits at a time, and adds a wrapper that serializes access behind one lock. A
 * key's hash walks from the root through sixteen levels of child arrays to a leaf bucket, whose
 * pairs array keeps that leaf's entries in insertion order. Add builds that path on demand, Remove
 * empties a leaf, and the next lookup along the same path prunes buckets left empty. Keys, values,
 * enumeration, Count and serialization all walk the tree depth-first by child index, so their
 * orders match each other but follow hash bits rather than insertion. The synchronized wrapper
 * forwards calls to an inner Hashmap, locking most of them on that map's SyncRoot.
 */
using System;
using System.Xml.Schema;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Torravan.Platform.Commons.Collections.Internal
{
    /// <summary>
    /// T is the pair type stored in the leaves; it needs a parameterless constructor because
    /// AddValue builds every entry with new T().
    /// </summary>
    [Serializable]
    public class TypedHashmap<T> : HashmapBase, ISerializable where T : KeyValue,new()
    {
        #region Private classes
        /// <summary>
        /// Helper class for bucket
        /// </summary>
        protected class Bucket
        {
            /// <summary>
            /// Filled only on leaf buckets at the bottom level and grown by one copied array per
            /// add; null means the bucket holds nothing.
            /// </summary>
            public T[] pairs;
            /// <summary>
            /// Holds CountBucketsOnLevel slots indexed by two hash bits; null on leaves and on
            /// buckets whose subtree was pruned.
            /// </summary>
            public Bucket[] child;
            public Bucket()
            {
                // Every bucket creation bumps the shared BucketCounter.Counter, including the root
                // bucket of each new map.
                BucketCounter.Counter++;
            }
        }

        [Serializable]
        private class HashmapEnumerator : IDictionaryEnumerator
        {
            /// <summary>
            /// Takes a snapshot of keys and values at creation, so changes to the map afterwards
            /// are not seen until Reset. Both arrays come from the same depth-first walk, so index
            /// i in each belongs to the same pair.
            /// </summary>
            private TypedHashmap<T> map;
            private object[] alKeys;
            private object[] alVals;
            /// <summary>
            /// -1 places the enumerator before the first entry; MoveNext must be called before
            /// Entry, Key, Value or Current.
            /// </summary>
            private int curIdx = -1;

            public HashmapEnumerator(TypedHashmap<T> hm)
            {
                map = hm;
                alKeys = map.GetAllKeys();
                alVals = map.GetAllValues();
            }

            public DictionaryEntry Entry
            {
                get
                {
                    ValidateIndex();
                    return new DictionaryEntry(alKeys[curIdx], alVals[curIdx]);
                }
            }

            public object Key
            {
                get
                {
                    ValidateIndex();
                    return alKeys[curIdx];
                }
            }

            public object Value
            {
                get
                {
                    ValidateIndex();
                    return alVals[curIdx];
                }
            }

            public object Current
            {
                get { return Entry; }
            }

            public bool MoveNext()
            {
                curIdx++;
                // curIdx keeps growing past the end, and ValidateIndex then throws for any further
                // access.
                return alKeys != null && curIdx < alKeys.Length;
            }

            public void Reset()
            {
                curIdx = -1;
                // Reset takes a fresh snapshot instead of only rewinding, so it picks up changes
                // made since creation.
                alKeys = map.GetAllKeys();
                alVals = map.GetAllValues();
            }

            private void ValidateIndex()
            {
                // Before the first MoveNext or after the last entry, reading throws
                // InvalidOperationException.
                if (curIdx < 0 || curIdx >= alKeys.Length)
                    throw new InvalidOperationException("Enumerator is before or after the collection.");
            }
        }

        #endregion
        #region Constants & Fields

        /// <summary>
        /// Two hash bits select the child at each level, which is why each bucket has four
        /// children.
        /// </summary>
        internal const int BITS_PER_LEVEL = 2;
        /// <summary>
        /// In ShiftHash this mask clears bits 30 and 31, which the signed shift fills from the sign
        /// bit, so a negative hash moves through the levels as if it were shifted without a sign.
        /// </summary>
        internal const int NEW_HASH_MASK = ~(11<<30);
        /// <summary>
        /// Max deep of tree structure
        /// </summary>
        internal const int MaxDeep = 15;
        internal const int CountBucketsOnLevel = 4;
        /// <summary>
        /// Selects the low two bits of the current hash as the child index, 0 to 3.
        /// </summary>
        internal const int BucketIndexMask = 3;
        /// <summary>
        /// sync root
        /// </summary>
        [NonSerialized]
        private Object syncRoot;

        /// <summary>
        /// Example: hash 6 (binary 110) picks child 2 at the first level; ShiftHash gives 1, so
        /// child 1 is next; every later level then uses child 0.
        /// </summary>
        private int ShiftHash(int hash)
        {
            return (hash >> 2) & NEW_HASH_MASK;
        }
        /// <summary>
        /// Root bucket
        /// </summary>
        protected Bucket root = new Bucket();
        #endregion

        #region Constructors & deconstructor

        public TypedHashmap() 
        {
        }

        /// <summary>
        /// Only hands the data to the base; pairs are re-added later in OnDeserialization.
        /// </summary>
        protected TypedHashmap(SerializationInfo info, StreamingContext context) :
            base(info, context) 
        {
        }
        
        public TypedHashmap(IEqualityComparer comparer): base(comparer)
        {
        }

        #endregion
        /// <summary>
        /// String keys are hashed ignoring case with the invariant culture, whatever KeyComparer
        /// is, and KeyComparer is only applied to pairs inside the reached leaf. Keys that
        /// KeyComparer treats as equal are therefore found together only if they also match
        /// ignoring case. With an ordinal comparer, "A" and "a" share a leaf but stay separate
        /// entries. A null key throws NullReferenceException here.
        /// </summary>
        private int GetHash(object key)
        {
            int hashCode = 0;
            if (key is string)
            {
                hashCode = StringComparer.InvariantCultureIgnoreCase.GetHashCode(key);
            }
            else
            {
                hashCode = key.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Adds up pairs in this bucket and in every descendant; each duplicate key counts as its
        /// own pair.
        /// </summary>
        private int GetCountRec(Bucket b)
        {
            int count = 0;
            if (b.pairs != null)
            {
                count = b.pairs.Length;
            }
            if (b.child != null)
            {
                for (int i = 0; i < CountBucketsOnLevel; i++)
                {
                    if (b.child[i] != null)
                    {
                        count += GetCountRec(b.child[i]);
                    }
                }
            }
            return count;
        }

        private void GetAllKeysRec(Bucket b, ref ArrayList al)
        {
            if (b.pairs != null)
            {
                foreach (T kv in b.pairs)
                {
                    al.Add(kv.Key);
                }
            }
            if (b.child != null)
            {
                for (int i = 0; i < CountBucketsOnLevel; i++)
                {
                    if (b.child[i] != null)
                    {
                        GetAllKeysRec(b.child[i], ref al);
                    }
                }
            }
        }

        /// <summary>
        /// A null root.child means nothing was added since creation or Clear, so an empty array is
        /// returned without walking. Otherwise keys come depth-first by child index, and within a
        /// leaf in insertion order.
        /// </summary>
        protected override object[] GetAllKeys()
        {
            ArrayList al = new ArrayList();
            if (root.child == null)
            {
                return al.ToArray();
            }
            GetAllKeysRec(root, ref al);
            return al.ToArray();
        }

        private void GetAllValuesRec(Bucket b, ref ArrayList al)
        {
            if (b.pairs != null)
            {
                foreach (T kv in b.pairs)
                {
                    al.Add(kv.Value);
                }
            }
            if (b.child != null)
            {
                for (int i = 0; i < CountBucketsOnLevel; i++)
                {
                    if (b.child[i] != null)
                    {
                        GetAllValuesRec(b.child[i], ref al);
                    }
                }
            }
        }

        /// <summary>
        /// Visits buckets in the same order as GetAllKeys, which keeps keys and values aligned by
        /// index for the enumerator and for EqualsTo.
        /// </summary>
        protected override object[] GetAllValues()
        {
            ArrayList al = new ArrayList();
            if (root.child == null)
            {
                return al.ToArray();
            }
            GetAllValuesRec(root, ref al);
            return al.ToArray();
        }

        /// <summary>
        /// Returns the leaf for the hash, or null when any bucket on the path is missing. It also
        /// prunes: an emptied leaf is detached at the bottom, and on the way back up a bucket with
        /// no remaining children is detached from its parent. Because of this, read operations such
        /// as Contains and the getter can change the tree.
        /// </summary>
        private Bucket FindBucketRec(Bucket parent, int hash, int deep)
        {
            if (parent.child == null)
            {
                return null;
            }
            Bucket curBucket = parent.child[hash & BucketIndexMask];
            if (curBucket == null)
            {
                return null;
            }

            if (deep == MaxDeep)
            {
                if (curBucket.pairs == null)
                {
                    parent.child[hash & BucketIndexMask] = null;
                    return null;
                }
                return curBucket;
            }
            else
            {
                Bucket res = FindBucketRec(curBucket, ShiftHash(hash), ++deep);
                if (res == null)
                {
                    // One live child keeps curBucket in place; the lookup still answers null.
                    for (int i = 0; i < CountBucketsOnLevel; i++)
                    {
                        if (curBucket.child[i] != null)
                        {
                            return null;
                        }
                    }
                    curBucket.child = null;
                    parent.child[hash & BucketIndexMask] = null;
                }
                return res;
            }
        }

        /// <summary>
        /// Creates missing child arrays and buckets along the path and returns the leaf, so unlike
        /// FindBucketRec it never returns null. For hash 6 it makes root.child[2], then that
        /// bucket's child[1], then child[0] at each of the fourteen remaining levels.
        /// </summary>
        private Bucket CreateBucketRec(Bucket parent, int hash, int deep)
        {
            if (parent.child == null)
            {
                parent.child = new Bucket[CountBucketsOnLevel];
            }

            Bucket curBucket = parent.child[hash & BucketIndexMask];
            if (curBucket == null)
            {
                curBucket = parent.child[hash & BucketIndexMask] = new Bucket();
            }

            if (deep == MaxDeep)
            {
                return curBucket;
            }
            else
            {
                return CreateBucketRec(curBucket, ShiftHash(hash), ++deep);
            }
        }

        private Bucket FindBucket(object key)
        {
            int hash = GetHash(key);
            return FindBucketRec(root, hash, 0);
        }

        private Bucket CreateBucket(object key)
        {
            int hash = GetHash(key);
            return CreateBucketRec(root, hash, 0);
        }

        /// <summary>
        /// A new pair is always appended, even when the key is already present, which is how one
        /// key can hold several values.
        /// </summary>
        protected virtual void AddValue(Bucket b, object key, object value)
        {
            T kv = new T();
            kv.Key = key;
            kv.Value = value;
            AddValue(b, kv);
        }

        /// <summary>
        /// Sixteen levels of two bits use all 32 hash bits, so a leaf holds only keys with equal
        /// hash codes; each append copies the leaf's whole array.
        /// </summary>
        protected void AddValue(Bucket b, T kv)
        {
            if (b.pairs == null)
            {
                b.pairs = new T[1];
                b.pairs[0] = kv;
            }
            else
            {
                T[] arr = new T[b.pairs.Length + 1];
                b.pairs.CopyTo(arr, 0);
                arr[b.pairs.Length] = kv;
                b.pairs = arr;
            }
        }

        /// <summary>
        /// Expects b.pairs to be non-null; it is reached only through the object overload, which
        /// checks. It collects the values of every pair that KeyComparer matches, in insertion
        /// order, and leaves vals null when none match.
        /// </summary>
        private bool FindKeyValues(Bucket b, string key, out object[] vals)
        {
            vals = null;
            ArrayList al = new ArrayList();
            foreach (T kv in b.pairs)
            {
                if (KeyComparer.Equals(key, kv.Key))
                {
                    al.Add(kv.Value);
                }
            }

            if (al.Count > 0)
            {
                vals = (object[])al.ToArray();
                return true;
            }
            return false;
        }

        private int FindKeyValuesCount(Bucket b, string key)
        {
            int count = 0;
            foreach (T kv in b.pairs)
            {
                if (KeyComparer.Equals(key, kv.Key))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Non-string keys match only pairs whose key has exactly the same runtime type and is
        /// Equal. An int 1 and a long 1 both hash to 1 and share a leaf, but they stay separate
        /// keys.
        /// </summary>
        private bool FindKeyValues(Bucket b, object key, out object[] vals)
        {
            vals = null;
            if (b.pairs == null)
            {
                return false;
            }
            if (key is string)
            {
                return FindKeyValues(b, (string)key, out vals);
            }
            else
            {
                Type keyType = key.GetType();
                ArrayList al = new ArrayList();
                foreach (T kv in b.pairs)
                {
                    if (kv.Key.GetType().Equals(keyType) && kv.Key.Equals(key))
                    {
                        al.Add(kv.Value);
                    }
                }

                if (al.Count > 0)
                {
                    vals = al.ToArray();
                    return true;
                }
            }
            return false;
        }

        private int FindKeyValuesCount(Bucket b, object key)
        {
            if (b.pairs == null)
            {
                return 0;
            }
            if (key is string)
            {
                return FindKeyValuesCount(b, (string)key);
            }
            else
            {
                int count = 0;
                Type keyType = key.GetType();
                foreach (T kv in b.pairs)
                {
                    if (kv.Key.GetType().Equals(keyType) && kv.Key.Equals(key))
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        private T FindFirstValue(Bucket b, string key)
        {
            foreach (T kv in b.pairs)
            {
                if (KeyComparer.Equals(key, kv.Key))
                {
                    return kv;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns the first matching pair, or default(T), which is null for this class type;
        /// callers treat null as not found.
        /// </summary>
        private T FindFirstValue(Bucket b, object key)
        {
            if (b.pairs == null)
            {
                return default(T);
            }
            if (key is string)
            {
                return FindFirstValue(b, (string)key);
            }
            else
            {
                Type keyType = key.GetType();
                foreach (T kv in b.pairs)
                {
                    if (kv.Key.GetType().Equals(keyType) && kv.Key.Equals(key))
                    {
                        return kv;
                    }
                }
            }
            return default(T);
        }


        /// <summary>
        /// Pairs whose key has another runtime type are kept. Of the rest, every pair matching the
        /// key is dropped, strings compared with KeyComparer and others with Equals. When nothing
        /// remains, pairs is set to null so that a later FindBucketRec can prune the leaf.
        /// </summary>
        private void RemoveKeyValues(Bucket b, object key)
        {
            if (b.pairs == null)
            {
                return;
            }
            Type keyType = key.GetType();
            ArrayList al = new ArrayList();
            foreach (T kv in b.pairs)
            {
                if (kv.Key.GetType().Equals(keyType))
                {
                    if (key is string)
                    {
                        if (KeyComparer.Equals(key, kv.Key))
                        {
                            continue;
                        }
                    }
                    else if (kv.Key.Equals(key))
                    {
                        continue;
                    }
                    al.Add(kv);
                }
                else
                {
                    al.Add(kv);
                }
            }

            if (al.Count > 0)
            {
                b.pairs = (T[])al.ToArray(typeof(T));
            }
            else
            {
                b.pairs = null;
            }
        }

        #region IDictionary, ICollection, IEnumerable, ICloneable overrides

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsFixedSize { 
            get { return false; } 
        }

        public override IDictionaryEnumerator GetEnumerator()
        {
            return new HashmapEnumerator(this);
        }

        /// <summary>
        /// Reuses the path when it exists and builds it otherwise; no check is made for an existing
        /// key.
        /// </summary>
        public override void Add(object key, object value)
        {
            Bucket b = FindBucket(key);
            if (b == null)
            {
                b = CreateBucket(key);
            }
            AddValue(b, key, value);
        }

        /// <summary>
        /// Dropping root.child discards the whole tree at once; Count and the key and value lists
        /// then report empty.
        /// </summary>
        public override void Clear()
        {
            root.child = null;
            root.pairs = null;
        }

        /// <summary>
        /// The lookup may prune empty buckets along the way.
        /// </summary>
        public override bool Contains(object key)
        {
            Bucket b = FindBucket(key);
            if (b == null)
            {
                return false;
            }
            return FindFirstValue(b, key) != null;
        }

        public override ICollection Keys
        {
            get { return GetAllKeys(); }
        }

        /// <summary>
        /// Only empties the leaf; the now-empty path stays in place until the next FindBucket on
        /// the same hash removes it.
        /// </summary>
        public override void Remove(object key)
        {
            Bucket b = FindBucket(key);
            if (b == null)
            {
                return;
            }
            RemoveKeyValues(b, key);
        }

        public override ICollection Values
        {
            get { return GetAllValues(); }
        }

        public override object[] GetValues(object key)
        {
            // If a bucket is found but nothing matches, FindKeyValues sets values to null, so
            // an empty array is returned in that case.
            object[] values = new object[0];
            Bucket b = FindBucket(key);
            if (b == null)
            {
                return values;
            }
            if (!FindKeyValues(b, key,out values))
            {
                return new object[0];
            }
            return values;
        }

        public override int GetValuesCount(object key)
        {
            Bucket b = FindBucket(key);
            if (b == null)
            {
                return 0;
            }
            return FindKeyValuesCount(b, key);
        }

        /// <summary>
        /// Returns the value of the first matching pair, so a missing key and a stored null both
        /// give null.
        /// </summary>
        public override object this[object key]
        {
            get
            {
                Bucket b = FindBucket(key);
                if (b == null)
                {
                    return null;
                }
                T kv = FindFirstValue(b, key);
                if (kv != null)
                {
                    return kv.Value;
                }
                return null;
            }
            // Overwrites the first matching pair in place and also stores the given key, so under
            // a case-insensitive comparer the key's spelling is replaced. Other pairs with the
            // same key are kept. Without a match, Add appends a new pair and looks up the bucket
            // again.
            set
            {
                Bucket b = FindBucket(key);
                if (b == null)
                {
                    Add(key, value);
                }
                else
                {
                    T kv = FindFirstValue(b, key);
                    if (kv != null)
                    {
                        kv.Key = key;
                        kv.Value = value;
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Copies values only, not DictionaryEntry pairs. An index at or past array.Length throws
        /// even for an empty map, so a zero-length array always fails; a target too short for all
        /// values makes Array.CopyTo throw.
        /// </summary>
        public override void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (index >= array.Length)
            {
                throw new ArgumentException("index is greater then array.Length.", "index");
            }
            object[] vals = GetAllValues();
            if (vals != null && vals.Length > 0)
            {
                vals.CopyTo(array, index);
            }
        }


        /// <summary>
        /// Walks the whole tree on every call; the total is not cached.
        /// </summary>
        public override int Count
        {
            get
            {
                if (root.child == null)
                {
                    return 0;
                }
                return GetCountRec(root);
            }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// CompareExchange installs only the first object when threads race, so every caller gets
        /// the same lock object.
        /// </summary>
        public override object SyncRoot
        {
            get
            {
                if (syncRoot == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref syncRoot, new object(), null);
                }
                return syncRoot;
            }
        }

        /// <summary>
        /// Stores the comparer and a flat array of pairs, not the bucket tree. Count is read before
        /// enumerating; the enumerator's snapshot yields the same number of pairs when nothing
        /// changes in between, which fills entries exactly.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            DictionaryEntry[] entries = new DictionaryEntry[Count];
            int i = 0;
            info.AddValue("KeyComparer", KeyComparer, typeof(IEqualityComparer));
            foreach (DictionaryEntry de in this)
            {
                entries[i++] = new DictionaryEntry(de.Key, de.Value);
            }
            info.AddValue("Entries", entries);
        }

        /// <summary>
        /// Rebuilds the tree by re-adding each saved pair, so bucket positions come from hash codes
        /// computed in the current process. It runs only while the tree is empty, and sInfo must
        /// still hold the saved data or SerializationException is thrown. Clearing sInfo afterwards
        /// drops the reference to that data.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            if (root.child == null)
            {
                if (sInfo == null)
                {
                    throw new SerializationException("Invalid OnDeserialization");
                }
                KeyComparer = (IEqualityComparer)sInfo.GetValue("KeyComparer", typeof(IEqualityComparer));
                DictionaryEntry[] entries = (DictionaryEntry[])sInfo.GetValue("Entries", typeof(DictionaryEntry[]));
                foreach (DictionaryEntry entry in entries)
                {
                    Add(entry.Key, entry.Value);
                }
                sInfo = null;
            }
        }        


        /// <summary>
        /// Only another TypedHashmap of the same T can match. Keys and values are compared as
        /// traversal-ordered arrays through ArrEqual; since a leaf keeps insertion order, keys with
        /// equal hashes added in different orders give different arrays.
        /// </summary>
        protected override bool EqualsTo(object obj)
        {
            TypedHashmap<T> ih = obj as TypedHashmap<T>;
            if (ih == null)
                return false;
            return ArrEqual(GetAllKeys(), ih.GetAllKeys()) && ArrEqual(GetAllValues(), ih.GetAllValues());
        }

        #endregion
    }
    /// <summary>
    /// TypedHashmap fixed to KeyValue pairs, plus the Synchronized factory that wraps one in a
    /// locking wrapper.
    /// </summary>
    [Serializable]
    public class Hashmap : TypedHashmap<KeyValue>
    {
        /// <summary>
        /// Thread-safe wrapper for Hashmap
        /// </summary>
        [Serializable]
        internal class SyncHashmap : Hashmap
        {
            /// <summary>
            /// Every overridden member forwards to this map. Locks are taken on map.SyncRoot, which
            /// the wrapper also returns as its own SyncRoot, so callers locking on either exclude
            /// the same operations.
            /// </summary>
            protected Hashmap map;

            internal SyncHashmap(Hashmap map)
            {
                this.map = map;
            }

            /// <summary>
            /// Both the base and the inner map are built from the same serialization data.
            /// </summary>
            protected SyncHashmap(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                map = new Hashmap(info, context);
            }

            public override IEqualityComparer KeyComparer
            {
                get { return map.KeyComparer; }
                set { map.KeyComparer = value; }
            }

            public override void Add(object key, object value)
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

            public override bool Contains(object key)
            {
                // Lookups such as Contains and the getter take the lock, because they may prune
                // empty buckets; Count does not.
                lock (map.SyncRoot)
                {
                    return map.Contains(key);
                }
            }

            public override void CopyTo(Array array, int index)
            {
                lock (map.SyncRoot)
                {
                    map.CopyTo(array, index);
                }
            }

            /// <summary>
            /// Serialization calls forward without taking the lock.
            /// </summary>
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                map.GetObjectData(info, context);
            }

            public override void OnDeserialization(object sender)
            {
                map.OnDeserialization(sender);
            }

            public override void Remove(object key)
            {
                lock (map.SyncRoot)
                {
                    map.Remove(key);
                }
            }

            public override int Count
            {
                get { return map.Count; }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object this[object key]
            {
                get
                {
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

            /// <summary>
            /// GetAllKeys builds a new array, so the result stays valid after the lock is released;
            /// Values works the same way.
            /// </summary>
            public override ICollection Keys
            {
                get {
                    ICollection res;
                    lock (map.SyncRoot)
                    {
                        res = map.Keys;
                    }
                    return res;
                }
            }

            public override object SyncRoot
            {
                get { return map.SyncRoot; }
            }

            public override ICollection Values
            {
                get
                {
                    ICollection res;
                    lock (map.SyncRoot)
                    {
                        res = map.Values;
                    }
                    return res;
                }
            }

            /// <summary>
            /// Takes no lock; enumerating the wrapper reaches this through HashmapEnumerator, so
            /// its snapshots are taken unlocked.
            /// </summary>
            protected override object[] GetAllKeys()
            {
                return map.GetAllKeys();
            }


            protected override object[] GetAllValues()
            {
                return map.GetAllValues();
            }

            public override int GetValuesCount(object key)
            {
                lock (map.SyncRoot)
                {
                    return map.GetValuesCount(key);
                }
            }

            /// <summary>
            /// Scans every pair under the lock and matches with KeyComparer instead of walking to a
            /// leaf, so for non-string keys the comparer decides rather than the type-and-Equals
            /// rule used by TypedHashmap. An empty array is returned when nothing matches.
            /// </summary>
            public override object[] GetValues(object key)
            {
                object[] values = new object[0];
                ArrayList al=new ArrayList();
                lock (map.SyncRoot)
                {
                    foreach (DictionaryEntry de in map)
                    {
                        if (KeyComparer.Equals(key, de.Key))
                        {
                            al.Add(de.Value);
                        }
                    }
                }
                if (al.Count > 0)
                {
                    values = al.ToArray();
                }
                return values;
            }
        }
        #region Constructors & deconstructor

        public Hashmap()
        {
        
        }

        protected Hashmap(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        
        }

        public Hashmap(IEqualityComparer comparer)
            : base(comparer)
        {
        }
        #endregion

        #region Static and public methods [Hashtable]

        /// <summary>
        /// Thread-safe wrapper for Hashmap
        /// </summary>
        public static Hashmap Synchronized(Hashmap map)
        {
            // The wrapper shares the given map rather than copying it, so calls made directly on
            // that map take no lock.
            if (map == null)
                throw new ArgumentNullException("map");
            return new SyncHashmap(map);
        }

        #endregion
    }
}
