/*
 * Sets the IncludeBinaryContent flag of a RequestGetInteractionContent by converting the incoming
 * string with BoolConverter.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /**
	 * This code was automatically generated.
	 * Do not modify!
	 */
	internal class RequestGetInteractionContentIncludeBinaryContentAction : IAction
	{
		/// <summary>
		/// The cast to RequestGetInteractionContent relies on CheckConditions having matched this
		/// object first.
		/// </summary>
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			
			((RequestGetInteractionContent)ctx.CurrentObject).IncludeBinaryContent = BoolConverter.ToBool((string)val);
			ctx.ListParsed = true;
			// Returning the same context keeps later keys on this request.
			return ctx;
			
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// Matches a string or null value, the type BoolConverter is given.
			return (ctx.CurrentObject is RequestGetInteractionContent) && (val is string || val == null);
		}
	}
}
