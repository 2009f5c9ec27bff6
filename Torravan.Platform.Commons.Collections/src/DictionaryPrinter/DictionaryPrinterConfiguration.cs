/*
 * Keeps the filter rules of one printer, each parsed from a "name=value" string and indexed by
 * that trimmed string, plus one indenter. ApplyConfig first tries a string as a filter rule and,
 * if that fails, as an "indent=" rule; RemoveConfig drops a filter rule by the same string.
 * GetLocalConfiguration starts a printing pass: it copies the indenter and gathers the rules whose
 * path can start at the top-level dictionary. The list _rootCfg also serves as the lock for both
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Torravan.Platform.Commons.Collections.Filters;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class DictionaryPrinterConfiguration
	{
		private readonly List<FilterConfiguration> _rootCfg = new List<FilterConfiguration>();
		private readonly Hashtable _configSources = new Hashtable();
		private IKeyValueIndenter _indenter = new SpaceIdenter();

		internal void Clear()
		{
			lock (_rootCfg)
			{
				_configSources.Clear();
				_rootCfg.Clear();
			}
		}

		internal bool RemoveConfig(string cfgString)
		{
			// Trimming makes " skip=/a " and "skip=/a" the same key for lookup.
			cfgString = cfgString.Trim();
			FilterConfiguration cfg;
			lock (_rootCfg)
			{
				cfg = _configSources[cfgString] as FilterConfiguration;
				if (cfg == null) return false;
				_configSources.Remove(cfgString);
				return _rootCfg.Remove(cfg);
			}
		}

		internal bool ApplyConfig(string cfgString)
		{
			cfgString = cfgString.Trim();
			lock (_rootCfg)
			{
				// Parsing happens outside the lock, so the check is repeated below in case another
				// thread added the same string in the meantime.
				if (_configSources.Contains(cfgString)) return true;
			}
			var newConfig = FilterConfiguration.ParseFilterConfig(cfgString);
			if (newConfig != null)
			{
				lock (_rootCfg)
				{
					if (_configSources.Contains(cfgString)) return true;
					_rootCfg.Add(newConfig);
					_configSources.Add(cfgString, newConfig);
				}
				return true;
			}
			else
			{
				// Indenter rules are not recorded in _configSources, so each one simply replaces
				// the indenter and RemoveConfig cannot undo it.
				var newIndenter = ParseIdenter(cfgString);
				if (newIndenter != null)
				{
					_indenter = newIndenter;
					return true;
				}
			}
			return false;
		}

		internal static IKeyValueIndenter ParseIdenter(string cfgStr)
		{
			var index = cfgStr.IndexOf("=", System.StringComparison.InvariantCultureIgnoreCase);
			if (index <= 0) return null;
			var name = cfgStr.Substring(0, index).Trim();
			if (!DictionaryPrinter.IndenterKey.Equals(name, System.StringComparison.InvariantCultureIgnoreCase)) return null;
			// For "indent=Spaces(2)" the value becomes "spaces(2)", the name "spaces" and the
			// parameter "2", which gives a two-space indenter. A non-numeric parameter falls back
			// to SpacesIndent. The name is not trimmed, so a space after "=" leaves it
			// unrecognised.
			var value = cfgStr.Remove(0, index + 1).ToLower();
			var openParenIndex = value.IndexOf("(", System.StringComparison.InvariantCultureIgnoreCase);
			var filterName = openParenIndex < 0 ? value : value.Substring(0, openParenIndex);
			var spaceIndent = DictionaryPrinter.SpacesIndent;
			if (openParenIndex >= 0)
			{
				var param = value.Substring(openParenIndex + 1).Replace("(", "").Replace(")", "").Trim();
				if (!int.TryParse(param, out spaceIndent)) spaceIndent = DictionaryPrinter.SpacesIndent;
			}
			switch (filterName)
			{
				case DictionaryPrinter.TabIndenterName:
					return new TabIndenter();
				case DictionaryPrinter.SpacesIndenterName:
					return new SpaceIdenter(spaceIndent);
			}
			return null;
		}

		internal LocalConfiguration GetLocalConfiguration(IDictionary dictionary, StringBuilder builder)
		{
			var config = LocalConfiguration.Create();
			var icloneable = _indenter as ICloneable;
			// A cloneable indenter is copied so that each pass gets its own level counter starting
			// at zero; the increase below puts top-level entries at level 1.
			config.Identer = (icloneable == null) ? _indenter : icloneable.Clone() as IKeyValueIndenter ?? _indenter;
			if (config.Identer == null) config.Identer = new SpaceIdenter();
			config.Identer.IncreaseIndent();
			config.Builder = builder;
			lock (_rootCfg)
			{
				foreach (var filterConfiguration in _rootCfg)
				{
					// A null key passes the key test, so only the conditions on the first path
					// node are checked against the top-level dictionary.
					if (filterConfiguration.Match(null, dictionary))
					{
						var child = filterConfiguration.GetChild(null);
						if (child != null)
						{
							config.Configuration.Add(child);
							if (child.Active)
							{
								config.ActiveConfiguration.Add(child);
							}
						}
					}
				}		
			}
			return config;
		}
	}
}
