/*
 * Keeps a per-key map of output filters plus a printer context, and writes a key-value collection
 * to text through them. The public constructor reads the options first, which set the context's
 * default filter and its truncate and hide/unhide counts. It then reads the data collection,
 * attaching a filter to each named key through FilterConfigurationHelper. When printing, each
 * entry's key selects its filter, falling back to the context default, and the value's runtime
 * type picks which filter callback writes it. A shared static instance serves as the process-wide
 * default set.
 */
using System;
using System.Text;
using System.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Collections.Processor;

namespace Torravan.Platform.Commons.Collections.Filters
{
    public class KeyValueFilterSet : IDisposable
    {
        #region fields
        /// <summary>
        /// Built through the private constructor, so it has no per-key filters and every key uses
        /// the context's default filter.
        /// </summary>
        private static KeyValueFilterSet _defaultFilters = new KeyValueFilterSet();        
        private Hashmap filters = new Hashmap();
        private FilterConfigurationHelper configurationHelper = new FilterConfigurationHelper();
        private KeyValuePrinterContext context;
        private bool disposing = false;
        #endregion        
        #region properties
        public static KeyValueFilterSet DefaultFilters
        {
            get
            {
                return _defaultFilters;
            }
            // Assigning null installs a fresh empty set instead, so DefaultFilters never returns
            // null. KeyValuePrinter is then given both the old and the new set.
            set
            {
                var oldval = _defaultFilters;                
                _defaultFilters = value;
                if (_defaultFilters == null) _defaultFilters = new KeyValueFilterSet();
                //take care to fix thread default priner
                KeyValuePrinter.UpdateDefaultPriter(oldval, _defaultFilters);
                
            }
        }
        private bool _insertEmptyLine = true;

        internal bool InsertEmptyLine
        {
            get { return _insertEmptyLine; }
            set { _insertEmptyLine = value; }
        }
        internal KeyValuePrinterContext Context
        {
            get { return context; }
        }

        #endregion

        #region constructors
        private KeyValueFilterSet()
        {
            //to create DefaultFilter
            context = new KeyValuePrinterContext(this);
        }
        /// <summary>
        /// Either argument may be null; each parse method returns at once on null.
        /// </summary>
        public KeyValueFilterSet(KeyValueCollection options, KeyValueCollection data)
        {
            context = new KeyValuePrinterContext(this);            
            ParseOptions(options);
            ParseData(data);           
        }
        #endregion

        #region private methods
        /// <summary>
        /// Each entry maps a key to a filter spec. A string is a filter name used with no config,
        /// such as key "password" with value "hide". A collection containing "filter-name" is a
        /// named filter whose own entries supply counts such as "hide-first-count". Any other
        /// collection is treated as a custom-filter spec. Values of other types, and specs that
        /// produce null, leave the key on the default filter.
        /// </summary>
        private void ParseData(KeyValueCollection data)
        {
            if ( data == null)
            {
                return;
            }

            foreach (DictionaryEntry item in data)
            {
                string key = (string)item.Key; 
                object value = item.Value;
                IKeyValueOutputFilter outputFilter = null;

                if (value is String)
                {
                    outputFilter = configurationHelper.CreateFilter((String)value, null);
                }
                else if (value is KeyValueCollection)
                {
                    KeyValueCollection filterOptions = (KeyValueCollection)value;
                    if (filterOptions.Contains("filter-name"))
                    {
                        outputFilter = configurationHelper.CreateFilter(filterOptions.GetAsString("filter-name"), filterOptions);
                    }
                    else
                    {
                        outputFilter = configurationHelper.CreateCustomFilter(filterOptions);
                    }
                }

                if (outputFilter != null)
                {
                    // This is an indexer assignment, so a later filter for the same key replaces
                    // an earlier one; AddCustomFilter writes the same way.
                    filters[key] = outputFilter;
                }
            }            
        }
        public void AddCustomFilter(String key, IKeyValueOutputFilter filter)
        {
            filters[key] = filter;
        }
        private void ParseOptions(KeyValueCollection options)
        {
            if ( options == null)
            {
                return;
            }
            // With "custom-filter", the custom type and its options are read from this same
            // options collection. Otherwise the name goes to CreateFilter with no config, so
            // "hide-first" alone gets count -1 while "hide-first,2" gets 2.
            string outputFilterName = options.GetAsString("default-filter-type");
            IKeyValueOutputFilter outputFilter = null;
            if ("custom-filter".Equals(outputFilterName))
            {
                outputFilter = configurationHelper.CreateCustomFilter(options);
            }
            else
            {
                outputFilter = configurationHelper.CreateFilter(outputFilterName, null);
            }
            if (outputFilter != null)
            {
                context.DefaultFilter = (outputFilter);
            }
            
            // The threshold is reset to -1 before the optional override, so without
            // "truncate-threshold" TruncateOutputFilter uses its overload that takes no mark.
            context.TruncateThreshold = -1;

            if (options.ContainsKey("truncate-threshold"))
            {
                context.TruncateThreshold = (options.GetAsInt("truncate-threshold"));
            }

            // These counts are stored on the context for filters to read at print time; the unhide
            // filters fall back to the unhide counts when their own count is -1.
            if (options.Contains("hide-first-count"))
            {
                context.HideFirstCharactersCount = (options.GetAsInt("hide-first-count"));
            }

            if (options.Contains("hide-last-count"))
            {
                context.HideLastCharactersCount = (options.GetAsInt("hide-last-count"));
            }

            if (options.Contains("unhide-first-count"))
            {
                context.UnhideFirstCharactersCount = (options.GetAsInt("unhide-first-count"));
            }

            if (options.Contains("unhide-last-count"))
            {
                context.UnhideLastCharactersCount = (options.GetAsInt("unhide-last-count"));
            }            
        }
        /// <summary>
        /// Dispatches on the value's runtime type in the order shown. Only a boxed Int32 counts as
        /// an integer, and any unmatched value, including null, goes to OnUnknown rather than
        /// throwing.
        /// </summary>
        void FilterPair<T>(StringBuilder buf, string key, Object value)  where T : HashmapBase, new()
        {
            IKeyValueOutputFilter filter = GetFilter(key);

            if (value is String)
            {
                filter.OnString(buf, key, (String)value, context);
            }
            else if (value is Int32)
            {
                filter.OnInteger(buf, key, (Int32)value, context);
            }
            else if (value is byte[])
            {
                filter.OnBinary(buf, key, (byte[])value, context);
            }
            else if (value is KeyValueCollectionBase<T>)
            {
                filter.OnList(buf, key, (KeyValueCollectionBase<T>)value, context);
            }
            else if (value is UtfValue)
            {
                filter.OnUtfString(buf, key, (UtfValue)value, context);
            }
            else
            {
                filter.OnUnknown(buf, key, context);
            }
        }

        /// <summary>
        /// Works like FilterPair, but first moves the indenter to the given level. It recognises
        /// only the two concrete collection types and throws ArgumentException for any other
        /// unmatched type.
        /// </summary>
        internal void FilterPair2(StringBuilder buf, string key, Object value, int indent)
        {
            SetIndent(indent);

            IKeyValueOutputFilter filter = GetFilter(key);

            if (value is String)
            {
                filter.OnString(buf, key, (String)value, context);
            }
            else if (value is Int32)
            {
                filter.OnInteger(buf, key, (Int32)value, context);
            }
            else if (value is byte[])
            {
                filter.OnBinary(buf, key, (byte[])value, context);
            }
            else if (value is KeyValueCollection)
            {
                filter.OnList(buf, key, (KeyValueCollection)value, context);
            }
            else if (value is NotOrderedKeyValueCollection)
            {
                filter.OnList(buf, key, (NotOrderedKeyValueCollection)value, context);
            }
            else if (value is UtfValue)
            {
                filter.OnUtfString(buf, key, (UtfValue)value, context);
            }
            else
            {
                throw new ArgumentException("Type " + value.GetType() + " is not supported by KeyValuePrinter");
            }
        }
       
        /// <summary>
        /// Anything stored under the key that is not an IKeyValueOutputFilter, including null,
        /// falls back to the context's default filter, which starts out as a CopyOutputFilter.
        /// </summary>
        internal IKeyValueOutputFilter GetFilter(string key)
        {
            var result= filters[key] as IKeyValueOutputFilter;

            if (result != null)
            {
                return result;
            }

            return context.DefaultFilter;
        }
        #endregion

        #region public methods
        public StringBuilder FilterList<T>(StringBuilder buf, KeyValueCollectionBase<T> col)  where T : HashmapBase, new()
        {
            return FilterList<T>(buf, col, 1);
        }

        /// <summary>
        /// Each IncreaseIndent or DecreaseIndent return value is taken as the new level, and the
        /// code always increases once before stepping toward the target. For example, at level 2
        /// with target 1, the first call reports 3 and two decreases then reach 1. Decreasing also
        /// stops once the level is 0 or below.
        /// </summary>
        void SetIndent(int indent)
        {
            int cind = context.Indenter.IncreaseIndent();
            if (cind > indent)
            {
                while (cind != indent)
                {
                    if (cind <= 0) break;
                    cind = context.Indenter.DecreaseIndent();
                }
            }
            else if (cind < indent)
            {
                while (cind != indent)
                {                    
                    cind = context.Indenter.IncreaseIndent();
                }
            }            
        }

        /// <summary>
        /// A null buffer is replaced with a new one, which is the one returned. A null collection
        /// produces only the "KVList: " header and a newline.
        /// </summary>
        public StringBuilder FilterList<T>(StringBuilder buf, KeyValueCollectionBase<T> col, int indent) where T : HashmapBase, new()
        {
            if (buf == null)
            {
                buf = new StringBuilder();
            }
            buf.Append("KVList: ");
            SetIndent(indent);
            if (col == null)
            {
                buf.Append("\n");
                return buf;
            }
            foreach (DictionaryEntry item in col)
            {
                string key = (string)item.Key;
                FilterPair<T>(buf, key, item.Value);
            }
            if (InsertEmptyLine) {
                buf.Append("\n");
            }
            

            return buf;
        }

        /// <summary>
        /// The flag makes a second call do nothing. Afterwards filters and context are null, so the
        /// set cannot be used for printing again.
        /// </summary>
        public void Dispose()
        {
            if (!disposing)
            {
                disposing = true;
                filters.Clear();
                filters = null;
                context.Dispose();
                context = null;
                configurationHelper = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
