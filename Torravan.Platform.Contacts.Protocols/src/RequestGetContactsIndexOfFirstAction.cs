/*
 * Stores an int value as the IndexOfFirst of a RequestGetContacts, unboxed and wrapped in
 * NullableInt. CheckConditions admits only that request with an int or null value; the same
 * context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsIndexOfFirstAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).IndexOfFirst = (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts && (val is int || val == null);
        }
    }
}
