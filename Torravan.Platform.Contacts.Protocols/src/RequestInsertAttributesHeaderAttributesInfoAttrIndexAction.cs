/*
 * Stores an int value as the AttrIndex of the AttributesInfo being unmarshaled, unboxed and
 * wrapped in NullableInt. CheckConditions admits only an int or null value; the same context comes
 * back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesHeaderAttributesInfoAttrIndexAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((AttributesInfo) ctx.CurrentObject).AttrIndex = (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is AttributesInfo && (val is int || val == null);
        }
    }
}
