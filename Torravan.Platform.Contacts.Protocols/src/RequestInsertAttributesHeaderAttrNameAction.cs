/*
 * Copies a string value into the AttrName of the AttributesHeader being unmarshaled, null giving
 * null. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesHeaderAttrNameAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((AttributesHeader) ctx.CurrentObject).AttrName = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is AttributesHeader && (val is string || val == null);
        }
    }
}
