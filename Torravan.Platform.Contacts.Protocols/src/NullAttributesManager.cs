/*
 * Keeps a set of attribute names flagged as null, in insertion order, with no duplicates. Static
 * helpers render such names as one comma-joined string and add it under "NullAttributes" in a
 * KeyValueCollection.
 */
using System;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Contacts.Protocols.Internal;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	internal class NullAttributesManager
	{
	    private List<string> nullNames = new List<string>();

		/// <summary>
		/// Passing true adds a name only if it is absent, and passing false removes it only if
		/// present, so repeated calls are harmless.
		/// </summary>
		public void SetValueFor(string attr, bool isNullValue)
		{
			if (isNullValue)
			{
				if (!nullNames.Contains(attr))
				{
					nullNames.Add(attr);
				}
			}
			else
			{
				if (nullNames.Contains(attr))
				{
					nullNames.Remove(attr);
				}
			}
		}

	    public bool IsNull(string attr)
	    {
	        return nullNames.Contains(attr);
	    }

	    public string[] GetNullAttributes()
	    {
	        return nullNames.ToArray();
	    }

	    /// <summary>
	    /// ["a","b"] gives "a,b"; an empty array gives null, not "".
	    /// </summary>
	    internal static string PrepareComaSeparatedString(string[] attrs)
	    {
            if (attrs.Length == 0)
			    return null;
		    string joined = "";
		    foreach (string nullName in attrs)
		    {
			    joined += nullName + ",";
		    }
		    // Strips the trailing comma added by the loop.
		    if (joined.Length > 0)
			    joined = joined.Remove(joined.Length - 1, 1);
		    return joined;
	    }

		internal static void PrepareKVList(KeyValueCollection col, INullableAttributes attrs)
		{
			if (attrs == null)
				return;
            string s = PrepareComaSeparatedString( attrs.GetNullAttributes());
            // Nothing is added when there are no null names, so an empty "NullAttributes" entry
            // never appears.
            if (s!=null)
				col.Add("NullAttributes", s);
		}
	}
}
