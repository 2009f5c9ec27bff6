/*
 * Copies a string value into DocumentId on the current RequestBoostDocument. It then sets
 * ListParsed and returns the same context rather than a child.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class RequestBoostDocumentDocumentIdAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestBoostDocument)ctx.CurrentObject).DocumentId = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Null passes the check, so DocumentId may be set to null.
			return ctx.CurrentObject is RequestBoostDocument && (val is string || val == null);
		}
	}	
}
