/*
 * Resolves type names to Type objects through a shared cache that starts with protocol aliases
 * such as "kvlist" and "int". The public FindType tries the cache, then Type.GetType, then each
 * loaded assembly through the internal overload, which indexes every type of Torravan.Platform and
 * Torravan.Core assemblies by simple and full name. One lock guards both the cache and the set of
 * scanned assemblies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;


namespace Torravan.Platform.Commons.Protocols.Custom
{
	/// <summary>
	/// Represents a utility to find Type by class name.
	/// </summary>
	public static class TypeResolver
	{
		internal static Type FindType(string clsName, Assembly assembly)
		{
			if (assembly == null)
			{
				return null;
			}

			// Lookup ignores case and returns null instead of throwing; a hit is cached under the
			// requested name, keeping any earlier entry.
			var result = assembly.GetType(clsName, false, true);
			if  (result != null)
			{
				lock (_lockObject)
				{
					if (!FoundClasses.Contains(clsName))
					{
						FoundClasses[clsName] = result;
					}
				}
				return result;
			}

			// Other assemblies are never scanned, so they resolve only through the direct GetType
			// call above.
			if (!assembly.FullName.StartsWith("Torravan.Platform")
					&& !assembly.FullName.StartsWith("Torravan.Core"))
			{
				return null;
			}
			var types = assembly.GetTypes();
			Type fullNameMatch = null;
			lock (_lockObject)
			{
				// Each assembly is indexed at most once, and a repeat scan of it returns null.
				if (_cachedAssemblies.Contains(assembly))
				{
					return null;
				}

				foreach (var type in types)
				{
					if (!FoundClasses.Contains(type.Name))
					{
						FoundClasses[type.Name] = type;
					}
					if (!FoundClasses.Contains(type.FullName))
					{
						FoundClasses[type.FullName] = type;
					}
					if (type.Name == clsName)
					{
						result = type;
					}
					if (type.FullName.Equals(clsName, StringComparison.InvariantCultureIgnoreCase))
					{
						fullNameMatch = type;
					}
					if (!_cachedAssemblies.Contains(assembly))
					{
						_cachedAssemblies.Add(assembly);
					}
				}
			}
			// A case-insensitive full-name match wins over an exact simple-name match; among
			// several simple-name matches the last one seen is returned.
			return  fullNameMatch??result;
		}

		public static Type FindType(string clsName)
		{
			if (string.IsNullOrEmpty(clsName))
			{
				return null;
			}
			lock (_lockObject)
			{
				var result = FoundClasses[clsName] as Type;
				if (result != null)
				{
					return result;
				}
			}
			// Type.GetType finds only assembly-qualified names or types in the calling assembly
			// and mscorlib.
			var t = Type.GetType(clsName);
			if (t != null)
			{
				lock (_lockObject)
				{
					if (!FoundClasses.Contains(clsName))
					{
						FoundClasses[clsName] = t;
					}
				}
				return t;
			}

			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = FindType(clsName, a);
				if (t != null)
				{
					lock (_lockObject)
					{
						if (!FoundClasses.Contains(clsName))
						{
							FoundClasses[clsName] = t;
						}
					}
					return t;
				}
			}
			return null;
		}
		
		static OrderedHashtableImpl<string> CreateDefaultTypes()
		{
			// The case-insensitive comparer makes "INT" and "int" resolve to the same entry.
			OrderedHashtableImpl<string> types = new OrderedHashtableImpl<string>(StringComparer.InvariantCultureIgnoreCase);
			types.Add("KeyValueCollection", typeof(KeyValueCollection));
			types.Add("kvlist", typeof(KeyValueCollection));
			types.Add("binary", typeof(byte[]));
			types.Add("Byte[]", typeof(byte[]));
			types.Add("string", typeof(string));
			types.Add("integer", typeof(NullableInt));
			types.Add("int", typeof(NullableInt));
			types.Add("Boolean", typeof(NullableBool));
			types.Add("DateTime", typeof(NullableDateTime));
			return types;
		}

		static readonly OrderedHashtableImpl<string> FoundClasses = CreateDefaultTypes();
		static volatile object _lockObject = new object();
		static HashSet<Assembly> _cachedAssemblies = new HashSet<Assembly>();
	}
}
