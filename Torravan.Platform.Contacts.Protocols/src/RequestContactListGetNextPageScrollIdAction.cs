/*
 * Copies a string value into the ScrollId of a RequestContactListGetNextPage; the string cast
 * turns a null value into a null ScrollId. The same context comes back with ListParsed set.
 */
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestContactListGetNextPageScrollIdAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestContactListGetNextPage) ctx.CurrentObject).ScrollId = (string) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestContactListGetNextPage && (val is string || val == null);
        }
    }
}
