/*
 * Stores one integer value as the TheSize of the Attachment currently being filled, wrapping it in
 * a NullableInt.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class EventGetInteractionContentAttachmentTheSizeAction : IAction
	{
		/// <summary>
		/// The boxed value is first unboxed as int, then converted; e.g. a boxed 512 becomes
		/// NullableInt 512.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((Attachment)ctx.CurrentObject).TheSize = (NullableInt)(int)val;
			ctx.ListParsed = true;
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Unlike the string fields, this check matches int or null values.
			return (ctx.CurrentObject is Attachment) && (val is int || val == null);
		}
	}
}
