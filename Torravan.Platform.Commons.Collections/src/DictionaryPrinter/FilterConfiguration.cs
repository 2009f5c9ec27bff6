/*
 * Represents one parsed rule: a filter plus the path of nodes taken from the text after "=", as in
 * "skip=/a/b". _nodeIndex records how far down the path the current nesting level has come, and
 * starts at -1 before the top level. GetChild returns a shallow copy advanced by one step and
 * leaves the parent's copy unchanged for sibling entries, while the node list itself is shared.
 * Match decides whether a rule follows into a given entry, and Active says whether its filter now
 * applies to keys at this level.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class FilterConfiguration
	{
		private readonly DictionaryPrinterFilters.IKeyValuePrinterFilter _filter;
		private readonly List<PathNode> _path = new List<PathNode>();
		private int _nodeIndex = -1;

		private FilterConfiguration(DictionaryPrinterFilters.IKeyValuePrinterFilter filter)
		{
			_filter = filter;
		}

		public DictionaryPrinterFilters.IKeyValuePrinterFilter Filter
		{
			get { return _filter; }
		}

		/// <summary>
		/// Before any step, index 0 is tested, and a null key always passes. The conditions checked
		/// are those of the next node, clamped to the last one: for path [a, b] at index 0 and key
		/// "a", node a must match the key and node b's conditions must match the dictionary.
		/// </summary>
		public bool Match(object key, IDictionary dictionary)
		{
			if (_path.Count <= _nodeIndex) return false;
			var index = _nodeIndex < 0 ? 0 : _nodeIndex;
			return (_path[index].Match(key) || key == null)// test actual node
			       && _path[Math.Min(_nodeIndex + 1, _path.Count - 1)].Match(dictionary);// test next pathNode
		}

		/// <summary>
		/// Tests only the last node's key, as used once the rule is active.
		/// </summary>
		public bool Match(object key)
		{
			return _path[_path.Count - 1].Match(key);// test actual node
		}

		/// <summary>
		/// Needs a _nodeIndex of at least 0, as in copies made by GetChild. For path [a, b] it is
		/// false at index 0 and true at index 1. A "**" node counts one extra step, so [**, x] is
		/// already active at index 0.
		/// </summary>
		public bool Active
		{
			get
			{
				var tmp = _path[_nodeIndex].MultiLevel ? _nodeIndex + 1 : _nodeIndex;
				return _path.Count <= tmp + 1;
			}
		}

		public FilterConfiguration GetChild(string key)
		{
			// Past the end of the path the rule stops following.
			if (_path.Count <= _nodeIndex) return null;
			// here we should not apply conditions to nodes
			var result = MemberwiseClone() as FilterConfiguration;
			if (result != null)
			{
				if (_nodeIndex < 0)
				{
					result._nodeIndex++;
				}
				else
					if (!_path[_nodeIndex].MultiLevel)
					{
						result._nodeIndex++;
					}
					else
						if (_path.Count < _nodeIndex + 1 && _path[_nodeIndex + 1].Key.Equals(key))
						{
							result._nodeIndex++;
						}
			}
			return result;
		}

		internal static FilterConfiguration ParseFilterConfig(string source)
		{
			var eqIndex = source.IndexOf("=", StringComparison.InvariantCultureIgnoreCase);

			if (eqIndex <= 0)  return null;
			var filterName = eqIndex > 0 ? source.Substring(0, eqIndex) : DictionaryPrinter.CopyFilterName;
			var filter = ParseFilterName(filterName);
			if (filter == null) return null;

			var newFilter = new FilterConfiguration(filter);

			var cfgStr = source.Substring(eqIndex + 1).Trim();
			// A leading "/" is skipped; without one, parsing starts at position 0, so "/a/b" and
			// "a/b" give the same path. For "skip=/a/b" the loop reads "a" then "b", and
			// PathNode.Create sets index to -1 to end it.
			var index = cfgStr.IndexOf("/", StringComparison.InvariantCultureIgnoreCase) + 1;

			while (index >= 0)
			{
				try
				{
					var node = PathNode.Create(cfgStr, ref index);
					if (node != null)
					{
						newFilter._path.Add(node);
					}
				}
				catch (ArgumentException)
				{
					// A node with no closing "]" or an unreadable condition discards the whole
					// rule.
					return null;
				}
			}
			// For example, "skip=/" yields no nodes and is rejected.
			if (newFilter._path.Count <= 0) return null;

			return newFilter;
		}

		private static DictionaryPrinterFilters.IKeyValuePrinterFilter ParseFilterName(string name)
		{
			// Names are lowercased and any parameter goes in parentheses, so "Truncate( 20 )"
			// gives name "truncate" and parameter "20". A name starting with "(", a missing or
			// misplaced ")", or an unknown name returns null, which lets ApplyConfig try the
			// string as an indent rule.
			var braceIndex = name.IndexOf('(');
			if (braceIndex == 0) return null;
			var param = string.Empty;
			string filterName;
			if (braceIndex >= 0)
			{
				var closeBrace = name.IndexOf(')');
				if (closeBrace < 0) return null;
				if (closeBrace < braceIndex) return null;
				filterName = name.Substring(0, braceIndex).Trim().ToLower();
				param = name.Substring(braceIndex + 1, closeBrace - braceIndex - 1).Trim().ToLower();
			} else filterName = name.Trim().ToLower();
			switch (filterName)
			{
				case DictionaryPrinter.CopyFilterName:
					return new DictionaryPrinterFilters.CopyFilter();	// without parameter
				case DictionaryPrinter.SuppressFilterName:
					return new DictionaryPrinterFilters.SuppressFilter(); // without parameter
				case DictionaryPrinter.HideFilterName:
					return DictionaryPrinterFilters.HideFilter.Create(param); // with parameter
				case DictionaryPrinter.UnhideFilterName:
					return DictionaryPrinterFilters.UnhideFilter.Create(param); // with parameter
				case DictionaryPrinter.SkipFilterName:
					return new DictionaryPrinterFilters.SkipFilter(); // without parameter
				case DictionaryPrinter.TruncateFilterName:
					return DictionaryPrinterFilters.TruncateFilter.Create(param); // with parameter
				case DictionaryPrinter.PrefixFilterName:
					return DictionaryPrinterFilters.PrefixPostfixFilter.Create(param); // with parameter
			}
			return null;
		}
	}
}
