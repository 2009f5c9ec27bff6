/*
 * Equality comparer that defers to the static object.Equals, which accepts nulls, and to the
 * object's own GetHashCode; one shared instance sits in Instance.
 */
using System;
using System.Collections;

namespace Torravan.Platform.Commons.Collections.Internal
{
    [Serializable]
    internal class DefaultComparer : MarshalByRefObject, IEqualityComparer
    {
        internal static DefaultComparer Instance = new DefaultComparer();

        bool IEqualityComparer.Equals(object x, object y)
        {
            return object.Equals(x, y);
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return obj.GetHashCode();
        }
    }
}
