/*
 * Holds the mutable printing state that a filter set's filters share: the indenter, the default
 * filter, a truncation threshold and the hide/unhide character counts, each exposed through a
 * plain property. A new context starts with a TabIndenter, a CopyOutputFilter as default, a
 * threshold of -1 and counts of 0.
 */
using System;

namespace Torravan.Platform.Commons.Collections.Filters
{
    public class KeyValuePrinterContext : IDisposable
    {
        private IKeyValueIndenter indenter = new TabIndenter();
        private IKeyValueOutputFilter defaultFilter = new CopyOutputFilter();
        private KeyValueFilterSet filterSet;
        private int truncateThreshold = -1;
        private int hideFirstCharactersCount;
        private int hideLastCharactersCount;
        private int unhideFirstCharactersCount;
        private int unhideLastCharactersCount;

        /// <summary>
        /// A null filter set is rejected with NullReferenceException, so FilterSet stays non-null
        /// until Dispose.
        /// </summary>
        public KeyValuePrinterContext(KeyValueFilterSet filterSet)
        {
            if (filterSet == null)
            {
                throw new NullReferenceException("filter set shouldn't be null");
            }
            this.filterSet = filterSet;
        }

        public IKeyValueOutputFilter DefaultFilter { get { return defaultFilter; } set { defaultFilter = value; } }

        public IKeyValueIndenter Indenter { get { return indenter; } set { indenter = value; } }

        public KeyValueFilterSet FilterSet { get { return filterSet; } }

        public int TruncateThreshold { get { return truncateThreshold; }
            set { truncateThreshold = value; } }
        public int HideFirstCharactersCount { get { return hideFirstCharactersCount; }
            set
            {
                hideFirstCharactersCount = value;
            } }

        public int HideLastCharactersCount { get { return hideLastCharactersCount; } set { hideLastCharactersCount = value; } }
        public int UnhideFirstCharactersCount { get { return unhideFirstCharactersCount; }
            set { unhideFirstCharactersCount = value; } }

        public int UnhideLastCharactersCount { get { return unhideLastCharactersCount; } set { unhideLastCharactersCount = value; } }

        /// <summary>
        /// Only drops references: the indenter and default filter are not disposed, and their
        /// properties and FilterSet return null afterwards.
        /// </summary>
        public void Dispose()
        {
            indenter = null;
            defaultFilter = null;
            filterSet = null;
        }
    }
}
