/*
 * Defines a serializable ordered hashtable of object values on top of
 * OrderedHashtableImpl<Object>, plus a thread-safe wrapper that Synchronized returns. The wrapper
 * keeps a reference to the table it was given instead of copying it. Its overridden members
 * forward to that table, most of them inside a lock on the table's SyncRoot, so callers that lock
 * the same SyncRoot are serialized with the wrapper. Through those forwarded members, the wrapper
 * and the wrapped table share state: a change made through either one shows through the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Collections.Internal
{
	[Serializable]
	public class OrderedHashtable : OrderedHashtableImpl<Object>, IDictionary
	{
		public OrderedHashtable()
		{
		}
		public OrderedHashtable(int capacity) : base(capacity)
		{
		}
		public OrderedHashtable(IEqualityComparer comparer) : base(comparer)
		{
		}

		protected OrderedHashtable(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Wraps the given table rather than copying it; a null map throws ArgumentNullException
		/// from the wrapper's constructor.
		/// </summary>
		public static OrderedHashtable Synchronized(OrderedHashtable map)
		{
			return new SynchronizedOrderedHashtable(map);
		}

		[Serializable]
		class SynchronizedOrderedHashtable : OrderedHashtable, IEnumerable, ISyncronizedHashtable
		{
			readonly OrderedHashtable _map;

			public OrderedHashtableBase Map { get { return _map; } }

			internal SynchronizedOrderedHashtable(OrderedHashtable map)
			{
				if (map == null) {
					throw new ArgumentNullException("map");
				}
				_map = map;
			}
			/// <summary>
			/// Rebuilds the wrapped table from the serialized data, so a deserialized wrapper owns
			/// a fresh table instead of sharing one.
			/// </summary>
			protected SynchronizedOrderedHashtable(SerializationInfo info, StreamingContext context)
			{
				_map = new OrderedHashtable(info, context);
			}

			/// <summary>
			/// Copies the inner table under its lock and wraps the copy, so the clone is
			/// synchronized but independent; if the copy is not an OrderedHashtable, the as cast
			/// yields null and the constructor throws ArgumentNullException.
			/// </summary>
			public override Object Clone()
			{
				Object ret;
				lock (_map.SyncRoot) {
					ret = new SynchronizedOrderedHashtable(_map.Clone() as OrderedHashtable);
				}
				return ret;
			}

			public override int Count
			{
				get
				{
					int count;
					lock (_map.SyncRoot)
					{
						count = _map.Count;
					}
					return count;
				}
			}
			public override bool Equals(Object obj)
			{
				lock (_map.SyncRoot) {
					return _map.Equals(obj);
				}
			}
			/// <summary>
			/// Only the creation of the enumerator is locked; the iteration that follows runs
			/// outside the lock.
			/// </summary>
			public override IDictionaryEnumerator GetEnumerator()
			{
				IDictionaryEnumerator dict;
				lock (_map.SyncRoot) {
					dict = _map.GetEnumerator();
				}
				return dict;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			public override bool IsFixedSize { get { return _map.IsFixedSize; } }
			public override Object SyncRoot { get { return _map.SyncRoot; } }
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				lock (_map.SyncRoot)
				_map.GetObjectData(info, context);
			}
			public override string ToString()
			{
				lock (_map.SyncRoot) {
					return _map.ToString();
				}
			}
			public override string ToString(int ident)
			{
				lock (_map.SyncRoot) {
					return _map.ToString(ident);
				}
			}
			public override bool IsReadOnly { get { return _map.IsReadOnly; } }
			public override int GetHashCode()
			{
				lock (_map.SyncRoot) {
					return _map.GetHashCode();
				}
			}
			public override void OnDeserialization(Object sender)
			{
				lock (_map.SyncRoot)
				_map.OnDeserialization(sender);
			}
			public override void Add(Object key, Object value)
			{
				lock (_map.SyncRoot)
				_map.Add(key, value);
			}
			public override void Clear()
			{
				lock (_map.SyncRoot)
				_map.Clear();
			}
			public override bool Contains(Object key)
			{
				lock (_map.SyncRoot) {
					return _map.Contains(key);
				}
			}
			public override void CopyTo(Array array, int index)
			{
				lock (_map.SyncRoot)
				_map.CopyTo(array, index);
			}
			/// <summary>
			/// The getter reads without locking; only the setter takes the lock.
			/// </summary>
			public override IEqualityComparer EqualityComparer
			{
				get
				{
					return _map.EqualityComparer;
				}
				set
				{
					lock (_map.SyncRoot)
					_map.EqualityComparer = value;
				}
			}
			public override IEqualityComparer<Object> GenericEqualityComparer
			{
				get
				{
					return _map.GenericEqualityComparer;
				}
				set
				{
					lock (_map.SyncRoot)
					_map.GenericEqualityComparer = value;
				}
			}
			public override Object[] GetValues(Object key)
			{
				lock (_map.SyncRoot) {
					return _map.GetValues(key);
				}
			}
			/// <summary>
			/// Hands out the inner table's collection object after the lock is released, so any
			/// later use of it happens outside the lock.
			/// </summary>
			public override ICollection Keys
			{
				get
				{
					lock (_map.SyncRoot) {
						return _map.Keys;
					}
				}
			}
			public override ICollection Values
			{
				get
				{
					lock (_map.SyncRoot) {
						return _map.Values;
					}
				}
			}
			public override void Remove(Object key)
			{
				lock (_map.SyncRoot)
				_map.Remove(key);
			}
			public override void Set(Object key, Object value)
			{
				lock (_map.SyncRoot)
				_map.Set(key, value);
			}
			public override object this[Object key]
			{
				get
				{
					lock (_map.SyncRoot) {
						return _map[key];
					}
				}
				set
				{
					lock (_map.SyncRoot)
					_map[key] = value;
				}
			}
			/// <summary>
			/// Always true here, which lets callers tell the wrapper apart from an unwrapped table.
			/// </summary>
			public override bool IsSynchronized { get { return true; } }
			/// <summary>
			/// These are forwarded without the lock, unlike the public accessors.
			/// </summary>
			internal override Object[] GetAllKeys() { return _map.GetAllKeys(); }
			internal override Object[] GetAllValues() { return _map.GetAllValues(); }
		}
	}
}
