/*
 * Converts an incoming value with StringBinary.FromKVList into the AttrValue of the current
 * AttributesInfo and sets ListParsed.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesHeaderAttributesInfoAttrValueAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((AttributesInfo) ctx.CurrentObject).AttrValue = StringBinary.FromKVList(val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // This value test passes for any value, so only the AttributesInfo type of
            // CurrentObject decides.
            return ctx.CurrentObject is AttributesInfo && (val != null || val == null);
        }
    }
}
