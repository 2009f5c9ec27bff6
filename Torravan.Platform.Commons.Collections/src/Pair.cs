/*
 * Holds one string key and an untyped value, with getters that cast the value to string, int, byte
 * array or IDictionary. A mismatched type throws InvalidCastException, and IntValue on a null
 * value throws NullReferenceException.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Collections
{
	[Obsolete]
	public class Pair
	{
		public string Key;
		public Object Value;

		public Pair()
		{
		}

		public Pair(string key, Object val)
		{
			Key = key;
			Value = val;
		}

		public string StringKey
		{
			get { return Key; }
		}

		public string StringValue
		{
			get { return (string) Value; }
		}

		public int IntValue
		{
			get { return (int) Value; }
		}

		public byte[] BinaryValue
		{
			get { return (byte[]) Value; }
		}

		public IDictionary TKVValue
		{
			get { return (IDictionary) Value; }
		}
	}
}
