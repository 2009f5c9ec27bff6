/*
 * Adds one AttributesInfo to the AttributesInfoList of the current AttributesHeader for each
 * KeyValueCollection or null value. The list is created on the first value and reused for the
 * rest.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class RequestInsertAttributesHeaderAttributesInfoListAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            AttributesInfoList col = ((AttributesHeader) ctx.CurrentObject).AttributesInfoList;
            if (col == null)
            {
                col = new AttributesInfoList();
                ((AttributesHeader) ctx.CurrentObject).AttributesInfoList = col;
            }

            // The new AttributesInfo becomes the CurrentObject of the returned child context,
            // which the AttrId, AttrIndex, AttrValue, Description and MimeType actions require.
            UnmarshalContext newCtx = ctx.CreateChildContext();
            newCtx.CurrentObject = new AttributesInfo();
            col.Add((AttributesInfo) newCtx.CurrentObject);
            return newCtx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            return ctx.CurrentObject is AttributesHeader && (val is KeyValueCollection || val == null);
        }
    }
}
