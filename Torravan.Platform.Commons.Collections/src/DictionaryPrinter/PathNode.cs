/*
 * Represents one step of a rule path: a key name, "*" for any key at one level, or "**" for any
 * key across levels, optionally followed by a bracketed condition such as "[n>=2]". Create cuts
 * the next slash-separated segment from the rule text and moves a shared index forward; Parse
 * splits off the brackets, and GetCondition turns their content into a FilterCondition. Match(key)
 * tests the name against an entry key, and Match(dictionary) tests the conditions against a
 * dictionary. Parsing errors surface as ArgumentException, which
 * FilterConfiguration.ParseFilterConfig turns into a rejected rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class PathNode
	{
		/// <summary>
		/// Parsing adds at most one condition per node; null means there is no test.
		/// </summary>
		public List<FilterCondition> Conditions;

		public object Key { get; private set; }

		public bool NoCompare { get; private set; }

		public bool MultiLevel { get; private set; }

		public PathNode(object key)
		{
			Key = key;
			// Both wildcards skip the name test; only "**" also lets a rule stay on this node
			// across levels.
			if (Key.Equals("*")) NoCompare = true; // no compare
			if (Key.Equals("**"))
			{
				NoCompare = true;
				MultiLevel = true;
			}
		}

		public bool Match(object key)
		{
			// Key is the segment text, so the test is case-sensitive string equality, and a
			// non-string key never matches a named node.
			return NoCompare || Key.Equals(key);
		}

		public bool Match(IDictionary dictionary)
		{
			// With no conditions the node passes; otherwise each result is linked to the one
			// before it, starting from true.
			var status = true;
			if (Conditions != null)
			{
				foreach (var condition in Conditions)
				{
					var val = condition.Match(dictionary);
					val = condition.Link(status, val); //prev curr
					status = val;
				}
			}
			return status;
		}

		public override string ToString()
		{
			return Key.ToString();
		}

		public static PathNode Create(string sourcePath, ref int index)
		{
			// Slashes are found without regard to brackets, so a condition cannot contain "/". For
			// "/a/b" starting at 1, the next "/" is at 2, which gives "a" and index 3; then none
			// is found, which gives "b" and index -1.
			var firstChar = sourcePath.IndexOf("/", index, StringComparison.InvariantCultureIgnoreCase);
			string node;
			if (firstChar < 0)
			{
				// take end node
				if (index >= sourcePath.Length)
				{
					// end of cfg string
					index = -1;
					// At the end of the text, for example after a trailing "/", no node is made
					// and index -1 ends the caller's loop.
					return null;
				}
				node = sourcePath.Substring(index);
				index = -1;
			}
			else
			{
				node = sourcePath.Substring(index, firstChar - index);
				index = firstChar + 1;
			}
			return Parse(node);
		}

		private static PathNode Parse(string nodeCfg)
		{
			string parameters = null;
			// For "b[x=1]" the parameters are "x=1" and the name is "b"; only the first bracket
			// pair is read.
			var openIndex = nodeCfg.IndexOf("[", StringComparison.InvariantCultureIgnoreCase);
			if (openIndex >= 0)
			{
				var closeIndex = nodeCfg.IndexOf("]", StringComparison.InvariantCultureIgnoreCase);
				if (closeIndex < 0)
				{
					throw new ArgumentException(string.Format("Wrong path format: no close bracket of path '{0}'", nodeCfg));
				}
				parameters = nodeCfg.Substring(openIndex + 1, closeIndex - openIndex - 1);
				nodeCfg = nodeCfg.Remove(openIndex, closeIndex - openIndex + 1).Trim();
			}
			var result = new PathNode(nodeCfg);
			if (string.IsNullOrEmpty(parameters)) return result;
			return ParseParameters(parameters, result);
		}

		private static PathNode ParseParameters(string parameters, PathNode node)
		{
			if (node == null) return null;
			// When no condition can be built the node is kept without one; for example "[n=x]" has
			// an unquoted non-integer value and adds no test.
			var cond = GetCondition(parameters);
			if (cond != null)
			{
				if (node.Conditions == null) node.Conditions = new List<FilterCondition>();
				node.Conditions.Add(cond);
			}
			return node;
		}

		private static FilterCondition GetCondition(string parameters)
		{
			// Two-character operators are tried before "=", "<" and ">", so "n<=3" is not split at
			// "<" or "=". CompareFunction receives the configured value first and the dictionary
			// value second.
			if (parameters.Contains("!="))
			{
				var index = parameters.IndexOf("!=", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 2).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				// Quoted values are compared as strings with the quotes removed; anything else
				// must parse as an int. A missing key counts as not equal, since the configured
				// value is compared with null.
				if (val.StartsWith("'") && val.EndsWith("'") || (val.StartsWith("\"") && val.EndsWith("\"")))
				{
					return new FilterCondition()
					{
						Key = key,
						Value = val.Substring(1, val.Length - 2),
						CompareFunction = (o, o1) => !o.Equals(o1)
					};
				}
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				return new FilterCondition()
				{
					Key = key,
					Value = res,
					CompareFunction = (o, o1) => !o.Equals(o1)
				};
			}
			if (parameters.Contains("<="))
			{
				var index = parameters.IndexOf("<=", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 2).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				// For "[n<=3]" and n = 2, CompareFunction(3, 2) is 3 >= 2, which is true. The
				// comparison unboxes both values as int.
				return new FilterCondition
				{
					Key = key,
					Value = res,
					CompareFunction = (o, o1) => (int)o >= (int)o1
				};
			}
			if (parameters.Contains(">="))
			{
				var index = parameters.IndexOf(">=", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 2).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				// Mirrors the "<=" case: "[n>=3]" holds when the dictionary value is 3 or more.
				return new FilterCondition
				{
					Key = key,
					Value = res,
					CompareFunction = (o, o1) => (int)o <= (int)o1
				};
			}
			if (parameters.Contains("="))
			{
				var index = parameters.IndexOf("=", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 1).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				// Uses the same quoting rule as "!=", with equality instead; a missing key never
				// matches.
				if (val.StartsWith("'") && val.EndsWith("'") || (val.StartsWith("\"") && val.EndsWith("\"")))
				{
					return new FilterCondition()
					{
						Key = key,
						Value = val.Substring(1, val.Length - 2),
						CompareFunction = (o, o1) => o.Equals(o1)
					};
				}
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				return new FilterCondition()
				{
					Key = key,
					Value = res,
					CompareFunction = (o, o1) => o.Equals(o1)
				};
			}
			if (parameters.Contains("<"))
			{
				var index = parameters.IndexOf("<", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 1).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				// For "[n<3]" and n = 2, CompareFunction(3, 2) is 3 > 2, which is true.
				return new FilterCondition
				{
					Key = key,
					Value = res,
					// key value - configuration value
					CompareFunction = (o, o1) => (int)o > (int)o1
				};
			}
			if (parameters.Contains(">"))
			{
				var index = parameters.IndexOf(">", StringComparison.InvariantCultureIgnoreCase);
				var key = parameters.Substring(0, index).Trim();
				var val = parameters.Substring(index + 1).Trim();
				if (string.IsNullOrEmpty(key)) return null;
				int res;
				if (!Int32.TryParse(val, out res)) return null;
				return new FilterCondition()
				{
					Key = key,
					Value = res,
					// key value - configuration value
					CompareFunction = (o, o1) => (int)o < (int)o1
				};
			}
			// Text with no operator rejects the whole rule through ParseFilterConfig.
			throw new ArgumentException("Unparseable condition");
		}
	}
}
