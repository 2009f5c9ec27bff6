/*
 * Copies a string value into the AttrId of the AttributesInfo being unmarshaled, null giving null.
 * The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesHeaderAttributesInfoAttrIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((AttributesInfo) ctx.CurrentObject).AttrId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is AttributesInfo && (val is string || val == null);
        }
    }
}
