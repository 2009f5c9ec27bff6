/*
 * Appends each matching string value to the AttributeList of a RequestGetContacts, creating the
 * StringList on the first value. Unlike the scalar actions, PerformAction leaves ListParsed
 * unchanged and returns the same context.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestGetContactsAttributeListAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            StringList col = ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).AttributeList;
            if (col == null)
            {
                col = new StringList();
                ((ContactServer.Requests.RequestGetContacts) ctx.CurrentObject).AttributeList = col;
            }

            // Each call adds one entry, so values "a" then "b" give a list of two in that order; a
            // null value is added as a null entry.
            col.Add((string) val);
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // Only a string or null passes this check, as the string cast above requires.
            return ctx.CurrentObject is ContactServer.Requests.RequestGetContacts &&
                (val == null || val is string);
        }
    }
}
