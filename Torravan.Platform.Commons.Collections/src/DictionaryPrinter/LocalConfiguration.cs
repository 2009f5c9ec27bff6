/*
 * Holds the state for printing one nesting level: the rules that have reached it, the subset whose
 * path is used up, the indenter and the StringBuilder being written. Instances come from a pool.
 * ToString picks one filter per entry by its key and passes the value to the filter method that
 * fits its type. GetChild builds the state for a nested dictionary under a key, sharing the
 * indenter and builder and raising the indent. Dispose lowers the indent and returns the instance
 * to the pool, so each instance is disposed once when its level is done.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Commons.Collections.Filters;
using Torravan.Platform.Commons.Collections.Processor;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class LocalConfiguration : IPooledObject
		, System.IDisposable
	{
		private static readonly ObjectPool<LocalConfiguration> Pool = new ObjectPool<LocalConfiguration>(() => new LocalConfiguration());

		private readonly List<FilterConfiguration> _configurations = new List<FilterConfiguration>();
		private readonly List<FilterConfiguration> _activeConfigurations = new List<FilterConfiguration>();

		private LocalConfiguration()
		{
		}

		internal IKeyValueIndenter Identer { get; set; }

        internal List<FilterConfiguration> Configuration
		{
			get { return _configurations; }
		}

        internal List<FilterConfiguration> ActiveConfiguration
		{
			get { return _activeConfigurations; }
		}

        internal StringBuilder Builder { get; set; }

        internal static LocalConfiguration Create()
		{
			return Pool.AllocObject();
		}


		/// <summary>
		/// Only the lists are emptied; Identer and Builder are set again by GetChild and by
		/// DictionaryPrinterConfiguration.GetLocalConfiguration when an instance is taken.
		/// </summary>
		void IPooledObject.Release()
		{
			_configurations.Clear();
			_activeConfigurations.Clear();
		}

		internal LocalConfiguration GetChild(string key, System.Collections.IDictionary dictionary)
		{
			var result = LocalConfiguration.Create();
			// The child shares the same indenter object, so raising it here also raises the level
			// this instance sees until the child is disposed.
			result.Identer = Identer;
			result.Builder = Builder;
			if (Identer != null) Identer.IncreaseIndent();
			foreach (var filterConfiguration in _configurations)
			{
				// Rules are tested with this level's key and the nested dictionary, then advanced
				// one step.
				if (filterConfiguration != null && filterConfiguration.Match(key, dictionary))
				{
					var child = filterConfiguration.GetChild(key);
					if (child != null)
					{
						result.Configuration.Add(child);
						if (child.Active)
						{
                            result.ActiveConfiguration.Add(child);
						}
					}
				}
			}
			return result;
		}

        public void Dispose()
        {
            // Lowers the indent before pooling; once freed, the instance may be handed to another
            // caller.
            if (Identer != null) Identer.DecreaseIndent();
            Pool.FreeObject(this);
        }

        private DictionaryPrinterFilters.IKeyValuePrinterFilter GetFilter(string key)
        {
            if (_activeConfigurations.Count != 0)
            {
                foreach (var filterConfiguration in _activeConfigurations)
                {
                    if (filterConfiguration.Match(key))
                        return filterConfiguration.Filter;
                }
            }
            return DictionaryPrinterFilters.DefaultFilter;
        }


        public void ToString(System.Collections.IDictionary dictionary)
        {
            if (dictionary == null) return;
            if (Builder == null) return;
            DictionaryPrinterFilters.IKeyValuePrinterFilter filter;
            string key;
            foreach (DictionaryEntry de in dictionary)
            {
                // Keys are matched by their ToString text.
                key = de.Key.ToString();
                filter = GetFilter(key);
                if (filter != null)
                {
                    // Types are tested in this order; a null value matches none of them and goes
                    // to OnUnknown.
                    if (de.Value is string)
                        filter.OnString(this, key, de.Value as string);
                    else if (de.Value is int)
                        filter.OnInteger(this, key, (int)de.Value);
                    else if (de.Value is UtfValue)
                        filter.OnUftValue(this, key, de.Value as UtfValue);
                    else if (de.Value is IDictionary)
                        filter.OnDictionary(this, key, de.Value as IDictionary);
                    else if (de.Value is byte[])
                        filter.OnBinary(this, key, de.Value as byte[]);
                    else
                        filter.OnUnknown(this, key, de.Value);
                }
            }
        }
	}
}
