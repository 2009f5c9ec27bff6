/*
 * Keeps every entry in a list in insertion order and also keeps a dictionary from each key to that
 * key's entries, which are in the same order. Every change updates both structures: Count,
 * enumeration, Keys and Values follow the list, and lookups go through the dictionary. Changing
 * the comparer rebuilds the dictionary from the list. Serialization writes only the comparer and a
 * DictionaryEntry array. The deserializing constructor stores the SerializationInfo, and
 * OnDeserialization later replays the entries through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Torravan.Platform.Commons.Collections.Internal
{
	/// <summary>
	/// Hashtable that keeps its entries in insertion order and allows several values per key.
	/// Add appends; Set gives the first entry of the key the new value in its place and drops the
	/// other entries of that key; the indexer reads the first value of a key (null if none).
	/// </summary>
	[Serializable]
	public class OrderedHashtableImpl<T> : OrderedHashtableBase, ISerializable, IDeserializationCallback, ICloneable, IEnumerable
	{
		/// <summary>
		/// Entry is a reference type so the same object sits in both _entries and its key's index
		/// list: a value change made through the index shows in the list, and List.Remove finds the
		/// exact object by reference even when two entries share key and value.
		/// </summary>
		[Serializable]
		private sealed class Entry
		{
			public T Key;
			public object Value;
		}

		/// <summary>
		/// Lets a non-generic comparer such as StringComparer.OrdinalIgnoreCase drive the index.
		/// </summary>
		[Serializable]
		private sealed class ComparerAdapter : IEqualityComparer<T>
		{
			private readonly IEqualityComparer _comparer;

			public ComparerAdapter(IEqualityComparer comparer)
			{
				_comparer = comparer;
			}

			public bool Equals(T x, T y)
			{
				return _comparer.Equals(x, y);
			}

			public int GetHashCode(T obj)
			{
				return _comparer.GetHashCode(obj);
			}
		}

		/// <summary>
		/// Walks an array copied when GetEnumerator was called, so later changes to the table never
		/// show up; the index starts at -1, so Entry, Key, Value and Current throw until the first
		/// MoveNext and again once MoveNext has returned false.
		/// </summary>
		private sealed class Enumerator : IDictionaryEnumerator
		{
			private readonly DictionaryEntry[] _items;
			private int _index = -1;

			public Enumerator(DictionaryEntry[] items)
			{
				_items = items;
			}

			public bool MoveNext()
			{
				return ++_index < _items.Length;
			}

			public void Reset()
			{
				_index = -1;
			}

			public DictionaryEntry Entry
			{
				get
				{
					if (_index < 0 || _index >= _items.Length)
						throw new InvalidOperationException("Enumerator is before or after the collection.");
					return _items[_index];
				}
			}

			public object Key { get { return Entry.Key; } }

			public object Value { get { return Entry.Value; } }

			public object Current { get { return Entry; } }
		}

		/// <summary>
		/// Holds one Entry per Add, duplicates of a key included, so Count counts entries rather
		/// than distinct keys.
		/// </summary>
		private List<Entry> _entries;
		/// <summary>
		/// Each list holds a key's entries in the order they appear in _entries and is never empty:
		/// Remove drops the whole list and Set shrinks it to one entry.
		/// </summary>
		private Dictionary<T, List<Entry>> _index;
		private IEqualityComparer<T> _genericComparer = EqualityComparer<T>.Default;
		/// <summary>
		/// Non-null only when the comparer came through the EqualityComparer setter;
		/// _genericComparer then holds the ComparerAdapter around it.
		/// </summary>
		private IEqualityComparer _comparer;
		/// <summary>
		/// Set only between the deserializing constructor and OnDeserialization, which clears it so
		/// a repeated callback adds nothing.
		/// </summary>
		[NonSerialized]
		private SerializationInfo _sInfo;

		public OrderedHashtableImpl() : this(0)
		{
		}

		public OrderedHashtableImpl(int capacity)
		{
			_entries = new List<Entry>(capacity);
			_index = new Dictionary<T, List<Entry>>(capacity, _genericComparer);
		}

		public OrderedHashtableImpl(IEqualityComparer comparer) : this(0)
		{
			EqualityComparer = comparer;
		}

		/// <summary>
		/// Entries are restored in OnDeserialization, once the object graph is complete.
		/// </summary>
		protected OrderedHashtableImpl(SerializationInfo info, StreamingContext context) : this(0)
		{
			_sInfo = info;
		}

		#region Comparers

		public virtual IEqualityComparer EqualityComparer
		{
			// The as operator binds before ??, so without a non-generic comparer this returns the
			// generic one when it also implements IEqualityComparer (EqualityComparer<T>.Default
			// does) and null otherwise.
			get { return _comparer ?? _genericComparer as IEqualityComparer; }
			set
			{
				_comparer = value;
				Reindex(value == null ? EqualityComparer<T>.Default : new ComparerAdapter(value));
			}
		}

		public virtual IEqualityComparer<T> GenericEqualityComparer
		{
			get { return _genericComparer; }
			set
			{
				// Clearing _comparer makes the EqualityComparer getter report the new generic
				// comparer instead of a stale non-generic one.
				_comparer = null;
				Reindex(value ?? EqualityComparer<T>.Default);
			}
		}

		private void Reindex(IEqualityComparer<T> comparer)
		{
			_genericComparer = comparer;
			// Keys can merge under the new comparer: entries ("A",1),("a",2) are two keys by
			// default, but after StringComparer.OrdinalIgnoreCase they become one key "A" whose
			// list holds both, so the indexer gives 1 and Set drops the second entry.
			_index = new Dictionary<T, List<Entry>>(_entries.Count, comparer);
			foreach (var entry in _entries)
				AddToIndex(entry);
		}

		#endregion

		#region Lookup and change

		private List<Entry> Find(T key)
		{
			List<Entry> list;
			// Dictionary rejects null keys, so a null key is answered as absent here; reads return
			// null or empty and Remove does nothing, while Add and Set throw.
			if (key == null || !_index.TryGetValue(key, out list)) return null;
			return list;
		}

		private void AddToIndex(Entry entry)
		{
			List<Entry> list;
			if (!_index.TryGetValue(entry.Key, out list))
			{
				list = new List<Entry>(1);
				_index.Add(entry.Key, list);
			}
			list.Add(entry);
		}

		public virtual void Add(T key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			var entry = new Entry { Key = key, Value = value };
			// The entry goes to the end of the list and to the end of its key's list, which keeps
			// both in the same relative order.
			_entries.Add(entry);
			AddToIndex(entry);
		}

		public virtual void Set(T key, object value)
		{
			// Example: with entries (a,1),(b,2),(a,3), Set(a,9) leaves (a,9),(b,2); the first
			// entry keeps its position.
			var list = Find(key);
			if (list == null)
			{
				Add(key, value);
				return;
			}
			list[0].Value = value;
			for (int i = 1; i < list.Count; i++)
				_entries.Remove(list[i]);
			list.RemoveRange(1, list.Count - 1);
		}

		public virtual void Remove(T key)
		{
			var list = Find(key);
			if (list == null) return;
			_index.Remove(key);
			// Every entry of the key leaves the list, not just the first.
			foreach (var entry in list)
				_entries.Remove(entry);
		}

		public virtual void Clear()
		{
			_entries.Clear();
			_index.Clear();
		}

		public virtual object this[T key]
		{
			get
			{
				var list = Find(key);
				// Reads the oldest entry's value; later duplicates are reached only through
				// GetValues or enumeration.
				return list == null ? null : list[0].Value;
			}
			set { Set(key, value); }
		}

		public virtual bool Contains(T key)
		{
			return Find(key) != null;
		}

		public virtual object[] GetValues(T key)
		{
			var list = Find(key);
			// A missing or null key gives an empty array, never null.
			if (list == null) return new object[0];
			var values = new object[list.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = list[i].Value;
			return values;
		}

		#endregion

		#region Collection members

		public virtual int Count
		{
			get { return _entries.Count; }
		}

		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		public virtual object SyncRoot
		{
			get { return this; }
		}

		public virtual ICollection Keys
		{
			get { return GetAllKeys(); }
		}

		public virtual ICollection Values
		{
			get { return GetAllValues(); }
		}

		internal virtual object[] GetAllKeys()
		{
			// Has one slot per entry, so a key added twice appears twice, matching Values slot for
			// slot.
			var keys = new object[_entries.Count];
			for (int i = 0; i < keys.Length; i++)
				keys[i] = _entries[i].Key;
			return keys;
		}

		internal virtual object[] GetAllValues()
		{
			var values = new object[_entries.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = _entries[i].Value;
			return values;
		}

		private DictionaryEntry[] GetAllEntries()
		{
			var items = new DictionaryEntry[_entries.Count];
			for (int i = 0; i < items.Length; i++)
				items[i] = new DictionaryEntry(_entries[i].Key, _entries[i].Value);
			return items;
		}

		/// <summary>
		/// Copies the entries as DictionaryEntry items, in insertion order.
		/// </summary>
		public virtual void CopyTo(Array array, int index)
		{
			if (array == null) throw new ArgumentNullException("array");
			GetAllEntries().CopyTo(array, index);
		}

		/// <summary>
		/// Enumerates a snapshot taken now, in insertion order.
		/// </summary>
		public virtual IDictionaryEnumerator GetEnumerator()
		{
			return new Enumerator(GetAllEntries());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Shallow copy: same comparer, same keys and values in the same order.
		/// </summary>
		public virtual object Clone()
		{
			// MemberwiseClone shares _entries and _index with the original, so both are replaced.
			// New Entry objects keep Set on the clone from changing the original's values, and the
			// clone shares the comparer objects.
			var clone = (OrderedHashtableImpl<T>)MemberwiseClone();
			clone._entries = new List<Entry>(_entries.Count);
			foreach (var entry in _entries)
				clone._entries.Add(new Entry { Key = entry.Key, Value = entry.Value });
			clone.Reindex(_genericComparer);
			return clone;
		}

		#endregion

		#region Equality and printing

		/// <summary>
		/// Equal when keys (by this table's comparer) and values match in the same order; byte
		/// arrays are compared by content.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj)) return true;
			var other = obj as OrderedHashtableImpl<T>;
			// Count is the entry count, so tables with the same keys but different numbers of
			// duplicates differ here.
			if (other == null || other.Count != Count) return false;
			for (int i = 0; i < _entries.Count; i++)
			{
				if (!_genericComparer.Equals(_entries[i].Key, other._entries[i].Key)
				    || !HashmapBase.AreEqual(_entries[i].Value, other._entries[i].Value))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = _entries.Count;
			foreach (var entry in _entries)
			{
				// Keys are hashed by the table's comparer and byte arrays contribute only their
				// length, so content-equal arrays and comparer-equal keys hash alike, as Equals
				// requires.
				hash = hash * 31 + _genericComparer.GetHashCode(entry.Key);
				var bytes = entry.Value as byte[];
				if (bytes != null) hash = hash * 31 + bytes.Length;
				else if (entry.Value != null) hash = hash * 31 + entry.Value.GetHashCode();
			}
			return hash;
		}

		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// One "key = value" line per entry, indented by ident spaces; nested tables follow on
		/// their own lines, indented two more.
		/// </summary>
		public override string ToString(int ident)
		{
			var buf = new StringBuilder();
			foreach (var entry in _entries)
			{
				// Example: at ident 0, entries (x,1) and (y, a nested table with (z,2)) print as
				// "x = 1", "y = " and then "  z = 2", each on its own line.
				buf.Append(' ', ident).Append(entry.Key).Append(" = ");
				var nested = entry.Value as OrderedHashtableBase;
				if (nested != null)
					buf.AppendLine().Append(nested.ToString(ident + 2));
				else
					buf.Append(entry.Value).AppendLine();
			}
			return buf.ToString();
		}

		#endregion

		#region Serialization

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The comparer is written under its interface type and the entries as an array in
			// insertion order, which OnDeserialization reads back by the same names.
			info.AddValue("EqualityComparer", EqualityComparer, typeof(IEqualityComparer));
			info.AddValue("Entries", GetAllEntries());
		}

		public virtual void OnDeserialization(object sender)
		{
			if (_sInfo == null) return;
			// The comparer is set before the entries are added so that Add indexes them with it; a
			// stored null falls back to EqualityComparer<T>.Default.
			EqualityComparer = (IEqualityComparer)_sInfo.GetValue("EqualityComparer", typeof(IEqualityComparer));
			foreach (var entry in (DictionaryEntry[])_sInfo.GetValue("Entries", typeof(DictionaryEntry[])))
				Add((T)entry.Key, entry.Value);
			_sInfo = null;
		}

		#endregion
	}

	/// <summary>
	/// Marks a synchronized wrapper; Map is the table it guards.
	/// </summary>
	public interface ISyncronizedHashtable
	{
		OrderedHashtableBase Map { get; }
	}
}
