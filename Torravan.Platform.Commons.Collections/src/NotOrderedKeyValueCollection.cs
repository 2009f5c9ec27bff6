/*
 * Provides the key-value collection variant backed by Hashmap storage, with the same surface as
 * the ordered KeyValueCollection: copy and comparer constructors, a typed lookup for nested
 * collections, a synchronized factory and cloning through the copy constructor. It can also be
 * built from an ordered KeyValueCollection, taking over that collection's key comparer and copying
 * its entries.
 */
using System;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Collections
{
	[Serializable]
	public class NotOrderedKeyValueCollection : Internal.KeyValueCollectionBase<Internal.Hashmap>
	{
        public NotOrderedKeyValueCollection() {}
        public NotOrderedKeyValueCollection(NotOrderedKeyValueCollection col) : base(col) {}
        public NotOrderedKeyValueCollection(System.Collections.IEqualityComparer comparer) : base(comparer) {}
        public NotOrderedKeyValueCollection(NotOrderedKeyValueCollection col, System.Collections.IEqualityComparer comparer) : base(col, comparer) {}
        protected NotOrderedKeyValueCollection(SerializationInfo info, StreamingContext context) : base(info, context) {}
        protected NotOrderedKeyValueCollection(Internal.Hashmap map) : base(map) {}
        /// <summary>
        /// Chains to the comparer constructor first, so the copied keys are matched with the same
        /// comparer as in the source; a null orderedKv throws NullReferenceException when
        /// KeyComparer is read.
        /// </summary>
        public NotOrderedKeyValueCollection(KeyValueCollection orderedKv) : this(orderedKv.KeyComparer)
        {
            this.Add((System.Collections.IDictionary)orderedKv);
        }

        /// <summary>
        /// A stored value that is not a NotOrderedKeyValueCollection, including an ordered
        /// KeyValueCollection, throws InvalidCastException.
        /// </summary>
        public NotOrderedKeyValueCollection GetAsKeyValueCollection(String key)
		{
			return (NotOrderedKeyValueCollection) map[key];
		}

		public static new NotOrderedKeyValueCollection Synchronized(NotOrderedKeyValueCollection col)
		{
			if (col == null) {
				throw new ArgumentNullException("col");
			}
			return new NotOrderedKeyValueCollection(Internal.Hashmap.Synchronized(col.map));
		}

		public override Object Clone()
		{
			return new NotOrderedKeyValueCollection(this);
		}
	}
}
