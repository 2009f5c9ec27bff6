/*
 * Formats an IDictionary as text through a set of filter rules, and reuses printer instances from
 * a shared pool. ObjectPool keeps freed instances in a queue, resets each one with Release when it
 * comes back, and empties the queue once PoolReleaseInterval milliseconds pass without another
 * free. A DictionaryPrinter keeps rule strings of the form "name=value" in a
 * DictionaryPrinterConfiguration. When printing, it writes "KVList:", builds a pooled
 * LocalConfiguration of the rules that match the dictionary, lets it write the entries into the
 * same StringBuilder, and ends the line. Create takes an instance from the pool and Dispose gives
 * it back with its rules cleared, so the instance must not be used after Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Commons.Collections.Filters;
using Torravan.Platform.Commons.Collections.Processor;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class ObjectPool<T> 
		where T : class, IPooledObject
	{
		public delegate T CreateInstanceDelegate();

		private readonly CreateInstanceDelegate _createInstanceDelegate;
		private readonly object _syncRoot = new object();
		private readonly Queue<T> _objectQueue = new Queue<T>();
		private System.Threading.Timer _timer;

		public ObjectPool(CreateInstanceDelegate createInstanceDelegate)
		{
			_createInstanceDelegate = createInstanceDelegate;
		}

		public T AllocObject()
		{
			// Without a factory nothing can be made, so null is returned even when objects are
			// queued.
			if (_createInstanceDelegate == null) return null;
			lock (_syncRoot)
			{
				// When the queue is empty the factory runs inside the lock; otherwise the oldest
				// freed object is reused.
				return (_objectQueue.Count == 0) ? _createInstanceDelegate.Invoke() : _objectQueue.Dequeue();
			}
		}


		public void FreeObject(T obj)
		{
			if (obj == null) return;
			// Release runs before the lock, so every queued object has already been reset when
			// AllocObject hands it out.
			obj.Release();
			lock (_syncRoot)
			{
				_objectQueue.Enqueue(obj);
				if (_timer == null)
				{
					_timer = new System.Threading.Timer(state => Clear());
				}
				// The timer is one-shot (period -1) and every free re-arms it, so Clear runs only
				// after a quiet spell; with the default 1000 ms, frees at 0 and 600 ms lead to a
				// clear at about 1600 ms.
				_timer.Change(DictionaryPrinter.PoolReleaseInterval, -1);
			}
		}

		/// <summary>
		/// The field is nulled before the timer is stopped, so the next FreeObject creates a fresh
		/// timer.
		/// </summary>
		private void DisposeTimer()
		{
			var timer = _timer;
			if (timer != null)
			{
				_timer = null;
				timer.Change(-1, -1);
				timer.Dispose();
			}
		}

		/// <summary>
		/// Runs on a timer thread and drops every pooled object so they can be collected.
		/// </summary>
		private void Clear()
		{
			lock (_syncRoot)
			{
				if (_objectQueue.Count > 0)
				{
					_objectQueue.Clear();
				}
				DisposeTimer();
			}
		}
	}

	/// <summary>
	/// Printer for KeyValuePairCollection
	/// </summary>
	public class DictionaryPrinter : IPooledObject
		, IKeyValuePrinter
		, IDisposable
	{
		private DictionaryPrinterConfiguration _dictionaryPrinterConfiguration = new DictionaryPrinterConfiguration();

		public const string SuppressedMessage = "[output suppressed]";
		public const string CopyFilterName = "copy";
		public const string SuppressFilterName = "suppress";
		public const string SkipFilterName = "skip";
		public const string UnhideFilterName = "unhide";
		public const string HideFilterName = "hide";
		public const string TruncateFilterName = "truncate";
		public const string PrefixFilterName = "prefix";
		public const string TabIndenterName = "tabs";
		public const string SpacesIndenterName = "spaces";
		public const string IndenterKey = "indent";
		private static readonly ObjectPool<DictionaryPrinter> PrintersPool = new ObjectPool<DictionaryPrinter>(() => new DictionaryPrinter());

		// default printer
		private static volatile DictionaryPrinter _defaultPrinter = null;
		/// <summary>
		/// Creation is double-checked under a lock on the type, and the volatile field makes the
		/// finished instance visible to other threads. This instance is built directly rather than
		/// taken from the pool.
		/// </summary>
		public static DictionaryPrinter DefaultPrinter
		{
			get
			{
				if (_defaultPrinter == null)
				{
					lock (typeof (DictionaryPrinter))
					{
						if (_defaultPrinter == null)
						{
							_defaultPrinter = new DictionaryPrinter();
						}	
					}
				}
				return _defaultPrinter;
			}
		}

		private static volatile int _releaseInterval = 1000;
		public static int PoolReleaseInterval
		{
			get { return _releaseInterval; }
			// Clamped to at least 100 ms, so setting 10 stores 100.
			set { _releaseInterval = Math.Max(100, value); }
		}

		private static volatile int _spacesIndent = 4;
		public static int SpacesIndent
		{
			get { return _spacesIndent; }
			// Negative values become 0, which makes newly built space indenters write no
			// indentation.
			set { _spacesIndent = Math.Max(0, value); }
		}

		public static DictionaryPrinter Create()
		{
			return PrintersPool.AllocObject();
		}

		/// <summary>
		/// Only the filter rules are cleared; an indenter chosen by an "indent=" rule stays in
		/// place.
		/// </summary>
		void IPooledObject.Release()
		{
			_dictionaryPrinterConfiguration.Clear();
		}

		public string ToString(IDictionary dictionary)
		{
			if (dictionary == null) return null;
			var buf = new StringBuilder();
			((IKeyValuePrinter)this).AppendValue(buf, dictionary, 0);
			return buf.ToString();
		}

		/// <summary>
		/// Returns true when the string is accepted as a filter rule, was already applied, or sets
		/// the indenter; otherwise returns false.
		/// </summary>
		public bool ApplyCfgString(string filter)
		{
			return _dictionaryPrinterConfiguration.ApplyConfig(filter);
		}

		public bool RemoveCfgString(string filter)
		{
			return _dictionaryPrinterConfiguration.RemoveConfig(filter);
		}

		/// <summary>
		/// Builds a fresh configuration and swaps it in whole, so earlier rules and the indenter
		/// are dropped. Entries whose key or value is not a string are skipped. Each pair is joined
		/// as "key=value", so key "skip" and value "/a/b" give "skip=/a/b".
		/// </summary>
		public void NewConfig(KeyValueCollection cfg)
		{
			var config = new DictionaryPrinterConfiguration();
			if (cfg != null)
			{
				foreach (DictionaryEntry de in cfg)
				{
					var ruleName = de.Key as string;
					if (ruleName == null) continue;
					var ruleValue = de.Value as string;
					if (ruleValue == null) continue;
					config.ApplyConfig(ruleName + "=" + ruleValue);
				}
			}
			_dictionaryPrinterConfiguration = config;
		}

		/// <summary>
		/// Joins pairs the same way as NewConfig, but adds the rules to the current configuration;
		/// strings already applied are left as they are.
		/// </summary>
		public void MergeConfig(KeyValueCollection cfg)
		{
			if (cfg != null)
			{
				foreach (DictionaryEntry de in cfg)
				{
					var ruleName = de.Key as string;
					if (ruleName == null) continue;
					var ruleValue = de.Value as string;
					if (ruleValue == null) continue;
					_dictionaryPrinterConfiguration.ApplyConfig(ruleName + "=" + ruleValue);
				}
			}
		}

		void IKeyValuePrinter.AppendValue(StringBuilder builder, IDictionary dictionary, int indent)
		{
			if (builder == null) return;
			if (dictionary == null) return;
			// Disposing the local configuration lowers its indent and returns it to its pool.
			using (var localConfig = _dictionaryPrinterConfiguration.GetLocalConfiguration(dictionary, builder))
			{
				builder.Append("KVList:");
				localConfig.ToString(dictionary);

				builder.AppendLine();
			}
		}

		/// <summary>
		/// Returns this instance to the shared pool, where its rules are cleared and Create may
		/// hand it out again.
		/// </summary>
		public void Dispose()
		{
			PrintersPool.FreeObject(this);
		}
	}
}
