/*
 * Provides the ordered key-value collection by binding KeyValueCollectionBase to KvListTableImpl
 * storage. It adds a typed lookup for nested collections, a factory for synchronized instances and
 * cloning through the copy constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Collections
{
	[Serializable]
	public class KeyValueCollection : Internal.KeyValueCollectionBase<Internal.KvListTableImpl>
	{
		public KeyValueCollection() {}
		public KeyValueCollection(KeyValueCollection col) : base(col) {}
		public KeyValueCollection(System.Collections.IEqualityComparer comparer) : base(comparer) {}
		public KeyValueCollection(KeyValueCollection col, System.Collections.IEqualityComparer comparer) : base(col, comparer) {}
		protected KeyValueCollection(SerializationInfo info, StreamingContext context) : base(info, context) {}
		protected KeyValueCollection(Internal.KvListTableImpl map) : base(map) {}

		/// <summary>
		/// Casts the stored value directly, so a value of any other type throws
		/// InvalidCastException, while a null value comes back as null.
		/// </summary>
		public KeyValueCollection GetAsKeyValueCollection(String key)
		{
			return (KeyValueCollection) map[key];
		}

		/// <summary>
		/// Hides the base Synchronized and returns a new collection built on the table that
		/// KvListTableImpl.Synchronized gives for col's map.
		/// </summary>
		public static new KeyValueCollection Synchronized(KeyValueCollection col)
		{
			if (col == null) {
				throw new ArgumentNullException("col");
			}
			return new KeyValueCollection(Internal.KvListTableImpl.Synchronized(col.map));
		}

		public override Object Clone()
		{
			return new KeyValueCollection(this);
		}
	}
}
