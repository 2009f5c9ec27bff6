/*
 * Stores an int value as the TenantId of a RequestGetContacts, wrapped in NullableInt.
 * CheckConditions admits only that request with an int or null value, and PerformAction sets
 * ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsTenantIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).TenantId = (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts && (val is int || val == null);
        }
    }
}
