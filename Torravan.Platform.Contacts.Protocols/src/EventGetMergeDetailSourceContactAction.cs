/*
 * Binds a nested collection to SourceContact on an EventGetMergeDetail by opening a child context
 * around a new ContactInfo. While that child is current, the ContactInfo actions for ContactId,
 * TenantId and IsExternalResource can match.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <exclude/>	
	class EventGetMergeDetailSourceContactAction : IAction
	{
	    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
            UnmarshalContext context = ctx.CreateChildContext();
			ContactInfo underlyingContactInfoObj = new ContactInfo();
			// The ContactInfo is attached to the event right away, so it is present even when the
			// nested collection holds no fields.
			context.CurrentObject = underlyingContactInfoObj;
			((EventGetMergeDetail)ctx.CurrentObject).SourceContact = underlyingContactInfoObj;
			return context;
		}
		
	    public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value still produces an empty ContactInfo on the event.
			return ctx.CurrentObject is EventGetMergeDetail && (val is KeyValueCollection || val == null);
		}
	}	
}
