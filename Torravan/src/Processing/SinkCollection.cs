/*
 * Keyed collection of sinks backed by a HybridDictionary, which stays a small list for few entries
 * and switches to a hashtable as it grows. Add takes string keys while the indexer accepts any
 * object. Enumeration and CopyTo expose only the sinks; the internal dictionary enumerator yields
 * the key and sink pairs that AddRange copies.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Torravan.Processing
{
	[Obsolete]
	public class SinkCollection : ICollection
	{
		readonly HybridDictionary m_sinks;

		public SinkCollection()
		{
			m_sinks = new HybridDictionary();
		}

		public ISink this[object key]
		{
			get
			{
				if (key == null)
					throw new ArgumentNullException("key");

				// A missing key yields null rather than an exception.
				return (ISink)m_sinks[key];
			}
		}

		public void Add(string key, ISink sink)
		{
			// A duplicate key throws ArgumentException.
			m_sinks.Add(key, sink);
		}

		public void Remove(string key)
		{
			m_sinks.Remove(key);
		}

		public void Clear()
		{
			m_sinks.Clear();
		}

		public void AddRange(SinkCollection s)
		{
			IDictionaryEnumerator enumerator = s.GetDictionaryEnumerator();

			enumerator.Reset();

			while (enumerator.MoveNext()) {
				// Stops at the first duplicate key with an exception, keeping the pairs already
				// copied.
				m_sinks.Add(enumerator.Key, enumerator.Value);
			}
		}

		public void CopyTo(ISink[] array, int index)
		{
			m_sinks.Values.CopyTo(array, index);
		}

		#region ICollection Members

		public object SyncRoot
		{
			get { return m_sinks.SyncRoot; }
		}

		public bool IsSynchronized
		{
			get { return m_sinks.IsSynchronized; }
		}

		public int Count
		{
			get { return m_sinks.Values.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			m_sinks.Values.CopyTo(array, index);
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return m_sinks.Values.GetEnumerator();
		}

		internal IDictionaryEnumerator GetDictionaryEnumerator()
		{
			return m_sinks.GetEnumerator();
		}

		#endregion
	}
}
