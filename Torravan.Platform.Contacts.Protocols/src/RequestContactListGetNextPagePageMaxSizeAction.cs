/*
 * Stores an int value as the PageMaxSize of a RequestContactListGetNextPage, unboxed and wrapped
 * in NullableInt. CheckConditions admits only that request with an int or null value;
 * PerformAction sets ListParsed and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestContactListGetNextPagePageMaxSizeAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((ContactServer.Requests.RequestContactListGetNextPage) ctx.CurrentObject).PageMaxSize =
                (NullableInt) (int) val;
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestContactListGetNextPage && (val is int || val == null);
        }
    }
}
