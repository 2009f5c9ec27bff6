/*
 * Hashtable of string keys to ArrayLists used as a multimap. Add creates a list the first time a
 * key is used and then appends, so values keep their order and duplicates. Get returns null for
 * unknown keys.
 */
using System;
using System.Collections;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Internal
{
	/// <summary>
	/// Keeps a list of values for each string key.
	/// </summary>
	internal class MapOfArrays
	{
		private Hashtable map=new Hashtable();

		public void Add(string key, object value)
		{
			if(!map.Contains(key))
			{
				map[key]=new ArrayList();
			}
			ArrayList list=(ArrayList)map[key];
			list.Add(value);
		}

		public ArrayList Get(string key)
		{
			if(map.Contains(key))
			{
				return (ArrayList)map[key];
			}
			return null;
		}

		public void Remove(string key)
		{
			map.Remove(key);
		}

		public void Clear()
		{
			map.Clear();
		}
	}
}
