/*
 * Holds actions per key, each key keeping a list in the order added, plus a list of default
 * actions tried for entries that no keyed action handled.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Collections.Binding {
	public class ActionsTable : IDisposable
	{
		
		private Hashtable map = new Hashtable();
		private ArrayList defaultActions = new ArrayList();
		
		public void Add(string key, IAction value)
		{
			if(!map.Contains(key))
			{
				map[key]=new ArrayList();
			}
			ArrayList arr = (ArrayList)map[key];
			arr.Add(value);
		}
		public void AddDefaultAction(IAction action)
		{
			defaultActions.Add(action);
		}
		public ArrayList DefaultActions
		{
			get
			{
				return defaultActions;
			}

			set
			{
				defaultActions = value;
			}
		}
		/// <summary>
		/// Returns null, not an empty list, for a key never added.
		/// </summary>
		public ArrayList Get(string key)
		{
			if(map.Contains(key))
			{
				return (ArrayList)map[key];
			}
			else 
				return null;
		}
		public void Remove(string key)
		{
			map.Remove(key);
		}

		/// <summary>
		/// Only the keyed map is cleared; default actions stay.
		/// </summary>
		public void Clear()
		{
			map.Clear();
		}

		public void Dispose()
        {
			map = null;
			defaultActions = null;
		}


	}
}
