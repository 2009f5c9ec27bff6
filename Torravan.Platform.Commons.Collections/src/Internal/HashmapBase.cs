/*
 * Abstract base for non-generic dictionaries: derived maps implement the declared IDictionary,
 * ICollection and serialization members, and a key can hold several values, read through
 * GetValues. Keys are compared with an ordinal string comparer unless another comparer is passed
 * in or set. Equals and GetHashCode are routed to overridable hooks. Two static helpers compare
 * values and value arrays by content, with byte arrays compared element by element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Torravan.Platform.Commons.Collections.Internal
{
    [Serializable]
    public abstract class HashmapBase: System.Collections.IDictionary, System.Collections.ICollection, System.Collections.IEnumerable, System.Runtime.Serialization.IDeserializationCallback, System.Runtime.Serialization.ISerializable
    {
        private IEqualityComparer keyComparer = StringComparer.Ordinal;
        /// <summary>
        /// Not serialized: the deserialization constructor only stores the info here, and
        /// rebuilding the entries is left to derived classes through OnDeserialization.
        /// </summary>
        [NonSerialized]
        protected SerializationInfo sInfo = null;

        public HashmapBase() { }
        #region Serialization members

        public HashmapBase(SerializationInfo info, StreamingContext context)
        {
            Deserialize(info, context);
        }
        internal void Deserialize(SerializationInfo info, StreamingContext context)
        {
            sInfo = info;
        }

        #endregion

        public HashmapBase(IEqualityComparer comparer)
        {
            keyComparer = comparer;
        }

        public virtual IEqualityComparer KeyComparer
        {
            get { return keyComparer; }
            set { keyComparer = value; }
        }

        public abstract void Remove(Object key);
        public abstract Object[] GetValues(Object key);        
        /// <summary>
        /// Counts by calling GetValues and reading its Length, so GetValues must return an array,
        /// even an empty one, for this to work.
        /// </summary>
        public virtual int GetValuesCount(Object key)
        {
            return GetValues(key).Length;
        }
        public abstract void Add(Object key, Object value);

        public abstract bool Contains(Object key);
        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

        #region IDictionary Members

        public abstract object this[object key] { get; set; }
        public abstract void Clear();
        public abstract bool IsFixedSize { get; }
        public abstract bool IsReadOnly { get; }
        public abstract ICollection Keys { get; }
        public abstract ICollection Values { get; }
        public abstract IDictionaryEnumerator GetEnumerator();
        /// <summary>
        /// Forwards to the derived IDictionaryEnumerator, so a foreach over a map yields
        /// DictionaryEntry items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region ICollection Members

        public abstract void CopyTo(Array array, int index);
        public abstract int Count { get; }
        public abstract bool IsSynchronized { get; }
        public abstract object SyncRoot { get; }

        #endregion

        #region IDeserializationCallback Members

        public abstract void OnDeserialization(Object sender);

        #endregion

        #region Object methods

        public override Boolean Equals(Object obj)
        {
            return EqualsTo(obj);
        }
        protected abstract Object[] GetAllKeys();
        protected abstract Object[] GetAllValues();
        protected abstract bool EqualsTo(Object obj);
        /// <summary>
        /// Starts from the runtime type's hash and XORs in every non-null key and value hash. The
        /// result therefore does not depend on entry order, and null keys or values add nothing.
        /// </summary>
        protected virtual int CalcHashCode()
        {
            Int32 hash = GetType().GetHashCode();
            Object[] keys = GetAllKeys();
            foreach (Object key in keys)
            {
                if (key != null)
                {
                    hash ^= key.GetHashCode();
                }
            }

            Object[] values = GetAllValues();
            foreach (Object val in values)
            {
                if (val != null)
                {
                    hash ^= val.GetHashCode();
                }
            }

            return hash;
        }

        public override Int32 GetHashCode()
        {
            return CalcHashCode();
        }

        #endregion



        
        #region Equality

        /// <summary>
        /// Checks run in this order: same reference, either null, exact runtime type, Equals, then
        /// byte arrays by content. For example, two separate byte[] {1, 2} differ by reference and
        /// fail Equals, then match element by element and return true. An int 1 and a long 1 fail
        /// the type test.
        /// </summary>
        internal static bool AreEqual(object objA, object objB)
        {
            if (object.ReferenceEquals(objA, objB))
            {
                return true;
            }
            if (objA == null || objB == null)
            {
                return false;
            }
            if (objA.GetType() != objB.GetType())
            {
                return false;
            }
            if (objA.Equals(objB))
            {
                return true;
            }

            if (objA is byte[])
            {
                byte[] bytesA = (byte[])objA;
                byte[] bytesB = (byte[])objB;

                if (bytesA.Length != bytesB.Length)
                {
                    return false;
                }
                for (int i = 0; i < bytesA.Length; i++)
                {
                    if (bytesA[i] != bytesB[i])
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both arrays must have the same exact array type, so an object[] and a string[] are
        /// unequal even with equal contents. Elements are then compared with Equals, which for
        /// byte-array elements compares references, not contents.
        /// </summary>
        internal static bool ArrEqual(object[] objA, object[] objB)
        {
            if (object.ReferenceEquals(objA, objB))
            {
                return true;
            }
            if (objA == null || objB == null)
            {
                return false;
            }
            if (objA.GetType() != objB.GetType())
            {
                return false;
            }
            if (objA.Equals(objB))
            {
                return true;
            }


            if (objA.Length != objB.Length)
            {
                return false;
            }
            for (int i = 0; i < objA.Length; i++)
            {
                if (!objA[i].Equals(objB[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }

}
