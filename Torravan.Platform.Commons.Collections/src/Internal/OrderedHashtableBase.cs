/*
 * Abstract remotable base requiring subclasses to implement ToString(int ident).
 */
using System;

namespace Torravan.Platform.Commons.Collections.Internal
{
    public abstract class OrderedHashtableBase : MarshalByRefObject
    {
        public abstract string ToString(int ident);
    }
}
