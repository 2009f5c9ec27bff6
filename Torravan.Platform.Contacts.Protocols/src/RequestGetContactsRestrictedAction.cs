/*
 * Sets Restricted on a RequestGetContacts from a string value, converted by BoolConverter.ToBool.
 * CheckConditions admits only that request with a string or null value, and PerformAction returns
 * the same context after setting ListParsed.
 */
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsRestrictedAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).Restricted =
                BoolConverter.ToBool((string) val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts && (val is string || val == null);
        }
    }
}
