/*
 * Keeps per-key lists of custom marshalers and unmarshalers, and applies them while copying a
 * KeyValueCollection. For each entry, the handlers registered for its key are tried in
 * registration order until one reports something other than NotProcessed. An entry that no handler
 * took is copied unchanged. UnMarshal also recurses into nested collections no handler processed,
 * while Marshal does not. MapOfArrays stores the key-to-list map, and both classes clear their
 * storage in Dispose.
 */
using System;
using System.Collections;
namespace Torravan.Platform.WebMedia.Protocols.Email.Internal
{
	/// <summary>
	/// This class responsible for:
	/// 	o maintaining the list of fields those need custom processing
	/// 	o processing
	/// </summary>
	internal class CustomMarshalManager : IDisposable
	{
		private MapOfArrays marshalers = new MapOfArrays();
		private MapOfArrays unMarshalers = new MapOfArrays();

		private bool disposing = false;

		/// <summary>
		/// Accepts a string, a string[] (one registration per element) or an enum Type (one
		/// registration per value name, so values A and B register under "A" and "B"). A Type that
		/// is not an enum registers nothing, and any other key, including null, throws.
		/// </summary>
		public void AddMarshaler(object key, ICustomMarshaling marshaler)
		{
			if (key is string)
			{
				marshalers.Add(key.ToString(), marshaler);
			}
			else if (key is Type)
			{
				Type type = (Type)key;
				if (type.IsEnum)
				{
					Array values = Enum.GetValues(type);
					for (int i = 0; i < values.Length; i++)
					{
						marshalers.Add(values.GetValue(i).ToString(), marshaler);
					}
				}
			}
			else if (key is string[])
			{
				string[] keys = (string[])key;
				for (int i = 0; i < keys.Length; i++)
				{
					marshalers.Add(keys[i], marshaler);
				}
			}
			else
			{
				throw new Exception("type of key is not supported");
			}
		}

		/// <summary>
		/// Uses the same key rules as AddMarshaler but stores into the separate unmarshaler map.
		/// </summary>
		public void AddUnMarshaler(object key, ICustomMarshaling marshaler)
		{
			if (key is string)
			{
				unMarshalers.Add(key.ToString(), marshaler);
			}
			else if (key is Type)
			{
				Type type = (Type)key;
				if (type.IsEnum)
				{
					Array values = Enum.GetValues(type);
					for (int i = 0; i < values.Length; i++)
					{
						unMarshalers.Add(values.GetValue(i).ToString(), marshaler);
					}
				}
			}
			else if (key is string[])
			{
				string[] keys = (string[])key;
				for (int i = 0; i < keys.Length; i++)
				{
					unMarshalers.Add(keys[i], marshaler);
				}
			}
			else
			{
				throw new Exception("type of key is not supported");
			}
		}

		public Torravan.Platform.Commons.Collections.KeyValueCollection Marshal(Torravan.Platform.Commons.Collections.KeyValueCollection internalFormat)
		{
			Torravan.Platform.Commons.Collections.KeyValueCollection result = new Torravan.Platform.Commons.Collections.KeyValueCollection();
			// Each handler receives the result being built and the whole input, so it can write
			// its own entries or read sibling keys; once a handler processes an entry, the
			// original is not copied.
			foreach (DictionaryEntry entry in internalFormat)
			{
				string keyAsString = (string)entry.Key;
				object val = entry.Value;
				MarshalingResult marshalingResult = MarshalingResult.NotProcessed;

                System.Collections.ArrayList list = marshalers.Get(keyAsString);
                if (list != null)
                {
                    foreach (ICustomMarshaling marshaler in list)
                    {
                        marshalingResult = marshaler
                            .Marshal(result, keyAsString, val, internalFormat);
                        if (marshalingResult != MarshalingResult.NotProcessed)
                        {
                            break;
                        }
                    }
                }
				// Still NotProcessed either because no handler is registered for the key or
				// because every handler declined.
				if (marshalingResult == MarshalingResult.NotProcessed)
				{
					result.Add(keyAsString, val);
				}
			}

			return result;
		}

		public Torravan.Platform.Commons.Collections.KeyValueCollection UnMarshal(Torravan.Platform.Commons.Collections.KeyValueCollection externalFormat)
		{
			Torravan.Platform.Commons.Collections.KeyValueCollection result = new Torravan.Platform.Commons.Collections.KeyValueCollection();
			foreach (DictionaryEntry entry in externalFormat)
			{
				string keyAsString = (string)entry.Key;
				object val = entry.Value;
				MarshalingResult marshalingResult = MarshalingResult.NotProcessed;

				System.Collections.ArrayList list = unMarshalers.Get(keyAsString);
				if (list != null)
				{
				    foreach (ICustomMarshaling marshaler in list)
					{
						marshalingResult = marshaler
							.UnMarshal(result, keyAsString, val, externalFormat);
                    	if (marshalingResult != MarshalingResult.NotProcessed)
                    	{
							break;
                    	}
					}
				}
				if (marshalingResult == MarshalingResult.NotProcessed)
				{
					// An unprocessed nested collection is rebuilt recursively, so handlers also
					// run on the keys inside it.
					if(val is Torravan.Platform.Commons.Collections.KeyValueCollection)
					{
						result.Add(keyAsString, UnMarshal((Torravan.Platform.Commons.Collections.KeyValueCollection)val));
					}
					else
					{
						result.Add(keyAsString, val);
					}
				}
			}
			return result;
		}

		public void Dispose()
		{
			// The flag makes a second Dispose do nothing. After the first call both maps are null,
			// so any later Add, Marshal or UnMarshal call throws NullReferenceException.
			if (!disposing)
			{
				disposing = true;

				marshalers.Dispose();
				marshalers = null;
				unMarshalers.Dispose();
				unMarshalers = null;
				System.GC.SuppressFinalize(this);
			}
		}
	}
	
	internal class MapOfArrays : IDisposable
	{
		private Hashtable map = new Hashtable();

		/// <summary>
		/// Adding a key that is already present appends to its list instead of replacing it, which
		/// is how several handlers get chained on one key.
		/// </summary>
		public void Add(string key, object value)
		{
			if (!map.Contains(key))
			{
				map[key] = new System.Collections.ArrayList();
			}
			System.Collections.ArrayList list = (System.Collections.ArrayList)map[key];
			list.Add(value);
		}

		/// <summary>
		/// Returns the stored list itself, so changes to it affect later lookups; an unknown key
		/// gives null.
		/// </summary>
		public System.Collections.ArrayList Get(string key)
		{
			if (map.Contains(key))
			{
				return ((System.Collections.ArrayList)map[key]);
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

		public void Dispose()
		{
			if (map != null)
			{
				map.Clear();

				map = null;
				System.GC.SuppressFinalize(this);
			}
		}
	}
}
