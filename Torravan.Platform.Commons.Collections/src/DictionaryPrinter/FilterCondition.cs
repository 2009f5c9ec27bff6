/*
 * Holds one bracketed test from a rule path: Match looks Key up in a dictionary and compares it
 * with the configured Value, and Link folds that result into the running result of earlier
 * conditions.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	internal class FilterCondition
	{
		public object Key;
		public object Value;
		// true or false statement
		// key value - configuration value
		public Func<object, object, bool> CompareFunction = null;

		public Func<bool, bool, bool> LogicFunction = null;

		public bool Match(IDictionary dictionary)
		{
			// A missing key is compared as null.
			object val = dictionary.Contains(Key) ? dictionary[Key] : null;
			// compare with source value
			if (CompareFunction != null) return CompareFunction(Value, val);
			return Equals(Value, val);
		}

		public bool Link(bool prev, bool curr)
		{
			if (LogicFunction != null) return LogicFunction(prev, curr);
			// Without a LogicFunction, results are joined by logical AND.
			return prev ? curr : false;
		}
	}
}
