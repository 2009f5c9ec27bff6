/*
 * Adds one AttributesHeader to the Attributes list of a RequestInsert for each KeyValueCollection
 * or null value. The AttributesList is created on the first value, so two values produce one list
 * holding two headers.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            AttributesList col = ((ContactServer.Requests.RequestInsert) ctx.CurrentObject).Attributes;
            if (col == null)
            {
                col = new AttributesList();
                ((ContactServer.Requests.RequestInsert) ctx.CurrentObject).Attributes = col;
            }

            // The new header becomes the CurrentObject of the returned child context, the kind of
            // object that the AttrName and AttributesInfoList actions test for.
            UnmarshalContext newCtx = ctx.CreateChildContext();
            newCtx.CurrentObject = new AttributesHeader();
            col.Add((AttributesHeader) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is ContactServer.Requests.RequestInsert &&
                (val is KeyValueCollection || val == null);
        }
    }
}
