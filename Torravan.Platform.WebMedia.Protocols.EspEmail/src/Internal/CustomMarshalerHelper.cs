/*
 * Static helpers that convert between flat records and a collection keyed by one string field of
 * each record. Marshal files each record under rootKey by its valuekey value; Unmarshal flattens
 * the result back.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Internal
{
	internal class CustomMarshalerHelper
	{
		/// <summary>
		/// Example: with valuekey "Name", {Name:"x", A:1} becomes outKv[rootKey]["x"] = {A:1}.
		/// </summary>
		public static void DefaultStringKeyMarshal(KeyValueCollection outKv, string rootKey ,string valuekey , KeyValueCollection kv)
		{
			KeyValueCollection forest=outKv.Get(rootKey) as KeyValueCollection;
			if(forest == null)
			{
				forest=new KeyValueCollection();
				outKv.Add(rootKey,forest);
			}
			string tree=kv.GetAsString(valuekey);
			KeyValueCollection leaves=new KeyValueCollection(kv);
			leaves.Remove(valuekey);
			
			
			forest.Add(tree,leaves);

		}

		/// <summary>
		/// Each entry becomes its own rootKey entry, with valuekey set back to the entry's key.
		/// </summary>
		public static void DefaultStringKeyUnmarshal(KeyValueCollection outKv,string rootKey , string valuekey , KeyValueCollection kv)
		{
			foreach(System.Collections.DictionaryEntry entry in kv)
			{
				string key=(string)entry.Key;
				KeyValueCollection branch=entry.Value as KeyValueCollection;
				KeyValueCollection newLeaves=new KeyValueCollection();
				newLeaves.Add(branch);
				newLeaves[valuekey]=key;
				outKv.Add(rootKey,newLeaves);
			}


		}
	}
}
