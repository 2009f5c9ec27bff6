/*
 * Formats key-value collections and single key-value pairs into text by handing them to a
 * KeyValueFilterSet, which applies the configured output filters. A process-wide default printer
 * is created lazily from KeyValueFilterSet.DefaultFilters under a lock on the KeyValuePrinter
 * type. The default printer can be replaced, reset or given a new filter set through
 * UpdateDefaultPriter, and the static GetFilter looks filters up through it. Each instance owns
 * its filter set: Dispose disposes that set once and clears the reference, after which the
 * formatting calls have no filters to use.
 */
using System;
using System.Collections;
using System.Text;
using Torravan.Platform.Commons.Collections.Filters;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.Commons.Collections.Processor
{
	public class KeyValuePrinter : IDisposable, IKeyValuePrinter
	{
		private static KeyValuePrinter defaultPrinter;
		private KeyValueFilterSet filters;
		private bool disposing;

		/// <summary>
		/// String names for filter kinds and their options; this class does not read them itself.
		/// </summary>
		public const string DefaultFilterOption = "default-filter-type";
		public const string CopyFilterName = "copy";
		public const string HideFilterName = "hide";
		public const string SkipFilterName = "skip";
		public const string TruncateFilterName = "truncate";
		public const string TagFilterName = "tag";
		public const string TruncateThresholdOption = "truncate-threshold";
		public const string HideFirstFilterName = "hide-first";
		public const string HideFirstCharactersCount = "hide-first-count";
		public const string HideLastFilterName = "hide-last";
		public const string HideLastCharactersCount = "hide-last-count";
		public const string UnhideFirstFilterName = "unhide-first";
		public const string UnhideFirstCharactersCount = "unhide-first-count";
		public const string UnhideLastFilterName = "unhide-last";
		public const string UnhideLastCharactersCount = "unhide-last-count";
		public const string FilterName = "filter-name";
		public const string CustomFilterName = "custom-filter";
		public const string CustomFilterType = "custom-filter-type";
		public const string CustomFilterOptions = "custom-filter-options";

		public KeyValuePrinter(KeyValueFilterSet filters)
		{
			this.filters = filters;
		}

		/// <summary>
		/// Passes the setting on to the filter set, and does nothing after Dispose, when filters is
		/// null.
		/// </summary>
		public void InsertEmptyLine(bool value)
		{
			if (filters != null)
			{
				filters.InsertEmptyLine = value;
			}
		}

		/// <summary>
		/// Builds a private filter set from the options and data collections.
		/// </summary>
		public KeyValuePrinter(KeyValueCollection options, KeyValueCollection data)
		{
			this.filters = new KeyValueFilterSet(options, data);
		}

		internal static IKeyValueOutputFilter GetFilter(string key)
		{
			// Reading DefaultPrinter creates the default printer if it does not exist yet, so this
			// lookup never sees a null printer; a disposed printer has no filters and yields null.
			return DefaultPrinter.filters != null ? DefaultPrinter.filters.GetFilter(key) : null;
		}

		/// <summary>
		/// Swaps the filter sets only while the default printer still uses oldFilters by reference,
		/// so a printer given its own filters keeps them; a null newFilters, or no default printer
		/// yet, leaves everything unchanged.
		/// </summary>
		internal static void UpdateDefaultPriter(KeyValueFilterSet oldFilters, KeyValueFilterSet newFilters)
		{
			if (newFilters == null)
			{
				return;
			}

			if (defaultPrinter == null)
			{
				return;
			}

			if (object.ReferenceEquals(defaultPrinter.filters, oldFilters))
			{
				defaultPrinter.filters = newFilters;
			}
		}

		/// <summary>
		/// The next read of DefaultPrinter then builds a fresh printer from the default filters.
		/// </summary>
		public static void ResetDefaultPrinter()
		{
			lock (typeof(KeyValuePrinter))
			{
				defaultPrinter = null;
			}
		}

		public static KeyValuePrinter DefaultPrinter
		{
			get
			{
				// The null check and the creation happen under the same lock, so concurrent first
				// reads produce a single printer.
				lock (typeof(KeyValuePrinter))
				{
					if (defaultPrinter == null)
					{
						defaultPrinter = new KeyValuePrinter(KeyValueFilterSet.DefaultFilters);
					}
				}
				return defaultPrinter;
			}
			set
			{
				lock (typeof(KeyValuePrinter))
				{
					if (value == null)
					{
						throw new NullReferenceException("printer cant be null");
					}
					defaultPrinter = value;
				}
			}
		}

		/// <summary>
		/// Throws NullReferenceException after Dispose, because filters is then null.
		/// </summary>
		internal KeyValuePrinterContext Context { get { return filters.Context; } }

		public string ToString<T>(KeyValueCollectionBase<T> col) where T:HashmapBase, new()
		{
			// Passes no buffer, so the filter set builds the text itself and its result is turned
			// into the returned string.
			return filters.FilterList<T>(null, col).ToString();
		}

		public string ToString(string key, Object value)
		{
			return ToString(key, value, 0);
		}

		public string ToString(string key, Object value, int indent)
		{
			StringBuilder buf = new StringBuilder();
			filters.FilterPair2(buf, key, value, indent);
			return buf.ToString();
		}

		/// <summary>
		/// Collections appended without an explicit indent start at indent 1, while single pairs
		/// default to 0.
		/// </summary>
		public void AppendValue<T>(StringBuilder buf, KeyValueCollectionBase<T> col) where T:HashmapBase, new()
		{
			this.AppendValue(buf, col, 1);
		}

		public void AppendValue(StringBuilder buf, string key, Object value)
		{
			AppendValue(buf, key, value, 0);
		}

		public void AppendValue(StringBuilder buf, string key, Object value, int indent)
		{
			filters.FilterPair2(buf, key, value, indent);
		}

		public void AppendValue<T>(StringBuilder buf, KeyValueCollectionBase<T> col, int indent) where T:HashmapBase, new()
		{
			filters.FilterList(buf, col, indent);
		}

		/// <summary>
		/// Only KeyValueCollection instances are written; any other dictionary, or null, appends
		/// nothing.
		/// </summary>
		void IKeyValuePrinter.AppendValue(StringBuilder builder, IDictionary dictionary, int indent)
		{
			KeyValueCollection kv = dictionary as KeyValueCollection;
			if (kv != null)
			{
				AppendValue(builder, kv, indent);
			}
		}

		/// <summary>
		/// The disposing flag turns repeated calls into no-ops, so the filter set is disposed and
		/// released on the first call only.
		/// </summary>
		public void Dispose()
		{
			if (!disposing)
			{
				disposing = true;
				if (filters != null)
					filters.Dispose();
				filters = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
