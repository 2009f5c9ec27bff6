using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Provides an action to parse a message for the 'RequestRenderFieldCodes' inner attribute 'ContactInteractionProperties' inner attribute 'Subject'.
	/// </summary>
	class RequestRenderFieldCodesContactInteractionPropertiesSubjectAction : IAction
	{

		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((ContactInteractionProperties)ctx.CurrentObject).Subject=(String)val;
			// Flags the key consumed and keeps the child context.
			ctx.ListParsed=true;
			return ctx;
		}

		/// <summary>
		/// Valid only in the interaction child context, with a string or null subject.
		/// </summary>
		public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
			return ctx.CurrentObject is ContactInteractionProperties && (val is String || val==null);
		}
	}
}
