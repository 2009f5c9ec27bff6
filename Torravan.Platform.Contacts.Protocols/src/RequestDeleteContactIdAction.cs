/*
 * Copies a string value into the ContactId of a RequestDelete, a null value giving a null
 * ContactId through the string cast. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestDeleteContactIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestDelete) ctx.CurrentObject).ContactId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestDelete && (val is string || val == null);
        }
    }
}
