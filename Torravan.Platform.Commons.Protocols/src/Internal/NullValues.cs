/*
 * Returns a default value for a type: 0 or 0L for Int32 and Int64, DateTime.MinValue, false, an
 * enum's first value, and null otherwise.
 */
using System;

namespace Torravan.Platform.Commons.Protocols.Internal
{
    public sealed class NullValues
    {
        public static object GetDefault(Type t)
        {
            if (t.Equals(typeof(Int32)))
                return 0;
            if (t.Equals(typeof(Int64)))
                return 0L;
            if (t.Equals(typeof(string)))
                return null;
            if (t.Equals(typeof(DateTime)))
                return DateTime.MinValue;
            if (t.Equals(typeof(Boolean)))
                return false;
            // GetValues sorts by underlying value, so this is the smallest member; an enum with no
            // members throws here.
            if (t.IsEnum)
                return Enum.GetValues(t).GetValue(0);

            return null;
        }
    }
}
